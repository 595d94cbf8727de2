/*
 * Plays a hinge creak whose pitch follows the spin of the parent's Rigidbody, stopping it below
 * 0.5 rad/s. In the "Game" scene it also adds a RecorderRollerSound and initialises it with the
 * effects volume.
 */
using UnityEngine;

[System.Serializable]
public class HingeSound : MonoBehaviour
{
    private Rigidbody myRigidbody;
    private bool isInGame;
    private RecorderRollerSound soundRecorder;
    private AudioSource myAudio;

    public virtual void Start ()
    {
        myAudio=GetComponent<AudioSource>();  
        Transform myTransform = transform;
        myRigidbody = ((Rigidbody)myTransform.parent.GetComponent(typeof(Rigidbody)));
        myAudio.volume = GUISettingss.volumeFX;

        isInGame=Application.loadedLevelName.Equals("Game");

        if(isInGame)
        {
            soundRecorder=(RecorderRollerSound)gameObject.AddComponent(typeof(RecorderRollerSound));
            soundRecorder.InitScript(GUISettingss.volumeFX);
        }
    }

    public virtual void Update ()
    {
        if (myRigidbody.angularVelocity.magnitude < 0.5f)
        {
            myAudio.Stop();
        }
        else
        {
            if(!myAudio.isPlaying)
            {
                myAudio.volume = GUISettingss.volumeFX;
                myAudio.Play();
            }
            // Pitch equals the angular speed directly, so a spin of 1.2 rad/s plays at pitch 1.2.
            myAudio.pitch = myRigidbody.angularVelocity.magnitude;
        }
    }

}
