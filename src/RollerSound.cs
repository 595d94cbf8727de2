/*
 * Runs a roller on a HingeJoint. While play is not started, the body is kept kinematic. Once play
 * starts, FixJoint waits 0.25 s, puts the roller at local (0, 0.6, 0), restores the saved anchor
 * and makes it dynamic. While rolling, a sound plays with pitch tied to spin. A grandparent scale
 * crossing 90 reapplies the saved anchor. In the "Game" scene, the transform is registered with
 * Recorder and a RecorderRollerSound is added.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RollerSound : MonoBehaviour
{
    private Rigidbody myRigidbody;
    private bool isBig;
    private HingeJoint myJoint;
    private Vector3 myAnchor, lPos;
    private Transform myTransform;
    private bool isInGame;
    private RecorderRollerSound soundRecorder;
    private AudioSource myAudio;
    private bool isFixed;

    public virtual void Start()
    {
        myAudio = GetComponent<AudioSource> ();  
        myTransform = transform;
            lPos = Vector3.up*0.6f;
        myRigidbody = ((Rigidbody)GetComponent(typeof(Rigidbody)));
        myJoint= (HingeJoint)GetComponent(typeof(HingeJoint));
        myAnchor=myJoint.anchor;
        myAudio.volume = GUISettingss.volumeFX;

        isInGame=Application.loadedLevelName.Equals("Game");

        if(isInGame)
        {
            Recorder.Instance.RegisterRecordedObject(myTransform, ""+this.GetType(), true, false);

            soundRecorder=(RecorderRollerSound)gameObject.AddComponent(typeof(RecorderRollerSound));
            soundRecorder.InitScript(GUISettingss.volumeFX);
        }
    }

    public virtual void Update()
    {
        // isBig records the side last applied, so the saved anchor is restored once per crossing
        // of scale 90 in either direction.
        if(myTransform.parent.parent.localScale.x<90 && isBig==true)
        {
            myJoint.anchor=myAnchor;
            isBig=false;
        }
        else if(myTransform.parent.parent.localScale.x>90 && isBig==false)
        {
            myJoint.anchor=myAnchor;
            isBig=true;
        }

        if(GUISettingss.isPlayStarted==false)
        {
            if(myRigidbody.isKinematic == false)
            {
                myRigidbody.isKinematic=true;
            }
            // Clearing isFixed makes the next start of play run FixJoint again.
            isFixed=false;
        }
        else
        {
            if(isFixed==false)
            {
                isFixed=true;
                StartCoroutine(FixJoint());
            }

            // Sound stops below 1 rad/s. Above that, pitch is 0.5 plus a tenth of the speed, so 10
            // rad/s plays at 1.5.
            if (myRigidbody.angularVelocity.magnitude < 1f)
            {
                myAudio.Stop();
            }
            else
            {
                if(!myAudio.isPlaying)
                {
                    myAudio.volume = GUISettingss.volumeFX;
                    myAudio.Play();
                }
                myAudio.pitch = myRigidbody.angularVelocity.magnitude*0.1f+.5f;
            }
        }
    }

    public virtual IEnumerator FixJoint()
    {
        // The body stays kinematic during this delay, so the roller does not move in the first
        // 0.25 s of play.
        yield return new WaitForSeconds(0.25f);
        transform.localPosition=lPos;
        myJoint.anchor=myAnchor;
        myRigidbody.isKinematic=false;
    }
}
