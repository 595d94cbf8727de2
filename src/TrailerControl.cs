/*
 * Drives a trailer's physics and wheel sound. Until play starts, it holds the body kinematic at
 * its starting local position and scales its own and its parent body's masses when the grandparent
 * crosses a local scale of 90. Once play starts, it releases the body. Start registers the
 * transform with the Recorder and starts a coroutine that plays the wheel clip more often as spin
 * increases. In the Game scene, that coroutine logs each sound's time, pitch and volume into
 * recordedSoundNew.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TrailerControl : MonoBehaviour
{
    private HingeJoint myJoint;
    private Rigidbody myRigidbody, myParentRB;
    private Transform myTransform, myParent;
    private AudioSource myAudio;
    private Vector3 myPos;
    private bool isInGame;
    private bool isBig;
    public RecordedSoundNew recordedSoundNew;
    
    public virtual void Awake()
    {
        this.GetComponent<Renderer>().material = (((TerrainControl)(GameObject.Find("Terrains").GetComponent(typeof(TerrainControl)))).GetMaterial());
        myTransform = transform;
        myPos = myTransform.localPosition;
        myAudio = GetComponent<AudioSource>();
        // myParent is the grandparent, and its local scale, not this object's, picks the big or
        // small mass mode in Update.
        myParent = myTransform.parent.parent;
        myParentRB = myTransform.parent.GetComponent<Rigidbody>();
        myRigidbody = GetComponent<Rigidbody>();
        myJoint = (HingeJoint)(this.gameObject.GetComponent(typeof(HingeJoint)));
    }

    public virtual void Update()
    {
        if (!GUISettingss.isPlayStarted)
        {
            myRigidbody.isKinematic = true;
            if (isInGame)
            {
                myJoint.anchor = Vector3.zero;
            }
            // isBig stops the mass change from repeating every frame, and a scale of exactly 90
            // triggers neither branch. Shrinking undoes growing: the trailer's mass goes ×4 then
            // ×0.25, the parent body's ×2 then ×0.5.
            if (myParent.localScale.x < 90 && isBig)
            {
                myJoint.anchor = Vector3.zero;
                myRigidbody.mass = myRigidbody.mass * 0.25f;
                myParentRB.mass = myParentRB.mass * 0.5f;
                isBig = false;
            }else if (myParent.localScale.x > 90 && !isBig)
            {
                myJoint.anchor = Vector3.zero;
                myRigidbody.mass = myRigidbody.mass * 4;
                myParentRB.mass = myParentRB.mass * 2f;
                isBig = true;
            }
            // Snaps back to the position cached in Awake, so the held body cannot drift before
            // play.
            myTransform.localPosition = myPos;

        }
        else
        {
            if (myRigidbody.isKinematic)
            {
                myRigidbody.isKinematic = false;
            }
        }
    }

    public virtual void Start()
    {
        Recorder.Instance.RegisterRecordedObject(myTransform, this.GetType().ToString(), false, false);
        isInGame = Application.loadedLevelName.Equals("Game");
        StartCoroutine(CartWheelSound());
    }

    public virtual IEnumerator CartWheelSound()
    {
        while (true)
        {
            float theAngularVel = myRigidbody.angularVelocity.magnitude;
            if (theAngularVel > 0.1f)
            {
                // The delay falls as spin rises: at 2 rad/s it waits 2/2 + 0.2 = 1.2 s, and at 10
                // rad/s it waits 0.4 s.
                yield return new WaitForSeconds(2 / theAngularVel + 0.2f);
                myAudio.volume = GUISettingss.volumeFX;
                myAudio.pitch = Random.Range(0.9F, 1.1F);
                myAudio.PlayOneShot(this.GetComponent<AudioSource>().clip);
                if (isInGame)
                {
                    // The time is relative to the Recorder's StartTime, and pitch and volume are
                    // packed into bytes by FloatToByte.
                    recordedSoundNew.tempSoundData = new QuickSoundData(Time.time - Recorder.Instance.StartTime, FloatToByte(myAudio.pitch), FloatToByte(myAudio.volume));
                    recordedSoundNew.timesSoundedArray.Add(recordedSoundNew.tempSoundData);
                }
            }
            else
            {
                yield return new WaitForSeconds(0.2f);
            }
        }
    }

    public virtual byte FloatToByte(float value)
    {
        // Stores hundredths and caps them at 100: 0.5 gives 50, and any pitch above 1.0 gives 100.
        // ByteToFloat maps 50 back to 0.5.
        return (byte)(value > 1.0f ? 100 : (int)(value * 100));
    }

    public virtual float ByteToFloat(byte value)
    {
        return value * 0.01f;
    }
}
