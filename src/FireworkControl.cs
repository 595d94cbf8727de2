/*
 * Fires a firework once, about timeLimit seconds after it starts, playing its particles and sound
 * and, when Recorder.replay is set, recording its index and position; in replay mode it fires at
 * once on Start and disables itself.
 */
using UnityEngine;

[System.Serializable]
public class FireworkControl : MonoBehaviour {
	public int myIndex;
	public float timeLimit = 55.0f;
	private AudioSource myAudio;
	private ParticleSystem particleEmitter;

	private float timer;
	private float offsetTime;

	private RecordedFirework fireworkRecorder;
	// Use this for initialization
	public virtual void Start () {
		fireworkRecorder = (RecordedFirework) GameObject.Find("Fireworks").GetComponent(typeof(RecordedFirework));
		particleEmitter = (ParticleSystem) GetComponent(typeof(ParticleSystem));
		myAudio = GetComponent<AudioSource>();
		if(myAudio){
			myAudio.pitch = Random.Range(0.75f,1.5f);
		}
		if(GUISettingss.isOnReplay){
			particleEmitter.Play();
			if(myAudio){
				myAudio.volume = GUISettingss.volumeFX;
				myAudio.Play();
			}
			enabled = false;
		}else{
			offsetTime = Time.time;
		}
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(GUISettingss.isOnReplay){
			return;
		}
		timer =  Time.time - offsetTime; 
		if (timer % 60.0f > timeLimit) {

			if(Recorder.replay){
				fireworkRecorder.RecordData((sbyte)myIndex,transform.position);
			}
			particleEmitter.Play();
			myAudio.volume = GUISettingss.volumeFX;
			myAudio.Play();

			// Pushing the offset far ahead makes the timer negative, and C#'s % keeps the
			// dividend's sign, so the check above stays false afterward.
			offsetTime = Time.time + 100000.0f;
		}
	}
}
