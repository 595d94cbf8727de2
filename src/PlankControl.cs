/*
 * Handles a plank obstacle. Start waits one frame, then takes the terrain's material, records the
 * starting local pose and sets canStart, which Update waits for. Until play starts, the plank is
 * held kinematic at that pose. On the first frame of play, it becomes dynamic with a small
 * downward push. The transform is registered with Recorder only in the "Game" scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlankControl : MonoBehaviour
{
    private Transform myTransform;
    private Rigidbody myRigidbody;
    private Vector3 origPos;
    private Quaternion origRot;
    private bool canStart=false;
    private bool isInGame=false;

    public virtual IEnumerator Start()
    {
        isInGame=Application.loadedLevelName.Equals("Game");

        // Everything after this line runs a frame later, so Update returns early until then.
        yield return null;
        GetComponent<Renderer>().material=((TerrainControl) GameObject.Find("Terrains").GetComponent(typeof(TerrainControl))).GetMaterial();
        myTransform=transform;
        myRigidbody=GetComponent<Rigidbody>();
        origPos=myTransform.localPosition;
        origRot=myTransform.localRotation;
        canStart=true;

        if(isInGame)
        {
            Recorder.Instance.RegisterRecordedObject(myTransform, ""+GetType(), false, false);
        }
    }

    public virtual void Update()
    {
        if(canStart==false)
        {
            return;
        }

        if(GUISettingss.isPlayStarted==false)
        {
            myRigidbody.isKinematic=true;
            myTransform.localPosition=origPos;
            myTransform.localRotation=origRot;
            return;
        }

        if(myRigidbody.isKinematic==true)
        {
            myRigidbody.isKinematic=false;
            // A downward impulse of 1 is applied once each time the plank goes from kinematic to
            // dynamic.
            myRigidbody.AddForce(-Vector3.up,ForceMode.Impulse);
        }
    }
}
