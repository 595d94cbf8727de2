/*
 * Drives a hinged flipper that kicks with torque once play has started and something touches it
 * under the collision test. While play is stopped, it keeps the rigidbody kinematic and rescales
 * its torque when the grandparent's x scale crosses 90. OnCollisionEnter arms a timer, and
 * FixedUpdate reads that timer to push for a window and then disarm. In the "Game" scene it
 * registers its transform with Recorder and records the kick sound for replay.
 */
using UnityEngine;

[System.Serializable]
public class Flipper : MonoBehaviour
{
	/// <summary>
	/// Doubled or halved each time the grandparent crosses scale 90, so the inspector value is the
	/// torque for the small size.
	/// </summary>
	public float pushTorque;
	public float delayTime;
	public float waitTime;
	bool isWaiting;
	float timer;
	float offsetTime;
	float innerTime;
	HingeJoint myJoint;
	bool isBig;
	Rigidbody myRigidbody;
	bool isLifting;
	Vector3 myAnchor;
	Vector3 myPos;
	bool isInGame;
	Transform myTransform;
	RecordedAnimatedObject soundRec;
	AudioClip myClip;
	AudioSource myAudio;
	
	public virtual void Start ()
	{
		myAudio = GetComponent<AudioSource>();
		myTransform = transform;
		myRigidbody = GetComponent<Rigidbody>();
		myPos = transform.localPosition;
		myJoint = (HingeJoint)GetComponent(typeof(HingeJoint));
		myAnchor = myJoint.anchor;
		myClip = myAudio.clip;
		myAudio.volume=GUISettingss.volumeFX;
		isInGame = Application.loadedLevelName.Equals("Game");
		if (isInGame)
		{
			Recorder.Instance.RegisterRecordedObject(myTransform, this.GetType().ToString(), true, false);
			soundRec = (RecordedAnimatedObject)gameObject.AddComponent(typeof(RecordedAnimatedObject));
			soundRec.InitScript(myClip, null, GUISettingss.volumeFX);
        }
    }
    



	public virtual void Update ()
	{
		// Physics moves the flipper only during play, and the scale handling below runs only while
		// play is stopped.
		myRigidbody.isKinematic = !GUISettingss.isPlayStarted;
		if (GUISettingss.isPlayStarted)
		{
            return;
		}
		// For example, a grandparent x scale going from 50 to 100 sets isBig and doubles the
		// torque, and going back halves it; a scale of exactly 90 changes nothing.
		if ((transform.parent.parent.localScale.x < 90) && isBig)
		{
			transform.localPosition = myPos;
			myJoint.anchor = myAnchor;
			pushTorque *= 0.5f;
			isBig = false;
		}
		else
		{
			if ((transform.parent.parent.localScale.x > 90) && !isBig)
			{
				transform.localPosition = myPos;
				myJoint.anchor = myAnchor;
				pushTorque *= 2;
				isBig = true;
			}
		}
	}
	
	public virtual void FixedUpdate ()
	{
		if (!GUISettingss.isPlayStarted)
		{
            return;
        }
		if (isWaiting)
		{
			// With delayTime 0.5 and waitTime 1, torque is applied on every physics step from 0.5
			// s to 1.5 s after contact, then waiting ends.
			timer = Time.time - offsetTime;
			if (((timer % 60) > delayTime))
			{
				myRigidbody.AddTorque(Vector3.forward * -pushTorque);
				// isLifting makes the sound play and get recorded once per kick rather than once
				// per physics step.
				if (!isLifting)
				{
					myAudio.PlayOneShot(myClip, GUISettingss.volumeFX);
					if (isInGame && GUISettingss.isCameraReady)
						soundRec.RecordSoundData(Time.time - Recorder.Instance.StartTime, 0);
					isLifting = true;
				}
			}
			if (((timer % 60) > (delayTime + waitTime)))
			{
				isWaiting = false;
			}
		}
	}
	
	public virtual void  OnCollisionEnter (Collision collision)
	{
		if (GUISettingss.isOnReplay)
		{
			return;
		}
		// Fires only when not already waiting, the other object is not on layer 8, 10 or 12, and
		// its point in this flipper's local space lies below the flipper's local y.
		if ((!isWaiting && (collision.gameObject.layer != 8) && (collision.gameObject.layer != 10) && (collision.gameObject.layer != 12) && (transform.InverseTransformPoint(collision.gameObject.transform.position).y < transform.localPosition.y)))
		{
			isWaiting = true;
			isLifting = false;
			// Resets the origin the FixedUpdate timer measures from.
			offsetTime = Time.time;
        }
    }
}
