/*
 * Switches sky and ground visuals by index. ActivateSkyGround sets the skybox and, in the Game
 * scene, the sky cone's clouds, using an index four higher in night mode. It then leaves only
 * grounds[index] active and remembers the index. ReloadSkyGround reapplies the remembered index
 * without that offset, and DectivateSkyGround hides the cone and every ground.
 */
using UnityEngine;
using System;

[Serializable] 
public class SkyGroundControl : MonoBehaviour
{
	public GameObject skyCone;
	public Material[] skyboxes;
	public Material[] clouds;
	public GameObject[] grounds;
	private int currentIndex;

	public virtual void DectivateSkyGround()
	{
		skyCone.SetActive(false);
		for (int i = 0; i < grounds.Length; ++i)
		{
			grounds[i].SetActive(false);
		}
	}

	public virtual void ActivateSkyGround(int index)
	{
		int nightOffset = 0;
		if (Application.loadedLevelName == "Game" && GUISettingss.nightMode)
			nightOffset = 4;

		if (Application.loadedLevelName == "Game")
		{
			skyCone.SetActive(true);
			skyCone.GetComponent<Renderer>().material = clouds[index + nightOffset];
		}
		RenderSettings.skybox = skyboxes[index + nightOffset];
		for (int i = 0; i < grounds.Length; ++i)
		{
			grounds[i].SetActive(false);
		}
		grounds[index].SetActive(true);
		this.currentIndex = index;
	}

	public virtual void ReloadSkyGround()
	{
		if (Application.loadedLevelName == "Game")
		{
			skyCone.SetActive(true);
			skyCone.GetComponent<Renderer>().material = clouds[currentIndex];
		}
		RenderSettings.skybox = skyboxes[currentIndex];
		for (int i = 0; i < grounds.Length; ++i)
		{
			grounds[i].SetActive(false);
		}
		grounds[currentIndex].SetActive(true);
	}
}
