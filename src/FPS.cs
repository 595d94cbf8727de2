using UnityEngine;

[System.Serializable]
public class FPS : MonoBehaviour {
	public float updateInterval = 0.5f;
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	private string fps;
	// Use this for initialization
	public virtual void Start () {
		timeleft = updateInterval;  
	}
	
	// Update is called once per frame
	public virtual void Update () {
		timeleft -= Time.deltaTime;
		// Averages timeScale/deltaTime per frame; 30 frames at 1/60 s give 60.00.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if (timeleft <= 0.0) {
			// display two fractional digits (f2 format)
			fps = (accum/frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
		
	}

	public virtual void OnGUI () {
		// fps is null until the first interval ends, so only " FPS" shows.
		GUI.Label(new Rect(100, 100, 200, 100), fps + " FPS");
	}
}
