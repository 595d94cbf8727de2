/*
 * Moves a jointed rigidbody up and down between local heights 0 and 6, pausing at each end, and
 * plays a sound whose pitch drops near the ends. Start caches the components and records the
 * resting position. Update keeps the volume, the kinematic flag and the joint's travel limit in
 * step with the settings and the grandparent's scale. FixedUpdate applies the push each physics
 * step and runs a small state machine that flips direction and starts a timed wait whenever an end
 * is reached.
 */
using UnityEngine;

[System.Serializable]
public class Elevator : MonoBehaviour
{
	public float force;
	public float waitTime;
	/// <summary>
	/// 2 means rising and 1 means falling; Start and the editor reset both set 2, so motion always
	/// begins upward.
	/// </summary>
	int state;
	/// <summary>
	/// True while paused at an end, until innerWaitTime seconds have passed since offsetTime.
	/// </summary>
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
	Vector3 dirVect;
	bool isInGame;
	RecordedAnimatedObject soundRec;
	AudioSource myAudio;
	
	public virtual void Start ()
	{
		myAudio = GetComponent<AudioSource>();
		myAudio.volume=GUISettingss.volumeFX;
		myTransform = transform;
		myRigidbody = GetComponent<Rigidbody>();
		offsetTime = Time.time;
		myJoint = (ConfigurableJoint)GetComponent(typeof(ConfigurableJoint));
		state = 2;
		myAudio.pitch = 1;
		dirVect = Vector3.up;
		myAnchor = myJoint.anchor;
		origPos = transform.localPosition;
		// Combined with the multiplayer flag, this decides whether the play-state checks below
		// apply.
		isInGame = Application.loadedLevelName.Equals("Game");
	}
    



	public virtual void Update ()
	{
		myAudio.volume=GUISettingss.volumeFX;
		// Physics runs only during play; in the editor the rigidbody is kinematic and FixedUpdate
		// keeps it at origPos.
		myRigidbody.isKinematic = !GUISettingss.isPlayStarted;
		// Once play has started, and in in-game multiplayer once both sides have started, the rest
		// is skipped, so the travel limit only follows scale changes made before that.
		if ((!(isInGame && GUISettingss.multiplayer) && GUISettingss.isPlayStarted) || (GUISettingss.multiplayer && GUISettingss.isPlayStarted && GUISettingss.isPlayStarted2))
		{
            return;
        }
		// When the grandparent's scale passes 90, the travel limit switches between 150 and 300;
		// isBig makes it apply once per crossing.
		if ((myTransform.parent.parent.localScale.x < 90) && isBig)
		{
			myJoint.anchor = myAnchor;
			SoftJointLimit limit = myJoint.linearLimit;
			limit.limit = 150;
			myJoint.linearLimit = limit;
			isBig = false;
		}
		else
		{
			if ((myTransform.parent.parent.localScale.x > 90) && !isBig)
			{
				myJoint.anchor = myAnchor;
				SoftJointLimit limit = myJoint.linearLimit;
				limit.limit = 300;
				myJoint.linearLimit = limit;
				isBig = true;
			}
		}
	}
	
	public virtual void FixedUpdate ()
	{
		// In-game multiplayer skips this reset, so the lift moves even when isPlayStarted is
		// false.
		if (!(isInGame && GUISettingss.multiplayer))
		{
			if (!GUISettingss.isPlayStarted)
			{
				myTransform.localPosition = origPos;
				state = 2;
				return;
			}
		}
		// While waiting, a force 100 times stronger pins the lift against its end stop.
		myRigidbody.AddForce(dirVect * force * (isWating ? 100 : 1), ForceMode.VelocityChange);
		if (isWating)
		{
			// Seconds elapsed since the current wait began.
			timer = Time.time - offsetTime;
			if ((timer > innerWaitTime))
			{
				isWating = false;
                // The sound stopped on arrival restarts only when the wait ends.
                myAudio.Play();
			}
		}
		else
		{
			if ((state == 1))
			{
				dirVect = -Vector3.up;
                // Between y 1 and 5 the pitch is left unchanged; at y 0.5, Lerp(1, 0.2, 0.5) gives
                // 0.6, and at y 5.5 it also gives 0.6, because Lerp clamps its factor to 0..1.
                if (transform.localPosition.y <= 1)
                    myAudio.pitch = Mathf.Lerp(1, 0.2F, (1 - transform.localPosition.y));
                else if (transform.localPosition.y >= 5)
                    myAudio.pitch = Mathf.Lerp(1, 0.2F, transform.localPosition.y - 5);
                // Arriving at the bottom snaps y to 0 and waits waitTime; the top snaps to 6 and
                // waits twice as long.
                if ((myTransform.localPosition.y <= 0.1f))
				{
					myTransform.localPosition = new Vector3(myTransform.localPosition.x, 0, myTransform.localPosition.z);
                    if (myAudio.isPlaying){
                        myAudio.Stop();
                    }
					state = 2;
					innerWaitTime = waitTime;
					offsetTime = Time.time;
					isWating = true;
				}
			}
			else
			{
				if ((state == 2))
				{
					dirVect = Vector3.up;
                    if (transform.localPosition.y <= 1)
                        myAudio.pitch = Mathf.Lerp(1, 0.2F, (1 - transform.localPosition.y));
                    else if (transform.localPosition.y >= 5)
                        myAudio.pitch = Mathf.Lerp(1, 0.2F, transform.localPosition.y - 5);
					if ((myTransform.localPosition.y >= 5.9f))
					{
						myTransform.localPosition = new Vector3(myTransform.localPosition.x, 6, myTransform.localPosition.z);
                        if (myAudio.isPlaying){
                            myAudio.Stop();
                        }
						isWating = true;
						myAudio.Stop();
						innerWaitTime = waitTime * 2;
						state = 1;
						offsetTime = Time.time;
                    }
				}
			}
		}
	}
}
