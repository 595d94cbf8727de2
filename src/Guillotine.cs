/*
 * Moves a blade along a ConfigurableJoint as a two-state cycle: state 1 pushes it down until local
 * y reaches -3.1, and state 2 pushes it up until -0.2, with a timed pause after each end. A pause
 * at the bottom lasts three times waitTime, and a pause at the top lasts waitTime. While play is
 * stopped, Update rescales the joint limit and forces by the grandparent's x scale, and
 * FixedUpdate snaps the blade back to its start unless it is in a multiplayer game. Collisions
 * count as a hit and send it back up. Rising and hit sounds are recorded for replay in the "Game"
 * scene.
 */
using UnityEngine;

[System.Serializable]
public class Guillotine : MonoBehaviour
{
	public float fallForce;
	public float upForce;
	public float waitTime;
	public AudioClip risingSound;
	public AudioClip fallHitSound;
	/// <summary>
	/// 1 means falling, or paused at the top before falling; 2 means rising, or paused at the
	/// bottom before rising.
	/// </summary>
	int state;
	bool isWating;
	float timer;
	float offsetTime;
	float bounceSpeed;
	float innerWaitTime;
	ConfigurableJoint myJoint;
	Vector3 myAnchor;
	bool isBig;
	Vector3 origPos;
	Rigidbody myRigidbody;
	Transform myTransform;
	float innerUpForce;
	float innerFallForce;
	bool isInGame;
	RecordedAnimatedObject soundRec;
	AudioSource myAudio;
	
	public virtual void Start ()
	{
		myAudio = GetComponent<AudioSource>();
		myTransform = transform;
		myRigidbody = GetComponent<Rigidbody>();
		offsetTime = Time.time;
		myJoint = (ConfigurableJoint)GetComponent(typeof(ConfigurableJoint));
		state = 2;
		myAnchor = myJoint.anchor;
		origPos = transform.localPosition;
		// Replaces any inspector hit sound with the terrain's obstacle sound.
		fallHitSound = ((TerrainControl)GameObject.Find("Terrains").GetComponent(typeof(TerrainControl))).GetObstacleSound();
		innerFallForce = fallForce;
		innerUpForce = upForce;
		isInGame = Application.loadedLevelName.Equals("Game");
		if (isInGame)
		{
			Recorder.Instance.RegisterRecordedObject(myTransform, this.GetType().ToString(), true, false);
			soundRec = (RecordedAnimatedObject)gameObject.AddComponent(typeof(RecordedAnimatedObject));
			soundRec.InitScript(risingSound, fallHitSound, GUISettingss.volumeFX);
        }
    }
    



	public virtual void Update ()
	{
		myRigidbody.isKinematic = !GUISettingss.isPlayStarted;
		// Skips the scale handling once play has started: in single-player or outside "Game" that
		// needs only the first start flag, while multiplayer needs both.
		if ((!(isInGame && GUISettingss.multiplayer) && GUISettingss.isPlayStarted) || (GUISettingss.multiplayer && GUISettingss.isPlayStarted && GUISettingss.isPlayStarted2))
		{
            return;
        }
		if ((myTransform.parent.parent.localScale.x < 90) && isBig)
		{
			myJoint.anchor = myAnchor;
			SoftJointLimit limit = myJoint.linearLimit;
			// Small size uses limit 80 with base forces; above scale 90 the limit is 150 and
			// forces are tripled, so a fallForce of 10 becomes 30.
			limit.limit = 80;
			myJoint.linearLimit = limit;
			innerFallForce = fallForce;
			innerUpForce = upForce;
			isBig = false;
		}
		else
		{
			if ((myTransform.parent.parent.localScale.x > 90) && !isBig)
			{
				myJoint.anchor = myAnchor;
				SoftJointLimit limit = myJoint.linearLimit;
				limit.limit = 150;
				myJoint.linearLimit = limit;
				innerFallForce = fallForce * 3;
				innerUpForce = upForce * 3;
				isBig = true;
			}
		}
	}
	
	public virtual void FixedUpdate ()
	{
		// Outside multiplayer games, stopped play pins the blade to its original position on every
		// step and rearms it to rise.
		if (!(isInGame && GUISettingss.multiplayer))
		{
			if (!GUISettingss.isPlayStarted)
			{
				myTransform.localPosition = origPos;
				state =2;
				return;
			}
		}
		if (isWating)
		{
			timer = Time.time - offsetTime;
			// When the pause ends, the rising sound plays only if the next phase is rising, which
			// means only after a hit.
			if (((timer % 60) > innerWaitTime))
			{
				isWating = false;
				if (state == 2)
				{
					myAudio.PlayOneShot(risingSound, GUISettingss.volumeFX);
					if (isInGame && GUISettingss.isCameraReady)
						soundRec.RecordSoundData(Time.time - Recorder.Instance.StartTime, 0);
				}
			}
		}
		else
		{
			if ((state == 1))
			{
			    myRigidbody.AddForce(-Vector3.up * innerFallForce);
				// Clamps to -3.1, then waits three times as long as at the top; with waitTime 1,
				// that is 3 s at the bottom and 1 s at the top.
				if ((myTransform.localPosition.y <= -3.1f))
				{
					myTransform.localPosition = new Vector3(myTransform.localPosition.x,  -3.1f, myTransform.localPosition.z);
					state = 2;
					myAudio.PlayOneShot(fallHitSound, GUISettingss.volumeFX);
					if (isInGame && GUISettingss.isCameraReady)
					{
						soundRec.RecordSoundData(Time.time - Recorder.Instance.StartTime, 1);
					}
					innerWaitTime = waitTime * 3;
					offsetTime = Time.time;
					isWating = true;
				}
			}
			else
			{
				if ((state == 2))
				{
				    myRigidbody.AddForce(Vector3.up * innerUpForce);
					// Snaps to y 0 and stops the audio, which cuts off the rising sound as the top
					// pause begins.
					if ((myTransform.localPosition.y >= -0.2f))
					{
						myTransform.localPosition = new Vector3(myTransform.localPosition.x, 0, myTransform.localPosition.z);
						isWating = true;
						myAudio.Stop();
						innerWaitTime = waitTime;
						state = 1;
						offsetTime = Time.time;
					}
				}
			}
		}
	}
	
	public virtual void  OnCollisionEnter (Collision collision)
	{
		if (GUISettingss.isOnReplay)
		{
			return;
		}
		// Any collision while in state 1, whether falling or paused at the top, is handled exactly
		// like reaching the bottom.
		if ((state != 2))
		{
			state = 2;
			isWating = true;
			myAudio.PlayOneShot(fallHitSound, GUISettingss.volumeFX);
			if (isInGame && GUISettingss.isCameraReady)
			{
				soundRec.RecordSoundData(Time.time - Recorder.Instance.StartTime, 1);
			}
			innerWaitTime = waitTime * 3;
			offsetTime = Time.time;
        }
    }
}
