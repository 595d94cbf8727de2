/*
 * Stores one timestamped sample of a sound's playing state and a byte pitch value.
 */
using UnityEngine;

public class RollerSoundData{
	public float timefr;
	public bool isInPlay;
	public byte sPitch;
	
	public RollerSoundData(float timefr, bool isInPlay, byte sPitch){
		this.timefr = timefr;
		this.isInPlay = isInPlay;
		this.sPitch = sPitch;
	}
}
