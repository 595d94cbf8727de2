/*
 * Moves the front fork to the front wheel's local height and places the visual and flat wheel
 * meshes on the fork. It plays a compression or rebound clip whenever the fork crosses a local
 * height of -0.55. Its Moto2 is the component on the transform three parents up. During replay it
 * only turns off doppler. In the "Game" scene each clip it plays is logged through
 * RecordedAnimatedObject together with its volume and pitch.
 */
using System;
using UnityEngine;

[Serializable]
public class ForkFront : MonoBehaviour
{
	public AudioClip compSound;

	public AudioClip decompSound;

	public Transform frontWheel;

	private Vector3 initpos;

	public Transform visualwheel;

	public Transform flatwheel;

	private Transform myTransform;

	private Moto2 moto2;

	private AudioSource myAudio;

	private bool isSuspension;

	private bool isInGame;

	private float prevpos;

	private float newPitch;

	private float newVolume;

	private RecordedAnimatedObject recorder;

	public virtual void Start()
	{
		myAudio = (AudioSource)base.gameObject.AddComponent(typeof(AudioSource));
		myAudio.maxDistance = 2000f;
		myAudio.rolloffMode = AudioRolloffMode.Linear;
		myTransform = base.transform;
		initpos = myTransform.localPosition;
		moto2 = (Moto2)myTransform.parent.parent.parent.gameObject.GetComponent(typeof(Moto2));
		prevpos = myTransform.localPosition.y;
		isInGame = Application.loadedLevelName.Equals("Game");
		if (isInGame)
		{
			recorder = (RecordedAnimatedObject)base.gameObject.AddComponent(typeof(RecordedAnimatedObject));
			recorder.InitScript(compSound, decompSound);
		}
	}

	public virtual void Update()
	{
		if (GUISettingss.isOnReplay)
		{
			myAudio.dopplerLevel = 0f;
			return;
		}
		// A crashed pilot's fork goes back to its starting local position instead of following the
		// wheel.
		if ((moto2.playerNumber == 1 && GUISettingss.isPilotCrashed) || (moto2.playerNumber == 2 && GUISettingss.isPilot2Crashed))
		{
			myTransform.localPosition = initpos;
		}
		else
		{
			Vector3 localPosition = myTransform.localPosition;
			localPosition.y = frontWheel.localPosition.y;
			myTransform.localPosition = localPosition;
		}
		visualwheel.position = myTransform.position;
		flatwheel.position = myTransform.position;
		// Speed is in local units per second and is positive when the fork rises: rising 0.01 in
		// 0.02 s gives 0.5.
		float suspensionSpeed = (myTransform.localPosition.y - prevpos) / Time.deltaTime;
		// isSuspension remembers which side of -0.55 the fork was last on, so each crossing plays
		// one clip. Rebound also needs the fork to be moving down.
		if (!isSuspension && myTransform.localPosition.y > -0.55f)
		{
			isSuspension = true;
			// With volumeFX 1 and speed 0.5, the compression clip plays at volume 0.4 and pitch
			// 1.0.
			newVolume = GUISettingss.volumeFX * suspensionSpeed * 0.8f;
			myAudio.volume = newVolume;
			newPitch = 0.5f + suspensionSpeed;
			myAudio.pitch = newPitch;
			myAudio.PlayOneShot(compSound, newVolume);
			if (isInGame)
			{
				recorder.RecordSoundData(Time.time - Recorder.Instance.StartTime, 0, newVolume, newPitch);
			}
		}
		else if (isSuspension && myTransform.localPosition.y <= -0.55f && suspensionSpeed < 0f)
		{
			isSuspension = false;
			// The negated speed keeps volume positive: a speed of -0.5 gives volume 0.6×volumeFX
			// and pitch 1.1.
			newVolume = GUISettingss.volumeFX * (0f - suspensionSpeed) * 1.2f;
			myAudio.volume = newVolume;
			newPitch = 0.6f - suspensionSpeed;
			myAudio.pitch = newPitch;
			myAudio.PlayOneShot(decompSound, newVolume);
			if (isInGame)
			{
				recorder.RecordSoundData(Time.time - Recorder.Instance.StartTime, 1, newVolume, newPitch);
			}
		}
		prevpos = myTransform.localPosition.y;
	}
}
