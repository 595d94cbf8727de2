/*
 * In the "Game" scene only, registers this object's transform, type name and detach and respawn
 * options with the shared Recorder on start.
 */
using UnityEngine;

[System.Serializable]
public class ObjectRecorder : MonoBehaviour {

	public bool detachFromParent;
	public bool canRespawn;

	private Rigidbody myRigidbody;
	private bool isInGame;
	private Transform myTransform;

	// Use this for initialization
	public virtual  void  Start (){
		myRigidbody = GetComponent<Rigidbody>();
		myTransform = transform;
		isInGame = Application.loadedLevelName.Equals("Game");
		
		if(isInGame){
			Recorder.Instance.RegisterRecordedObject(myTransform,this.GetType().ToString(),detachFromParent,canRespawn);
		}
	}

}
