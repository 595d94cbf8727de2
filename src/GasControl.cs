/*
 * Runs a gas hazard. Its particle emitters and audio are stopped while play is not started and
 * restarted once it starts. The canEmit flag records which state was last applied, so Stop and
 * Play are each called once per transition rather than every frame. When a collider whose name
 * contains "Head" enters, a coroutine either kills the rider after coughing or stuns it through
 * the PilotHead flag, depending on isKillerGas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GasControl : MonoBehaviour
{
    public ParticleSystem[] gasEmiters;
    public bool isKillerGas=true;
    private AudioSource myAudio;
    private int i;
    /// <summary>
    /// Starts true, so the first frame before play stops every emitter and the sound.
    /// </summary>
    private bool canEmit=true;

    public virtual void Start()
    {
        myAudio=GetComponent<AudioSource>();
        myAudio.volume=GUISettingss.volumeFX;
    }

    public virtual void Update()
    {
        // Volume is re-read every frame so changes to the effects volume apply while the gas
        // plays.
        myAudio.volume=GUISettingss.volumeFX;

        if(GUISettingss.isPlayStarted==false)
        {
            if(canEmit==true)
            {
                canEmit=false;
                for(i=0;i<gasEmiters.Length;i++)
                {
                    gasEmiters[i].Stop();
                }
                myAudio.Stop();
            }
            return;
        }

        if(canEmit==false)
        {
            canEmit=true;
            for(i=0;i<gasEmiters.Length;i++)
            {
                gasEmiters[i].Play();
            }
            myAudio.volume=GUISettingss.volumeFX;
            myAudio.Play();

        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.name.Contains("Head"))
        {
            if(isKillerGas == true)
                StartCoroutine(KillRider(other.gameObject));
            else
                StartCoroutine(ParalizeRider(other.gameObject));
        }
    }

    /// <summary>
    /// Coughs at once and sends DieFromGas two seconds later. The head is checked before each
    /// message because it may be destroyed during the wait.
    /// </summary>
    public virtual IEnumerator KillRider(GameObject go)
    {
        if (go)
            go.SendMessage("PlayCough");
        yield return new WaitForSeconds(2.0f);
        if (go)
            go.SendMessage("DieFromGas");  
    }

    public virtual IEnumerator ParalizeRider(GameObject go)
    {
        PilotHead PH = (PilotHead) go.GetComponent(typeof(PilotHead));
        // A rider already stunned, or stunned by an earlier entry during this one's delay, is
        // skipped, so overlapping clouds do not stack the effect; the stun starts 2 seconds after
        // entry and lasts 21.
        if (PH.isParalized == false) {
            if (go)
                go.SendMessage("PlayCough2");
            yield return new WaitForSeconds (2.0f);
            if (PH.isParalized) yield break;
            PH.isParalized = true;
            yield return new WaitForSeconds (21.0f);
            if (go)
                go.SendMessage ("PlayCough2");
            PH.isParalized = false;
        }
    }    
}
