/*
 * Shows a randomly chosen ad image on this object's renderer and opens that ad's link when the
 * object is clicked. Start picks and creates a per-platform cache folder, then runs LoadAd. LoadAd
 * downloads a list of ads, picks one line, and takes its image from the cache folder or downloads
 * it and stores it there. If the list or the download fails, LoadLocalImage shows a random cached
 * .jpg instead, and adurl is then left unset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

[System.Serializable]

public class AdLoader : MonoBehaviour 
{
	private string separator ;	
	private string adurl;
	/// <summary>
	/// Assigned only on the platforms tested in Start; LoadAd and LoadLocalImage build every cache
	/// path from it.
	/// </summary>
	private string addDirectory;

	private Texture2D  offTexture;
	
	public virtual void  Start (){
		if(Application.platform == RuntimePlatform.OSXEditor){
			// In the editor dataPath ends in "/Assets", so cutting 7 characters leaves the project
			// folder, and the cache sits beside Assets.
			addDirectory =  Application.dataPath.Substring(0,Application.dataPath.Length-7)+"/Ads";
        	if (!Directory.Exists (addDirectory)){ Directory.CreateDirectory (addDirectory);}
		} 
 
		if(Application.platform == RuntimePlatform.WindowsEditor){
			addDirectory =  Application.dataPath+"/Ads";
	        if (!Directory.Exists (addDirectory)){ Directory.CreateDirectory (addDirectory);}
		}
		separator = "/";		
		if(Application.platform == RuntimePlatform.OSXPlayer){
            addDirectory =  System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal)+"/Library/Application Support/quabeTix Games/Motorbike/Ads";
            if (!Directory.Exists (addDirectory)){ Directory.CreateDirectory (addDirectory);}
		} 
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			addDirectory =  Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Documents")+"/Motorbike/Ads";
	        if (!Directory.Exists (addDirectory)){ Directory.CreateDirectory (addDirectory);}
		} 
		if(Application.platform == RuntimePlatform.VisionOS){
			addDirectory =  Application.persistentDataPath+"/Ads";
	        if (!Directory.Exists (addDirectory)){ Directory.CreateDirectory (addDirectory);}
		} 
		if(Application.platform == RuntimePlatform.Android){
			addDirectory =  Application.persistentDataPath+"/Ads";
	        if (!Directory.Exists (addDirectory)){ Directory.CreateDirectory (addDirectory);}
		} 

		if(Application.platform == RuntimePlatform.WindowsPlayer){
			addDirectory =  Application.dataPath+"/Ads";
			
			// The Hidden attribute is set only when the folder is created here, not on a folder
			// that already exists.
			if (!Directory.Exists (addDirectory)) {Directory.CreateDirectory (addDirectory);
				File.SetAttributes(addDirectory,File.GetAttributes(addDirectory)|FileAttributes.Hidden);
			}
		} 
		if(Application.platform == RuntimePlatform.LinuxPlayer){
            addDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/Motorbike/Ads";
            if (!Directory.Exists (addDirectory)){ Directory.CreateDirectory (addDirectory);}
		} 
		
		// Started last, so addDirectory and separator are set before any path is built.
		StartCoroutine(LoadAd());
	}
	
	public virtual IEnumerator  LoadAd (){
		string adpath = "https://www.quabetix.example/Motorbike/Ads/";
		WWW loadad = new WWW(adpath+"ads.txt");
		yield return loadad;

		// A response containing "</" is taken as an HTML page rather than the list, and a cached
		// image is shown instead.
		if (!string.IsNullOrEmpty(loadad.error) || loadad.text.Contains("</")){
			StartCoroutine(LoadLocalImage());
			yield break;
		}
		// got ad data, parse it
		string[] adlist =loadad.text.Split("\n"[0]);	
		// Each line reads image|url, and one line is picked at random; a trailing newline can
		// yield an empty last line, which IsPlainFileName then rejects.
		string[] chosenad = adlist[Random.Range(0,adlist.Length)].Split("|"[0]);
		string image = chosenad[0];	
		if (!IsPlainFileName(image)){
			StartCoroutine(LoadLocalImage());
			yield break;
		}
		// Set before the image loads, so a click opens this link even while the image is still
		// being fetched.
		adurl = chosenad[1];
			
		// try to find the image in the local cache
		if(File.Exists(addDirectory+separator+image)){
    		WWW getad = new WWW("file://"+addDirectory+separator+image);
    		yield return getad;
    		if (!string.IsNullOrEmpty(getad.error)){
        		yield break;
    		}
            	// The ad goes on the second material slot of this object's renderer.
            	GetComponent<Renderer>().materials[1].mainTexture = getad.texture;
		}
		else{
			WWW getad = new WWW(adpath+image);
			yield return getad;
			
			// An HTML page in place of the image is not written to the cache.
			if (!string.IsNullOrEmpty(getad.error) || getad.text.Contains("<HEAD>") || getad.text.Contains("<head>")){
				StartCoroutine(LoadLocalImage());
				yield break;
			}
			
			// Saved under the list's file name, so a later run that picks the same line takes the
			// cache branch.
			File.WriteAllBytes(addDirectory+separator+image,getad.bytes);
            GetComponent<Renderer>().materials[1].mainTexture = getad.texture;
		}
	}
	
	
	public virtual IEnumerator  LoadLocalImage (){
		// Only .jpg files are candidates, and an empty folder leaves the current texture as it is.
		string[] imgs =Directory.GetFiles(addDirectory,"*.jpg");

		if(imgs.Length < 1) yield break;
		
		for(int i=0;i < imgs.Length;i++){
			// Backslashes become slashes so that cutting at the last '/' keeps only the file name;
			// for example, C:\Game\Ads\b.jpg gives b.jpg.
			imgs[i] = imgs[i].Replace("\\","/");
			imgs[i]=imgs[i].Substring(imgs[i].LastIndexOf("/")+1);
		}
		string image = imgs[Random.Range(0,imgs.Length)];
		if(File.Exists(addDirectory+separator+image)){
			WWW getad = new WWW("file://"+addDirectory+separator+image);
			yield return getad;
			if (!string.IsNullOrEmpty(getad.error)){
				yield break;
			}
            GetComponent<Renderer>().materials[1].mainTexture = getad.texture;
		}
	}
	
	public virtual void  OnMouseDown (){
		// adurl stays unset when the ad came from the local cache or the list could not be read,
		// and then there is nothing to open.
		if(!GUISettingss.multiplayer && !string.IsNullOrEmpty(adurl))Application.OpenURL(adurl);
	}
	
	/// <summary>
	/// True only for a non-empty name other than "." or ".." that holds no '/', '\', ':' or NUL
	/// character, so joining it to the folder names one entry inside it.
	/// </summary>
	private static bool IsPlainFileName (string name){
		return !string.IsNullOrEmpty(name) && name != "." && name != ".." && name.IndexOfAny(new char[]{'/', '\\', ':', '\0'}) < 0;
	}
}
