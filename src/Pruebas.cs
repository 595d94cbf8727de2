/*
 * Initialises shared settings on start: pad detection, ID scanning, the ready and play flags,
 * effects volume, and a time scale of six.
 */
using System;
using UnityEngine;

[Serializable]
public class Pruebas : MonoBehaviour
{
	public virtual void Start()
	{
		GUISettingss.ps3 = InputManager.SetPad();
		StartCoroutine(InputManager.IdentifyIDs());
		GUISettingss.isCameraReady = true;
		GUISettingss.canPlay = true;
		GUISettingss.volumeFX = 0.8f;
		Time.timeScale = 6f;
	}
}
