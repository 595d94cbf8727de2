/*
 * Records game events and a one-time device profile by posting forms to remote scripts. Start
 * picks a per-platform log folder and path separator, reads the run count, and starts
 * LogEvent("Start Game") and reportDevice side by side. LogEvent is public and static, so other
 * code can start it, but it relies on logspath and separator from Start. An event is posted alone
 * while no cache file exists. A failed post writes it to EventAnalytics.txt, and later events are
 * appended to that file and the whole file is posted as one batch. The file is deleted once a
 * batch post succeeds.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.Networking;
public class Analytiks : MonoBehaviour {
	/// <summary>
	/// Sent with every event record; it starts at 1 and is not changed in this class.
	/// </summary>
	public static int session =1;
	public static bool uploadOk = false;
	/// <summary>
	/// Sent as-is with each event; it is 0 unless other code sets it.
	/// </summary>
	public static int totalsessions;
	/// <summary>
	/// Loaded from the "Runs" preference in Start, giving 0 if the key is missing.
	/// </summary>
	public static int runs;
	/// <summary>
	/// Used in the desktop log folder path and as the first field of every record.
	/// </summary>
	public static string gameName ="Motorbike";
	/// <summary>
	/// Both are overwritten on every LogEvent call, so they hold the values from the most recent
	/// event.
	/// </summary>
	public static string logDate;
	public static string timeZone;
	/// <summary>
	/// Set once in Start; LogEvent joins it with separator and the cache file name.
	/// </summary>
	public static string logspath;
	public static string separator;

	// Use this for initialization
	void  Start (){
        // Default for all platforms; only the Windows and WSA branches switch to a backslash.
        separator = "/";
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            logspath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/" + gameName + "/Logs";
            if (!Directory.Exists (logspath))
                Directory.CreateDirectory (logspath);
		}
        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            logspath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/" + gameName + "/Logs";
            if (!Directory.Exists (logspath))
                Directory.CreateDirectory (logspath);
		}
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			// On iOS the logs go under Library/Caches in the home folder.
			logspath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Library/Caches")+"/"+gameName+"/Logs";
			if (!Directory.Exists (logspath))Directory.CreateDirectory (logspath);
		}		
		if(Application.platform == RuntimePlatform.VisionOS){
			logspath = Application.persistentDataPath +"/Logs";
			if (!Directory.Exists (logspath))Directory.CreateDirectory (logspath);
		}

		if(Application.platform == RuntimePlatform.Android){
			logspath = Application.persistentDataPath +"/Logs";
			if (!Directory.Exists (logspath))Directory.CreateDirectory (logspath);
		}
		
		if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer){
			// Slashes are turned into backslashes to match the separator; CreateDirectory does
			// nothing when the folder already exists, so no existence check is needed.
			logspath = Application.dataPath.Replace("/","\\")+"\\Logs";
			separator = "\\";
			Directory.CreateDirectory (logspath);
		}
		 
    	if(Application.platform == RuntimePlatform.WSAPlayerX86 || Application.platform == RuntimePlatform.WSAPlayerX64 || Application.platform == RuntimePlatform.WSAPlayerARM){
			logspath = Application.persistentDataPath.Replace("/","\\")+"\\Logs";
			separator = "\\";
			Directory.CreateDirectory (logspath);
		}

		if(Application.platform == RuntimePlatform.LinuxPlayer){
            logspath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/" + gameName + "/Logs";
            if (!Directory.Exists(logspath))
                Directory.CreateDirectory(logspath);
		}
		
		// Read before the first LogEvent, so the "Start Game" record carries the stored run count.
		runs = PlayerPrefs.GetInt("Runs");
		
		// Both coroutines run at the same time, and neither waits for the other.
		StartCoroutine(LogEvent("Start Game"));
		StartCoroutine(reportDevice());
	}
	
	static IEnumerator  reportDevice (){
		// The flag stays 0 until a post succeeds, so a failed report is retried on the next
		// launch.
		if(PlayerPrefs.GetInt("AnalytiksDeviceReported") == 0){
			string sensorAccelerometer = "FALSE";
			if(SystemInfo.supportsAccelerometer == true) sensorAccelerometer = "TRUE";
			string sensorGyroscope= "FALSE";
			if(SystemInfo.supportsGyroscope == true) sensorGyroscope= "TRUE";
			string sensorLocation= "FALSE";
			if(SystemInfo.supportsLocationService == true) sensorLocation= "TRUE";
			string imageEffects= "FALSE";
			if(SystemInfo.supportsImageEffects == true) imageEffects= "TRUE";
			string shadows= "FALSE";
			if(SystemInfo.supportsShadows== true) shadows= "TRUE";
		
			string reportUrl = "https://www.baknogames.example/analytics/adddevice.php";
			
			
			// The device id plus a fixed suffix is hashed and sent with the form, and LogEvent
			// builds the same hash.
			string hash = Md5.Md5Sum(SystemInfo.deviceUniqueIdentifier + "HASH_SALT_PLACEHOLDER");
			
			// The UTC offset TimeSpan as text, padded and cut to 9 characters, gives "01:00:00" for
			// +1h once the trailing dot is trimmed; for -5h, "-05:00:00" keeps all 9.
			string timeZone =System.TimeZoneInfo.Local.GetUtcOffset(System.DateTime.Now).ToString().PadRight(9,'.').Substring(0,9) ;
			if(timeZone[8].ToString() == ".")timeZone=timeZone.Substring(0,8);

			WWWForm form = new WWWForm();
			
			form.AddField( "uniqueid",SystemInfo.deviceUniqueIdentifier);	
			form.AddField( "devicemodel",SystemInfo.deviceModel);	
			form.AddField( "systemmemorysize",SystemInfo.systemMemorySize);	
			form.AddField( "graphicsdevicename",SystemInfo.graphicsDeviceName);	
			form.AddField( "graphicsmemorysize",SystemInfo.graphicsMemorySize);	
			form.AddField( "graphicsshaderlevel",SystemInfo.graphicsShaderLevel);	
			form.AddField( "maxtexturesize",SystemInfo.maxTextureSize);	
			form.AddField( "processorcount",SystemInfo.processorCount);	
			form.AddField( "processortype",SystemInfo.processorType);
			
			form.AddField( "accelerometer",sensorAccelerometer);
			form.AddField( "gyroscope",sensorGyroscope);			
			form.AddField( "locationservice",sensorLocation);
			form.AddField( "imageeffects",imageEffects);	
			form.AddField( "shadows",shadows);	
			
			form.AddField( "timezone",timeZone);
			form.AddField( "hash",hash);

			// send the request and wait for an answer
			UnityWebRequest deviceLogPost = UnityWebRequest.Post (reportUrl, form);
			yield return deviceLogPost.SendWebRequest();
			
			// Any result other than a connection or protocol error counts as delivered.
			if(deviceLogPost.result != UnityWebRequest.Result.ConnectionError && deviceLogPost.result != UnityWebRequest.Result.ProtocolError){
				PlayerPrefs.SetInt("AnalytiksDeviceReported",1);
			}
			// Disposed only after the result has been read.
			deviceLogPost.Dispose();
		}
	}
	
	public static IEnumerator  LogEvent ( string ev  ){
		// The scene active when LogEvent is called, not when the request completes.
		string scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		
		string reportUrl = "https://www.baknogames.example/analytics/addevent.php";
		string filename= logspath + separator + "EventAnalytics.txt";
		// Stays "Unknown" on platforms not listed below, such as the Windows editor or WSA.
		string theplatform="Unknown";
		string hash = Md5.Md5Sum(SystemInfo.deviceUniqueIdentifier +"HASH_SALT_PLACEHOLDER");
		string oldLog="";
		string batchUrl= "https://www.baknogames.example/analytics/addbatch.php";
		string fileNewLog="";

		
		if(Application.platform== RuntimePlatform.OSXEditor)		theplatform= "Mac OSX Editor";
		if(Application.platform== RuntimePlatform.OSXPlayer)		theplatform= "Mac OSX";
		if(Application.platform== RuntimePlatform.WindowsPlayer)	theplatform= "Windows";
		if(Application.platform== RuntimePlatform.LinuxPlayer) theplatform= "Linux";
		if(Application.platform== RuntimePlatform.IPhonePlayer)		theplatform= "iOS";
		if(Application.platform== RuntimePlatform.Android)			theplatform= "Android";
		
		
		// In the invariant culture DateTime.Now.ToString puts a 10-character date (MM/dd/yyyy) at 0
		// and an 8-character time (HH:mm:ss) at 11, as the substrings below take them.
		logDate = System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture);
		timeZone =System.TimeZoneInfo.Local.GetUtcOffset(System.DateTime.Now).ToString().PadRight(9,'.').Substring(0,9) ;
		if(timeZone[8].ToString() == ".")timeZone=timeZone.Substring(0,8);
		
		// With no cached file, the event is posted alone to the single-event script.
		if(File.Exists(filename) == false){
			WWWForm form = new WWWForm();
			form.AddField( "game",gameName);	
			form.AddField( "platform",theplatform);
			form.AddField("version",PlayIntroSound.gameversion);
			form.AddField("date",logDate.Substring(0,10));	
			form.AddField("time",logDate.Substring(11,8));	
			form.AddField("tinmezone",timeZone);
			form.AddField("scene",scene);
			form.AddField("event",ev);
			form.AddField("run",runs);
			form.AddField("session",session);
			form.AddField("totalsessions",totalsessions);
			form.AddField("osversion",SystemInfo.operatingSystem);
			// The language name is looked up in LanguageManager.langNames by the default language
			// index.
			form.AddField("language",LanguageManager.langNames[GUISettingss.defaultLanguage]);
			form.AddField("devicetype",SystemInfo.deviceType.ToString());
			form.AddField("uniqueid",SystemInfo.deviceUniqueIdentifier);
			string strstore=UIAbout.appStore.ToString();
	        form.AddField("store",strstore);
			form.AddField("hash",hash);

			// Upload to a cgi script using a POST request
			UnityWebRequest logPost = UnityWebRequest.Post (reportUrl, form);

            

            yield return logPost.SendWebRequest();

			// On failure, one record of 16 fields is written, each followed by '|'; the file's
			// existence then sends the next call to the batch branch.
			if(logPost.result == UnityWebRequest.Result.ConnectionError || logPost.result == UnityWebRequest.Result.ProtocolError){ 
				fileNewLog=gameName+"|"+theplatform+"|"+PlayIntroSound.gameversion+"|"+logDate.Substring(0,10)+"|"+logDate.Substring(11,8)+"|"+timeZone+"|"+scene+"|"+ev+"|"+runs.ToString()+"|"+session.ToString()+"|"+totalsessions.ToString()+"|"+SystemInfo.operatingSystem+"|"+LanguageManager.langNames[GUISettingss.defaultLanguage]+"|"+SystemInfo.deviceType.ToString()+"|"+SystemInfo.deviceUniqueIdentifier+"|"+UIAbout.appStore.ToString()+"|";
				File.WriteAllText(filename,fileNewLog);
			}
			logPost.Dispose();
		}else{ // cache log, try sending batches
			// The old text is read and the file rewritten with the new record after a newline; for
			// example, two cached records plus this event give three lines.
			oldLog=File.ReadAllText(filename);
			File.Delete(filename);
			fileNewLog=oldLog+"\n"+gameName+"|"+theplatform+"|"+PlayIntroSound.gameversion+"|"+logDate.Substring(0,10)+"|"+logDate.Substring(11,8)+"|"+timeZone+"|"+scene+"|"+ev+"|"+runs.ToString()+"|"+session.ToString()+"|"+totalsessions.ToString()+"|"+SystemInfo.operatingSystem +"|"+LanguageManager.langNames[GUISettingss.defaultLanguage]+"|"+SystemInfo.deviceType.ToString()+"|"+SystemInfo.deviceUniqueIdentifier+"|"+UIAbout.appStore.ToString()+"|";
			File.WriteAllText(filename,fileNewLog);
			
			WWWForm batchForm = new WWWForm();
			
			batchForm.AddField( "id",SystemInfo.deviceUniqueIdentifier);	
			// The whole file is sent, including the new event, which is not posted on its own in
			// this branch.
			batchForm.AddField( "eventstext",fileNewLog);
			batchForm.AddField("hash",hash);
			
			UnityWebRequest logPost = UnityWebRequest.Post (batchUrl, batchForm);
            yield return logPost.SendWebRequest();
			
			// The file is removed only on success; after a failure it stays with the new line
			// added, ready for the next batch.
			if(logPost.result != UnityWebRequest.Result.ConnectionError && logPost.result != UnityWebRequest.Result.ProtocolError){ 
				File.Delete(filename);
			}
			logPost.Dispose();
		}
	}
}
