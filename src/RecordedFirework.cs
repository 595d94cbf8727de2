/*
 * Records firework spawns as time, type and position entries, and during playback spawns each
 * firework once its time is reached. Start destroys the component when Recorder.replay is false.
 * Each frame, Update reads the Recorder.Instance state flags: restart clears the list, stopping
 * rewinds the index, and playback calls PlayFrameData with the time since StartTime.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecordedFirework : MonoBehaviour
{
    public Transform[] FireworkSimple;
    public Transform[] FireworkComplete;
    private List<FireworkData> frameData;
	private FireworkData tempData;
    private int latestFrame;

    private Transform firework;

    // Use this for initialization
    public void Start()
    {
        if (!Recorder.replay)
        {
            Destroy(this);
        }
        frameData = new List<FireworkData>();
        // Index 0 is a blank entry, because PlayFrameData always looks at latestFrame + 1;
        // latestFrame 0 means nothing has been spawned yet.
        frameData.Add(new FireworkData());
        latestFrame = 0;
    }

    // Update is called once per frame
    public void Update()
    {
        if (Recorder.Instance.IsRestart)
        {
			frameData.Clear();
			frameData.Add(new FireworkData());
            latestFrame = 0;
        }
        else if (Recorder.Instance.IsPause)
        {
            return;
        }
        else if (Recorder.Instance.IsStopping)
        {
            latestFrame = 0;
        }
        else if (Recorder.Instance.IsPlayback)
        {
            PlayFrameData(Time.time - Recorder.Instance.StartTime);
        }
    }

    public void RecordData(sbyte fType, Vector3 pos)
    {
		// Entries are appended in call order, so playback assumes their times only grow.
		frameData.Add(new FireworkData(Time.time - Recorder.Instance.StartTime, fType, pos));
    }

    private void PlayFrameData(float timefr)
    {
		// At most one firework spawns per frame, even when several are already due.
		if(frameData.Count > latestFrame+1 && timefr >= frameData[latestFrame+1].timefr)
		{
            // fType is used as an index into FireworkComplete when sound will play, and into
            // FireworkSimple otherwise.
            firework = Recorder.Instance.WillPlaySound ? FireworkComplete[frameData[latestFrame + 1].fType] : FireworkSimple[frameData[latestFrame + 1].fType];

			latestFrame++;
			Instantiate(firework, new Vector3(frameData[latestFrame].pos[0], frameData[latestFrame].pos[1], frameData[latestFrame].pos[2]), Quaternion.identity);
		}
    }
}
