/*
 * Turns this object by 90 degrees per bike choice in the selector slot, and sends ChangeStyle to
 * every Motos object when that slot's style changes.
 */
using UnityEngine;


[System.Serializable]
public class SpinnerMotos : MonoBehaviour {


    public GameObject[] Motos;

	
	public int selector;
	
	/// <summary>
	/// It starts at 10, so the first Update sends the style unless that style is 10.
	/// </summary>
	int prevstyle = 10;
	
	public virtual void  Update (){
		int ry = 90 * GUISettingss.bike[selector];
		Vector3 rot = transform.localEulerAngles;
		rot.y = ry;
		transform.localEulerAngles = rot;
		
		if (prevstyle != GUISettingss.bikeStyle[selector])
		{
			for (int i = 0; i < Motos.Length; i++) 
				Motos[i].SendMessage("ChangeStyle", GUISettingss.bikeStyle[selector]);	
		}
		
		prevstyle = GUISettingss.bikeStyle[selector];
		
	}
}
