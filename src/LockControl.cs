/*
 * Runs a coin check once per scene load, on the first frame after another script sets check.
 * Original tracks below list index 10 skip it. Without an unlock or coins, the "About" scene
 * loads. With coins and no charge yet this load, checkPPPRegister posts a key and compares the
 * returned ID with the device's MAC addresses or unique identifier. On a match it posts a second
 * request and, if that succeeds, takes one coin.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class LockControl : MonoBehaviour {

	/// <summary>
	/// Request flag; checkflag makes sure it is acted on only once until Start runs again.
	/// </summary>
	public static bool check;
	static public bool checkflag;

	public AudioClip koin;
	// Use this for initialization
	
	public virtual  void  Start (){
		check = false;
		checkflag = false;
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		if(check && !checkflag){

			checkflag = true;
			check = false;
			if(GUISettingss.trackType == 0 && GUISettingss.listIndex < 10){return;}

			Debug.Log (UIAbout.unlocked.ToString()+"  "+UIAbout.koins.ToString()+"  "+UIAbout.coincharged.ToString());
			if(UIAbout.unlocked || UIAbout.koins>0){
				if(! UIAbout.coincharged && UIAbout.koins>0){
					StartCoroutine(checkPPPRegister());
				}
			}else{
				Application.LoadLevel("About");
			}
		}
	}


	/// <summary>
	/// Reads the reply by removing "&lt;br" and splitting on '&gt;': the second piece is the ID and
	/// the third a count. "x&lt;br&gt;ID&lt;br&gt;5" becomes ["x","ID","5"], giving ID "ID" and
	/// count 5.
	/// </summary>
	public virtual IEnumerator  checkPPPRegister (){
			Debug.Log ("checkPPPRegister");

			int i = 0;
			string url = "";
			WWWForm form;
			form = new WWWForm();
			form.AddField("id", "null");
			form.AddField("Key", PlayIntroSound.thecode);
			
			WWW w = new WWW(UIAbout.thepaddress, form);
			yield return w;
			if (!string.IsNullOrEmpty(w.error)) {
				url = "Error";
			}else{
				url = w.text;
				if(url != null && url!=""){
					url = url.Replace("<br","");
		        	string[] yo = url.Split(">"[0]);
		        	url = yo[1];
					i = int.Parse(yo[2]);
				}
			}
			
			while(url==null){
				yield return new WaitForSeconds(2f);
				
				w = new WWW(UIAbout.thepaddress, form);
				yield return w;
				if (!string.IsNullOrEmpty(w.error)) {
					url = "Error";
				}else{
					url = w.text;
					if(url != null && url!=""){
						url = url.Replace("<br","");
			        	string[] yo = url.Split(">"[0]);
			        	url = yo[1];
						i = int.Parse(yo[2]);
					}
				}
				
			}
		
			
			// A failed request clears the coins.
			if(url == "Error"){
				UIAbout.koins = 0;
			}
			
			string[] macArray = null;

			// On mobile the list holds a single null entry, which never equals the reply, so only
			// the device identifier can match.
			if (PlayIntroSound.mobile){
				macArray = new string[1];
			}else{
				macArray = MacFinder.GetMacAddress();
			}


			if(Containss(macArray,url.ToUpper())
			   || url==SystemInfo.deviceUniqueIdentifier )
				{
					UIAbout.coincharged = true;
					// A count below 1 clears the coins; otherwise, after a successful second
					// request, the coins become the count minus one and the coin sound plays.
					if(i<1){
						UIAbout.koins = 0;
					}else{
						form = new WWWForm();
						form.AddField("id", "null");
						form.AddField("Key", PlayIntroSound.thecode);
						
						w = new WWW(UIAbout.theppaddress, form);
						yield return w;
						if (string.IsNullOrEmpty(w.error)) {
							UIAbout.koins = i-1;
							GetComponent<AudioSource>().clip = koin;
							GetComponent<AudioSource>().volume = GUISettingss.volumeFX;
							GetComponent<AudioSource>().Play();
						}
					}
				}
		}
		
	/// <summary>
	/// Exact-match linear scan with no early exit; an empty array returns false.
	/// </summary>
	public virtual  bool  Containss ( string[]  arreglo ,   string  palabra  ){
			bool entro = false;
			for (int i = 0; i < arreglo.Length; i++) {
				if (arreglo[i] == palabra) {
					entro = true;
				}
			}
				return entro;
		}
}
