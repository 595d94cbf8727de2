/*
 * Drives a mill obstacle hung on a HingeJoint. Update holds it kinematic at its starting local
 * pose until play begins; in the game scene with a mode above 0, both players must have started.
 * While held, it also scales its mass when the grandparent's scale crosses 90. Once released,
 * FixedUpdate either lets gravity swing it (mode 0) or spins it with torque whose sign follows
 * mode. ChangeMode and SetMode set mode from outside. Start registers the transform with Recorder.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MillController : MonoBehaviour
{
    private QuickSoundData[] timesSounded;
    private List<QuickSoundData> timesSoundedArray;
    private QuickSoundData tempSoundData;
    private float theVolume;
    private int latestFrame;
    private AudioSource myAudio;
    private bool isIngame;
    private AudioClip obstacleSound;
    private Transform myParent;
    private Transform myTransform;
    private HingeJoint myJoint;
    private Vector3 myPos;
    private bool isBig;
    private float tempPitch;

    private float timer, offsetTime;

    private int state;
    private Rigidbody myRigidbody;
    private int mode;

    public virtual void Start()
    {
        myRigidbody = GetComponent<Rigidbody>();

        myTransform=transform;
        myPos=myTransform.localPosition;
        myParent=myTransform.parent.parent;
        myJoint=(HingeJoint) gameObject.GetComponent(typeof(HingeJoint));
        obstacleSound=((TerrainControl) GameObject.Find("Terrains").GetComponent(typeof(TerrainControl))).GetObstacleSound();

        timesSoundedArray = new List<QuickSoundData>();
        timesSoundedArray.Add(new QuickSoundData(0,0,0));
        timesSounded = null;
        isIngame=Application.loadedLevelName.Equals("Game");
        myAudio = GetComponent<AudioSource>();

        Recorder.Instance.RegisterRecordedObject(myTransform, ""+this.GetType(), false, false);
    }

    public bool isReady;
    public virtual void Update()
    {
        // If (SP & pressed play) OR (MP & both pressed play), allow to move.
        if((!isIngame || GUISettingss.gameMode == 0) && GUISettingss.isPlayStarted == true
            || GUISettingss.gameMode > 0 && GUISettingss.isPlayStarted == true && GUISettingss.isPlayStarted2 == true) {
            isReady = true;
        } else if(!isIngame || GUISettingss.gameMode == 0) {
            if(GUISettingss.isPlayStarted == false) {
                isReady = false;
            }
        }

        if(isReady == false)
        {
            myRigidbody.isKinematic=true;
            if(isIngame)
            {
                myJoint.anchor=Vector3.zero;
            }

            // isBig remembers which side of scale 90 was last applied, so each crossing changes
            // mass once. For example, mass 10 becomes 40 when the scale goes from 80 to 100, and
            // 10 again on the way back.
            if(myParent.localScale.x<90 && isBig==true)
            {
                myJoint.anchor = Vector3.zero;
                myRigidbody.mass*=0.25f;
                isBig=false;
            }
            else if(myParent.localScale.x>90 && isBig==false)
            {
                myJoint.anchor = Vector3.zero;
                myRigidbody.mass*=4f;
                isBig=true;
            }

            // Every frame while not ready, the mill is put back at its recorded local position and
            // a fixed 90° yaw.
            myTransform.localPosition=myPos;
            myTransform.localRotation=Quaternion.Euler(0,90,0);
            return;
        }

        if(myRigidbody.isKinematic==true)
        {
            myRigidbody.isKinematic=false;
        }
    }
    float rotSpeed = 10;
    public virtual void FixedUpdate() {
        if(mode == 0) {
            if(myRigidbody.useGravity == false) {
                myRigidbody.useGravity = true;
                // A free swing may reach 7 rad/s, while a driven spin is capped at 0.3 rad/s
                // below.
                myRigidbody.maxAngularVelocity = 7;
            }
            return;
        } else if(myRigidbody.useGravity == true) {
            myRigidbody.useGravity = false;
            myRigidbody.maxAngularVelocity = 0.3f;
        }
        // Adds a velocity change of 10×mode every physics step, and maxAngularVelocity limits the
        // result. Mode -1 turns it the other way.
        myRigidbody.AddTorque(Vector3.forward * rotSpeed * mode, ForceMode.VelocityChange);
    }

    /// <summary>
    /// Cycles 0 → 1 → -1 → 0: from 1, the increment gives 2, which wraps to -1.
    /// </summary>
    public virtual void ChangeMode() {
        mode++;
        if(mode > 1)
            mode = -1;
    }

    public virtual void SetMode(int newMode) {
        mode = newMode;
    }

    /// <summary>
    /// Maps values up to 1 onto 0–100, truncating: 0.456 gives 45, and anything above 1 gives 100.
    /// ByteToFloat turns 45 back into 0.45.
    /// </summary>
    public virtual byte FloatToByte(float value)
    {
        return (byte)(value > 1 ? 100 : (int)(value * 100));
    }
    
    public virtual float ByteToFloat(byte value)
    {
        return value * 0.01f;
    }

}
