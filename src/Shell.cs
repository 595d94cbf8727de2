using System;
using System.Diagnostics;
using UnityEngine;

[Serializable]
public class Shell : MonoBehaviour
{
	/// <summary>
	/// Returns the process still running with all three streams redirected. The caller owns reading
	/// and disposing it.
	/// </summary>
	public static Process shellp(string filename, string arguments)
	{
		Process process = new Process();
		process.StartInfo.Arguments = arguments;
		process.StartInfo.CreateNoWindow = true;
		// Stream redirection requires UseShellExecute off.
		process.StartInfo.UseShellExecute = false;
		process.StartInfo.RedirectStandardOutput = true;
		process.StartInfo.RedirectStandardInput = true;
		process.StartInfo.RedirectStandardError = true;
		process.StartInfo.FileName = filename;
		process.Start();
		return process;
	}

	public static string shell(string filename, string arguments)
	{
		Process process = Shell.shellp(filename, arguments);
		// Stderr is drained in the background and stdout read to the end before waiting, so a full
		// pipe cannot block the child forever.
		process.BeginErrorReadLine();
		string result = process.StandardOutput.ReadToEnd();
		process.WaitForExit();
		process.Dispose();
		return result;
	}
}
