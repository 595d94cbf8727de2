/*
 * Shows one helmet model or the ponytail and sets the helmet materials, starting from player 1's
 * saved choices.
 */
using UnityEngine;

[System.Serializable]
public class StyleControlHelmet : MonoBehaviour {
	public GameObject ponytail;
	public GameObject[] helmets;
	public Material[] styles1;
	public Material[] styles2;
	public Material[] styles3;
	public Material[] styles4;
	public virtual void  Start (){
		ChangeHelmet(GUISettingss.helmet[0]);
		ChangeHelmetStyle(GUISettingss.helmetStyle[0]);
	}
	
	public virtual void  ChangeHelmet ( int newHelmet  ){
		if(helmets==null||helmets.Length==0)return;
		if(ponytail){
			ponytail.SetActive(false);
		}
		foreach(GameObject h in helmets){
			h.SetActive(false);
		}
		// newHelmet 0 shows the ponytail; any other value n shows helmets[n - 1], so 2 shows
		// helmets[1].
		if(newHelmet>0){
			helmets[newHelmet-1].SetActive(true);
		} else {
			if(ponytail){
				ponytail.SetActive(true);
			}
		}
	}
	
	public virtual void  ChangeHelmetStyle ( int newStyle  ){
		if(styles1==null||styles1.Length==0)return;
		Renderer rend = null;
		// The first four helmets each take material newStyle from their own array, styles1 to
		// styles4 in order.
		for (int i= 0; i < 4; i ++ ){
			rend = helmets[i].GetComponent<Renderer>();
			if(rend){
				if(i==0)rend.material = styles1[newStyle];
				if(i==1)rend.material = styles2[newStyle];
				if(i==2)rend.material = styles3[newStyle];
				if(i==3)rend.material = styles4[newStyle];
			}
		}
	}
}
