using UnityEngine;

[System.Serializable]
public class ColliderSwitcher : MonoBehaviour {


	public GameObject colliderOld;

	public GameObject colliderNew;

	public string childGenName;
	public int numLimitOnline;
	int i=0;
	// Use this for initialization
	public virtual void  Start (){
		ChangeChildren(colliderOld.transform, false);
		ChangeChildren(colliderNew.transform, false);
		if (GUISettingss.trackType!=2){
			if (GUISettingss.trackType==0){
				ChangeChildren(colliderOld.transform, true);
			}
			else{
				// Track names starting with a number below numLimitOnline use the old set; any other
				// name, numbered or not, uses the new set.
				string[] splitNo = GUISettingss.trackName.Split(' ');
				try{
					if (int.Parse(splitNo[0])<numLimitOnline){
						ChangeChildren(colliderOld.transform, true);
					}
					else{
						ChangeChildren(colliderNew.transform, true);
					}
				}
				catch (System.Exception ){
					ChangeChildren(colliderNew.transform, true);
				}
			}
		}
		else{
			ChangeChildren(colliderNew.transform, true);
		}
	}
	
	public virtual void  ChangeChildren ( Transform trs ,   bool val   ){
		trs.gameObject.active = val;
		// Children must be named childGenName1..N with no gaps.
		for ( i=1; i <= trs.childCount; i++){
			trs.Find(childGenName+i).gameObject.active = val;
		}
		}
		}
