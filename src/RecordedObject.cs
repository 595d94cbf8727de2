/*
 * Records an object's position and rotation over time and replays them by easing the transform
 * toward each sample in turn. StartList must run first, since it sets the sample list and the
 * transform that Update uses. Update follows the Recorder.Instance flags: restart hands the object
 * back to physics and its script, stopping snaps it to the first sample, playback sets it up once
 * and then interpolates, and recording appends samples. When canRespawn is set, the list lives in
 * Recorder.Instance.MainTable under a key built from the object's name, so a new instance with the
 * same key reuses earlier samples.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One sample: the time since the recording start, the position as x, y, z and the rotation as x,
/// y, z, w.
/// </summary>
public class RecordData
{
    public float timefr;
    public float[] dataPos; // vec3
    public float[] dataRot; // quaternion
}

public class RecordedObject : MonoBehaviour
{
    /// <summary>
    /// Stays false until the first RecordTimeFrame call after a restart; that call only sets it and
    /// stores no sample.
    /// </summary>
    private bool isRecording;
    private List<RecordData> framesData;
    private RecordData tempData;
    private Transform obj;
    /// <summary>
    /// While recording, this counts the samples taken; during playback, it is the index of the
    /// sample being approached.
    /// </summary>
    private int latestFrame;

    private Vector3 destPos;
    private Quaternion destRot;

    private float elapsed, interval, t;
    private MonoBehaviour theScript;
    private GameObject theObj;
    private bool deleteParent;
    /// <summary>
    /// Makes the playback setup run only once; a restart clears it.
    /// </summary>
    bool wasDone;
	/// <summary>
	/// Multiplies the interpolation fraction in PlayFrameData.
	/// </summary>
	float factor;
    bool canRespawn;

    public void StartList(float factor, string scriptName, bool deleteParent, bool canRespawn)
    {
        this.canRespawn = canRespawn;
        string key = gameObject.name;

        // Objects under a second motorbike or a second static root get a "_2" suffix, so their key
        // does not clash with the first set.
        if (transform.root.name.Equals("Moto2") || transform.root.name.Contains("Static(Clone)2"))
        {
            key += "_2";
        }
		if (key == "Spikes")
        {
			// Each Spikes object is renamed with its grandparent's name, so several of them get
			// separate keys.
			key = key + "_" + transform.parent.parent.name;
			gameObject.name = key;
		}
        

        if (canRespawn)
        {
            if (!Recorder.Instance.MainTable.ContainsKey(key))
            {
                Recorder.Instance.MainTable[key] = new List<RecordData>();
            }
            framesData = Recorder.Instance.MainTable[key];
            // Starting at the existing count lets recording append after samples already in the
            // shared list.
            latestFrame = framesData.Count;
        }
        else
        {
            framesData = new List<RecordData>();
            latestFrame = 0;
        }

        obj = transform;
        this.factor = factor;

        // An object named "Obstacle" looks up its script on its parent.
        theObj = gameObject.name.Equals("Obstacle") ? obj.parent.gameObject : gameObject;

        // An empty name leaves theScript null, so Update treats the object as having no script.
        if (scriptName != "")
        {
            theScript = theObj.GetComponent(scriptName) as MonoBehaviour;
        }

        this.deleteParent = deleteParent;
    }

    // Update is called once per frame
    public void Update()
    {
        if (Recorder.Instance.IsRestart)
        {
            isRecording = false;
            if (!canRespawn)
            {
                framesData.Clear();
            }

            latestFrame = 0;
            wasDone = false;

            // Runs when there is no script or it is switched off, as the playback setup does;
            // physics is turned back on and the script re-enabled.
            if (theScript == null || !theScript.enabled)
            {
                if (obj.GetComponent<Rigidbody>())
                {
                    obj.GetComponent<Rigidbody>().isKinematic = false;
                    obj.GetComponent<Rigidbody>().useGravity = true;
                    obj.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
                    obj.GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.Continuous;
                }
                if (theScript != null)
                {
                    theScript.enabled = true;
                }
                if (deleteParent)
                {
                    Destroy(gameObject);
                }
            }

            if (gameObject.name.Contains("ForkR") && obj.parent == null)
            {
                Destroy(gameObject);
            }
        }
        else if (Recorder.Instance.IsPause)
        {
            return;
        }
        else if (Recorder.Instance.IsStopping)
        {
            latestFrame = 0;

            // Objects whose names start with "S_" only live until playback stops.
            if (gameObject.name.StartsWith("S_"))
            {
                Destroy(gameObject);
            }
            if (deleteParent && obj != null)
            {
                obj.parent = null;
            }
            if (obj != null && framesData != null && framesData.Count > 0)
            {
                // Puts the object back at its first recorded sample.
                obj.position = new Vector3(framesData[0].dataPos[0], framesData[0].dataPos[1], framesData[0].dataPos[2]);
                obj.rotation = new Quaternion(framesData[0].dataRot[0], framesData[0].dataRot[1], framesData[0].dataRot[2], framesData[0].dataRot[3]);
            }
        }
        else if (Recorder.Instance.IsPlayback)
        {
            // With or without a script this runs once, at the first playback after a start or
            // restart, because of wasDone.
            if ((theScript == null || (theScript != null && theScript.enabled)) && !wasDone)
            {
                wasDone = true;
                // Kinematic and without gravity, the body no longer fights the positions written
                // from the samples.
                if (obj.GetComponent<Rigidbody>())
                {
                    obj.GetComponent<Rigidbody>().isKinematic = true;
                    obj.GetComponent<Rigidbody>().useGravity = false;
                    obj.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.None;
                    obj.GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.Discrete;
                }

                if (!canRespawn)
                {
                    latestFrame = 0;
                }
                else
                {
                    // Jumps to the first sample later than now; with times 0.1, 0.2, 0.3 and now
                    // 0.25, latestFrame becomes 2. If none is later, latestFrame keeps its value.
                    for (int i = 0; i < framesData.Count; i++)
                    {
                        if (framesData[i].timefr > Time.time - Recorder.Instance.StartTime)
                        {
                            latestFrame = i;
                            break;
                        }
                    }
                }

                // Guards the case where latestFrame equals the count because no later sample
                // exists.
                if (latestFrame < framesData.Count)
                {
                    obj.position = new Vector3(framesData[latestFrame].dataPos[0], framesData[latestFrame].dataPos[1], framesData[latestFrame].dataPos[2]);
                    obj.rotation = new Quaternion(framesData[latestFrame].dataRot[0], framesData[latestFrame].dataRot[1], framesData[latestFrame].dataRot[2], framesData[latestFrame].dataRot[3]);
                }
                // Camera and fork objects keep their scripts running during playback.
                if (theScript != null && (!gameObject.name.Contains("Camera") && !gameObject.name.Contains("ForkF") && !gameObject.name.Contains("ForkR")))
                {
                    theScript.enabled = false;
                }

                if (deleteParent)
                {
                    obj.parent = null;
                }
            }

            PlayFrameData(Time.time - Recorder.Instance.StartTime);
        }
        else if (Recorder.Instance.IsRecording && latestFrame < Recorder.Instance.CurrentFrame)
        {
            // Recording stops once latestFrame reaches Recorder.Instance.CurrentFrame.
            RecordTimeFrame(Time.time - Recorder.Instance.StartTime);
        }
    }

    /// <summary>
    /// Called with the time since recording start; the first call after a restart only arms
    /// recording and clears a private list.
    /// </summary>
    public void RecordTimeFrame(float timefr)
    {
        if (!isRecording)
        {
            isRecording = true;
            if (!canRespawn)
            {
                framesData.Clear();
            }
        }
        else if (isRecording && obj != null)
        {
			tempData = new RecordData();
			tempData.timefr = timefr;
            tempData.dataPos = new float[] { obj.position.x, obj.position.y, obj.position.z };
            tempData.dataRot = new float[] { obj.rotation.x, obj.rotation.y, obj.rotation.z, obj.rotation.w };
			
			framesData.Add(tempData);
			latestFrame++;
        }
    }

    /// <summary>
    /// Moves the target to the next sample once its time has passed, at most one step per call,
    /// then eases toward it.
    /// </summary>
    public void PlayFrameData(float timefr)
    {
        if (framesData.Count > latestFrame && timefr >= framesData[latestFrame].timefr)
        {
            latestFrame++;
        }

        if (framesData.Count > latestFrame && obj != null)
        {
            // Before the first sample is passed, the interval runs from zero up to that sample's
            // own time.
            if (latestFrame == 0)
            {
                elapsed = timefr;
                interval = framesData[latestFrame].timefr;
            }
            else
            {
                elapsed = timefr - framesData[latestFrame - 1].timefr;
                interval = framesData[latestFrame].timefr - framesData[latestFrame - 1].timefr;
            }
            // For samples at 1.0 and 1.5, timefr 1.2 and factor 1: elapsed 0.2, interval 0.5, so t
            // is 0.4.
            t = elapsed / interval * factor;

            destPos = new Vector3(framesData[latestFrame].dataPos[0], framesData[latestFrame].dataPos[1], framesData[latestFrame].dataPos[2]);
            destRot = new Quaternion(framesData[latestFrame].dataRot[0], framesData[latestFrame].dataRot[1], framesData[latestFrame].dataRot[2], framesData[latestFrame].dataRot[3]);

            // A jump of more than 300 units is applied at once instead of being eased.
            if (Vector3.Distance(obj.position, destPos) > 300)
            {
                obj.position = destPos;
                obj.rotation = destRot;
            }

            // Each step eases from the current transform, not from the previous sample, and Lerp
            // and Slerp clamp t to the range 0 to 1.
            obj.position = Vector3.Lerp(obj.position, destPos, t);
            obj.rotation = Quaternion.Slerp(obj.rotation, destRot, t);
        }
        else if (framesData.Count <= latestFrame && gameObject.name.Equals("Moto(Clone)"))
        {
            // Only the object named "Moto(Clone)" marks the end of playback, once its samples run
            // out.
            Recorder.Instance.IsPlaybackEnded = true;
        }
    }
}
