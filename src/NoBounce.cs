/*
 * Each frame, this object's local rotation and local y position are copied from parentCollider,
 * while local x and z stay as they are. In Game, objects under a root named "TRS" or "StaticGH"
 * are ghosts. They get a GhostDuplicator (isReal false) or a Replicator instead of being
 * registered with the Recorder, and they stop following during replays.
 */
using UnityEngine;
 
[System.Serializable]
public class NoBounce : MonoBehaviour
{
	public GameObject parentCollider;
	private Transform myTransform;
	
	private bool isInGame=false;
	private bool isGhost=false;
	public virtual void  Start (){
		myTransform=transform;
		
		isInGame=Application.loadedLevelName.Equals("Game");
		if(isInGame && !myTransform.root.name.Contains("TRS") && !myTransform.root.name.Contains("StaticGH"))
		{
			Recorder.Instance.RegisterRecordedObject (myTransform, GetType().ToString(),true,true);
		}
		
		isGhost=myTransform.root.name.Contains("TRS")||myTransform.root.name.Contains("StaticGH");
		if(isGhost){
			if(myTransform.root.name.Contains("StaticGH")){
				GhostDuplicator gDupl=(GhostDuplicator)gameObject.AddComponent(typeof(GhostDuplicator));
				gDupl.isReal=false;
			}else{
				gameObject.AddComponent(typeof(Replicator));
			}
		}
	}
	public virtual void  Update (){
		if(isGhost&& GUISettingss.isOnReplay){//if ghost on replay
			return;
		}
		myTransform.localRotation=parentCollider.transform.localRotation;//follow parent collider rotation
		float parentHeight=parentCollider.transform.localPosition.y;//follow parent collider height
		Vector3 tempVect=myTransform.localPosition;
		tempVect.y=parentHeight;
		myTransform.localPosition=tempVect;
	}
		 
}
