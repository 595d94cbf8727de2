/*
 * At start, plainNightMat is chosen when night mode and faster rendering are both on. Otherwise
 * nightMat is chosen for night mode, or plainMat for faster rendering.
 */
using UnityEngine;

[System.Serializable]

public class SwitchMaterial : MonoBehaviour 
{
	public Material plainMat;
	public Material nightMat;
	public Material plainNightMat;
	
	public virtual void  Start (){
		if (GUISettingss.nightMode && GUISettingss.fasterRender){((MeshRenderer)transform.GetComponent(typeof(MeshRenderer))).material = plainNightMat; return;}
		else if(GUISettingss.nightMode)((MeshRenderer)transform.GetComponent(typeof(MeshRenderer))).material = nightMat;
		if(GUISettingss.fasterRender) ((MeshRenderer)transform.GetComponent(typeof(MeshRenderer))).material = plainMat;
    }
}
