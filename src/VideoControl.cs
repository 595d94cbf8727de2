/*
 * Records a replay to an AVI file on the desktop. Setting the static saveVideo starts capture,
 * which turns off vsync and sets the time scale to 3. When replay playback ends, capture stops,
 * the file is saved, vsync is restored and the time scale goes to 6. Frames are grabbed on game
 * time, and long frames lower the time scale.
 */
using System;
using UnityEngine;

[Serializable]
public class VideoControl : MonoBehaviour
{
	public virtual void Start()
	{
		if (!Recorder.replay)
		{
			UnityEngine.Object.Destroy(this);
		}
		framerate = 30;
		movieStarted = false;
		saveVideo = false;
		tempVsync = QualitySettings.vSyncCount;
		if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			filePath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\Motorbike.avi";
		}
		else if (Application.platform == RuntimePlatform.LinuxPlayer)
		{
			filePath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "/Motorbike.avi";
		}
		else
		{
			filePath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "/Motorbike.avi";
		}
		quabeTixCapture.PrepareAudio(44100);
	}

	public virtual void Update()
	{
		if (VideoControl.saveVideo)
		{
			// saving turns true on the first frame saveVideo is on, so capture starts only on that
			// rising edge.
			if (!saving && !movieStarted)
			{
				StartCapture();
			}
			if (GUISettingss.isOnReplay && movieStarted && Recorder.Instance.IsPlaybackEnded)
			{
				StopCapture();
			}
			saving = true;
		}
		else
		{
			saving = false;
		}
		if (VideoControl.saveVideo && movieStarted && Time.deltaTime > 0.1f)
		{
			// A 0.15 s frame lowers the time scale by 5 × 0.05 = 0.25, for example from 3 to 2.75.
			Time.timeScale -= 5f * (Time.deltaTime - 0.1f);
		}
		quabeTixCapture.recOutput = Recorder.Instance.isRecording;
	}

	public virtual void FixedUpdate()
	{
		// 5/framerate is about 0.167 s of fixed time between grabbed frames, which gives six
		// frames per game second.
		if (VideoControl.saveVideo && movieStarted && Time.fixedTime > capTime + 5f / framerate)
		{
			capTime = Time.fixedTime;
			StartCoroutine(quabeTixCapture.AddFrame());
			countNR = 0;
		}
	}

	public virtual void StartCapture()
	{
		countNR = 0;
		movieStarted = true;
		QualitySettings.vSyncCount = 0;
		Time.timeScale = 3f;
		quabeTixCapture.PrepareCapture(filePath);
	}

	public virtual void StopCapture()
	{
		movieStarted = false;
		VideoControl.saveVideo = false;
		quabeTixCapture.SaveVideo();
		QualitySettings.vSyncCount = tempVsync;
		Time.timeScale = 6f;
	}

	private bool saving;

	private bool movieStarted;

	public static bool saveVideo;

	private string filePath;

	private int tempVsync;

	private float capTime;

	private int framerate;

	private int countNR;
}
