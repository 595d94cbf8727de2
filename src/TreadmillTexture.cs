/*
 * Scrolls a belt's first material's _BaseMap texture while play is running or, in the Game scene,
 * while the Recorder plays back. It plays the AudioSource on the child "Rodillo 2" during that
 * time and stops it otherwise, keeping its volume at half the effects volume.
 */
using UnityEngine;

[System.Serializable]
public class TreadmillTexture : MonoBehaviour
{
    public float movSpeed;
    private Renderer myRenderer;
    private Material[] myMaterials;
    private Vector2 offsetVect;
    private AudioSource myAudio;
    private bool isInGame;

    public virtual void Start()
    {
        myRenderer = this.GetComponent<Renderer>();
        offsetVect = Vector2.zero;
        isInGame = Application.loadedLevelName.Equals("Game");
        myAudio = (AudioSource)transform.Find("Rodillo 2").gameObject.GetComponent(typeof(AudioSource));
    }

    public virtual void Update()
    {
        myAudio.volume = GUISettingss.volumeFX * 0.5f;
        if ((GUISettingss.isPlayStarted) || (isInGame && Recorder.Instance.IsPlayback))
        {
            if (!myAudio.isPlaying)
            {
                myAudio.Play();
            }
            myMaterials = myRenderer.materials;
            // The offset grows movSpeed units per second whatever the frame rate, and it is
            // negated so that a positive movSpeed scrolls toward negative v.
            offsetVect.y = offsetVect.y + Time.deltaTime * movSpeed;
            myMaterials[0].SetTextureOffset("_BaseMap", -offsetVect);
        }
        else
        {
            if (myAudio.isPlaying)
            {
                myAudio.Stop();
            }
        }
    }
}
