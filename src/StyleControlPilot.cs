/*
 * Applies player 1's rider style to this object's materials at start; ChangeStyle can be called
 * again with another style index.
 */
using UnityEngine;

[System.Serializable]
public class StyleControlPilot : MonoBehaviour {
	public Material[] styles1;
	public Material[] styles2;
	public virtual void  Start (){
		ChangeStyle(GUISettingss.riderStyle[0]);
	}
	
	public virtual void  ChangeStyle ( int newStyle  ){
		Debug.Log("Pilot "+ transform.parent.name + "  "+ transform.name + " STYLE: " + newStyle);
		// Without styles the component removes itself.
		if(styles1==null||styles1.Length==0){
			Destroy(this);
			return;
		}
		Renderer rend = GetComponent<Renderer>();
		// Uses this object's renderer or, when it has none, every child renderer. One-material
		// renderers get styles1, two-material ones get styles1 and styles2, and others stay as
		// they are.
		if(rend){
			if(rend.materials.Length==1)
				rend.material = styles1[newStyle];
			if(rend.materials.Length==2)
				rend.materials = new Material[2]{styles1[newStyle], styles2[newStyle]};
		}
		else{
			foreach(Renderer defaultRenderer in gameObject.GetComponentsInChildren(typeof(Renderer))){
				rend = defaultRenderer;
				if(rend.materials.Length==1)
					rend.material = styles1[newStyle];
				if(rend.materials.Length==2)
					rend.materials = new Material[2]{styles1[newStyle], styles2[newStyle]};
			}
		}
	}
}
