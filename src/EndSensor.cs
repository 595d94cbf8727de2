/*
 * Ends the track when a rider reaches this object's position. While the "Game" scene is loaded,
 * Update finds the motorcycle objects by name each frame until it has them. It waits until the
 * shared GUISettingss flags show the cameras are ready and no pilot has crashed. Once the required
 * rider is no more than 20 units short of this object along x, it starts EndTrack. EndTrack sets
 * the shared isEndReached flag and the local isEnded guard, plays the end clip, and stops Recorder
 * one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EndSensor : MonoBehaviour
{
    public AudioClip endSound;
    private bool isEnded;
    private Transform myTransform;
    private GameObject moto, moto2;
    private bool isInGame;
    /// <summary>
    /// Static, so other scripts can read it. Start resets it to 0, and only game mode 2 sets it, to
    /// 1 or 2.
    /// </summary>
    public static int winner;

    public virtual void Start()
    {
        myTransform=transform;
        isInGame=Application.loadedLevelName.Equals("Game");
        winner=0;
    }


    public virtual void Update()
    {
        if(isInGame == false)
            return;

        // Mode 0 needs camera 1 ready and pilot 1 intact. Mode 1 needs both cameras ready and
        // neither pilot crashed. Other modes skip this gate.
        if(isInGame==true)
        { 
            if(GUISettingss.gameMode == 0)
            {
                if(!GUISettingss.isCameraReady || GUISettingss.isPilotCrashed)
                    return;
            }
            else if(GUISettingss.gameMode == 1)
            {
                if(!GUISettingss.isCameraReady || !GUISettingss.isCameraReady2  || GUISettingss.isPilotCrashed || GUISettingss.isPilot2Crashed)
                    return;
            }
        }

        // Re-arms the sensor once something else clears the shared end flag while the camera is
        // ready, so the finish can fire again.
        if(GUISettingss.isEndReached==false && isEnded==true && GUISettingss.isCameraReady==true)
        {
            isEnded=false;
        }

        if(moto==null)
        {
            moto=GameObject.Find("Moto(Clone)");
        }
        if(GUISettingss.multiplayer && moto2 == null) {
            moto2 = GameObject.Find("Moto2");
        }
        if(isInGame==true)
        {
            if(GUISettingss.gameMode == 1)
            {
                // Mode 1 ends only when both bikes have reached the line. With this object at
                // x=1000, a bike at 985 gives -15 > -20 and counts, while one at 975 gives -25 and
                // does not.
                if(moto!=null && isEnded==false && (moto.transform.position.x-myTransform.position.x)>-20 && moto2!=null && (moto2.transform.position.x-myTransform.position.x)>-20 )
                {
                    StartCoroutine(EndTrack());
                } 
            }
            else if(GUISettingss.gameMode == 2)
            {
                if(moto!=null && isEnded==false && !GUISettingss.isPilotCrashed && (moto.transform.position.x-myTransform.position.x)>-20)
                {
                    // StartCoroutine runs EndTrack up to its first yield at once, so isEnded is
                    // already true when the rider 2 check below runs. If both riders arrive in the
                    // same frame, rider 1 wins.
                    winner = 1;
                    StartCoroutine(EndTrack());
                }
                if(moto2!=null && isEnded==false && !GUISettingss.isPilot2Crashed && (moto2.transform.position.x-myTransform.position.x)>-20 )
                {
                    winner = 2;
                    StartCoroutine(EndTrack());
                }
            }
            else
            {
                if(moto!=null && isEnded==false && (moto.transform.position.x-myTransform.position.x)>-20)
                {
                    StartCoroutine(EndTrack());
                }
            }
        }

    }

    public virtual IEnumerator EndTrack()
    {
        GUISettingss.isEndReached=true;
        isEnded=true;
        GetComponent<AudioSource>().PlayOneShot(endSound, GUISettingss.volumeFX);
        
        // Recording goes on for one second past the finish before Recorder is stopped.
        yield return new WaitForSeconds(1);
        Recorder.Instance.StopRecording();
    }
}
