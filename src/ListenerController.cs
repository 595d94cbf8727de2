/*
 * Each frame, sets the attached AudioSource's volume from GUISettingss.volumeFX, scaled down.
 */
using UnityEngine;

[System.Serializable]
public class ListenerController : MonoBehaviour
{
    private AudioSource myAudio;
    public virtual void Start()
    {
        myAudio = GetComponent<AudioSource>();
    }
    public virtual void Update()
    {
        // A volumeFX of 1 gives volume 0.2.
        myAudio.volume = GUISettingss.volumeFX * 0.2f;
    }
}
