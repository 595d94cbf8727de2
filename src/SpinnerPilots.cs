/*
 * Shows the pilot chosen for the selector slot: it turns the object 90 degrees per pilot choice,
 * and sends ChangeStyle, ChangeHelmet or ChangeHelmetStyle to every Pilots object when the
 * matching setting changes.
 */
using UnityEngine;


[System.Serializable]
public class SpinnerPilots : MonoBehaviour {


    public GameObject[] Pilots;

	
	public int selector;
	
	/// <summary>
	/// The three previous values start at 10, so the first Update sends each setting unless it
	/// equals 10.
	/// </summary>
	int prevstyle = 10;
	int prevhelmet = 10;
	int prevhelmetstyle = 10;
	
	public virtual void  Update (){
		int i = 0;
		// For example, pilot value 2 gives a y rotation of 180 degrees.
		int ry = 90 * GUISettingss.pilot[selector];
		Vector3 rot = transform.localEulerAngles;
		rot.y = ry;
		transform.localEulerAngles = rot;
		
		if (prevstyle != GUISettingss.riderStyle[selector])
		{
			i = 0;
			for (; i < Pilots.Length; i++) 
				Pilots[i].SendMessage("ChangeStyle", GUISettingss.riderStyle[selector]);	
		}
		
		prevstyle = GUISettingss.riderStyle[selector];
		
		
		if (prevhelmet != GUISettingss.helmet[selector])
		{
			i = 0;
			for (; i < Pilots.Length; i++) 
				Pilots[i].SendMessage("ChangeHelmet", GUISettingss.helmet[selector]);	
		}
		
		prevhelmet = GUISettingss.helmet[selector];
		
		if (prevhelmetstyle != GUISettingss.helmetStyle[selector])
		{
			i = 0;
			for (; i < Pilots.Length; i++) 
				Pilots[i].SendMessage("ChangeHelmetStyle", GUISettingss.helmetStyle[selector]);	
		}
		
		prevhelmetstyle = GUISettingss.helmetStyle[selector];
	}
}
