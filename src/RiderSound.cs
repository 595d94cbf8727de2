/*
 * Plays the rider's bone, pain and cough sounds and, in the Game scene, logs each played clip's
 * index to an added RecordedPilotSound.
 */
using UnityEngine;

[System.Serializable]
public class RiderSound: MonoBehaviour {
	public AudioClip[] painSounds;
	public AudioClip boneSoundClip;
	bool isInGame;
	private RecordedPilotSound recorder = null;
	int bounescounter;
	int maxBreakBones;
	private AudioSource myAudio;
	public AudioClip coughSound;
	public static float boneTime;
	public static float painTime;
	
	int painIndex;
	bool hasCoughed;
	int coughState;
	
	public RiderSound (){
		maxBreakBones = 10;
	}
	
	public virtual void  Start (){
		isInGame = Application.loadedLevelName.Equals("Game");
		if(isInGame)
		{
				// Set up pain sounds array
				AudioClip[] painSoundData = new AudioClip[painSounds.Length + 2];

				int j = 0;
				for(j = 0; j < painSounds.Length; j ++ )
				{
					painSoundData[j] = painSounds[j];
				}
				// Bone sits at index painSounds.Length and cough one past it, matching the
				// AddFrameData calls: with three pain clips, 0-2 are pain, 3 is bone and 4 is
				// cough.
				painSoundData[j] = boneSoundClip;
				painSoundData[j+1] = coughSound;
				
				// Recorder to Sounds
				recorder = (RecordedPilotSound) this.gameObject.AddComponent(typeof(RecordedPilotSound));
				recorder.InitScript( painSoundData , GUISettingss.volumeFX);
		}
		
		myAudio = GetComponent<AudioSource>();
		myAudio.dopplerLevel = 0;
		
		bounescounter = 0;
		boneTime = Time.time;
		painTime = Time.time;
	}
	
	public virtual void  PlayPainSound (){
		
		// At most 10 bone sounds play per instance, because the counter is reset only in Start. A
		// pain voice needs 6 seconds since painTime, a static shared by all riders: from painTime
		// 0, a hit at t = 4 plays only bone, and one at t = 7 also plays a voice.
		if(bounescounter<maxBreakBones){
			boneTime = Time.time;
			myAudio.pitch = Random.Range(0.9f,1.0f);
			myAudio.PlayOneShot(boneSoundClip, GUISettingss.volumeFX);

			if(isInGame)
			{
				recorder.AddFrameData(painSounds.Length); // bone sonud clip index
			}

			bounescounter++;
			if(Time.time>painTime+6)
			{
				painTime = Time.time;
				
				if(GUISettingss.pilot[0]<2){
					myAudio.pitch = Random.Range(0.98f,1.0f);
				}
				else {
					myAudio.pitch = Random.Range(0.98f,1.0f);
				}

				painIndex = Random.Range(0, painSounds.Length);
				myAudio.PlayOneShot(painSounds[painIndex], GUISettingss.volumeFX);

				if(isInGame)
				{
					recorder.AddFrameData(painIndex);
				}
			}
		}
	}
	
	public virtual void  PlayCough (){
		// Plays once per instance; pitch is 0.9-1.0 when player 1's pilot value is below 2, else
		// 1.0-1.1.
		if(!hasCoughed){
			hasCoughed = true;
			if(GUISettingss.pilot[0]<2){
				myAudio.pitch = Random.Range(0.9f,1.0f);
			}
			else {
				myAudio.pitch = Random.Range(1.0f,1.1f);
			}
			myAudio.PlayOneShot(coughSound, GUISettingss.volumeFX);

			if(isInGame)
			{
				recorder.AddFrameData( painSounds.Length + 1 ); //cough index
			}
		}
	}
	
	/// <summary>
	/// Player 2's variant, with no once-only guard.
	/// </summary>
	public virtual void  PlayCough2 (){
		if(GUISettingss.pilot[1]<2){
			myAudio.pitch = Random.Range(0.9f,1.0f);
		}
		else {
			myAudio.pitch = Random.Range(1.0f,1.1f);
		}
		myAudio.PlayOneShot(coughSound, GUISettingss.volumeFX);
		if(isInGame)
		{
			recorder.AddFrameData( painSounds.Length + 1 ); //cough index
		}
	}
}
