/*
 * Points the rear fork at the back wheel each frame and removes any roll. It then reads the fork's
 * pitch angle and plays a compression or rebound clip when that angle crosses 352°. In the "Game"
 * scene it registers its transform with Recorder and logs each clip through
 * RecordedAnimatedObject. During replay it only turns off doppler.
 */
using System;
using UnityEngine;

[Serializable]
public class ForkRear : MonoBehaviour
{
	public AudioClip compSound;

	public AudioClip decompSound;

	public Transform backWheel;

	private bool isInGame;

	private Transform myTransform;

	private AudioSource myAudio;

	private bool isSuspension;

	private float myAngle;

	private float prevangle;

	private float newPitch;

	private float newVolume;

	private RecordedAnimatedObject recorder;

	public virtual void Start()
	{
		myAudio = (AudioSource)base.gameObject.AddComponent(typeof(AudioSource));
		myAudio.maxDistance = 2000f;
		myAudio.rolloffMode = AudioRolloffMode.Linear;
		myTransform = base.transform;
		isInGame = Application.loadedLevelName.Equals("Game");
		if (isInGame)
		{
			Recorder.Instance.RegisterRecordedObject(myTransform, GetType().ToString(), true, true);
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
		myTransform.LookAt(backWheel);
		Quaternion localRotation = myTransform.localRotation;
		Vector3 eulerAngles = localRotation.eulerAngles;
		eulerAngles.z = 0f;
		localRotation.eulerAngles = eulerAngles;
		myTransform.localRotation = localRotation;
		myAngle = myTransform.localRotation.eulerAngles.x;
		if (myAngle < 0f)
		{
			myAngle += 360f;
		}
		// Only angles from 180 to 360 are handled; below 180, neither the sounds nor prevangle are
		// updated.
		if (!(myAngle < 180f))
		{
			// A falling angle gives a positive speed, scaled by 40 per second. A drop from 355° to
			// 354° in 0.025 s gives 1/(0.025×40) = 1.0, so compression plays at pitch 1.5 and
			// volume 0.8×volumeFX.
			float suspensionSpeed = (0f - (myAngle - prevangle)) / (Time.deltaTime * 40f);
			// An angle below 352° counts as compressed, and the isSuspension latch allows one clip
			// per crossing.
			if (!isSuspension && myAngle < 352f)
			{
				isSuspension = true;
				newPitch = 0.5f + suspensionSpeed;
				myAudio.pitch = newPitch;
				newVolume = GUISettingss.volumeFX * suspensionSpeed * 0.8f;
				myAudio.PlayOneShot(compSound, newVolume);
				if (isInGame)
				{
					recorder.RecordSoundData(Time.time - Recorder.Instance.StartTime, 0, newVolume, newPitch);
				}
			}
			else if (isSuspension && myAngle >= 352f && suspensionSpeed < 0f)
			{
				isSuspension = false;
				newPitch = 0.6f - suspensionSpeed;
				myAudio.pitch = newPitch;
				newVolume = GUISettingss.volumeFX * (0f - suspensionSpeed) * 1.2f;
				myAudio.PlayOneShot(decompSound, newVolume);
				if (isInGame)
				{
					recorder.RecordSoundData(Time.time - Recorder.Instance.StartTime, 1, newVolume, newPitch);
				}
			}
			prevangle = myAngle;
		}
	}
}
