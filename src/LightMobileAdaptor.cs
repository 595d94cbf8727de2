/*
 * Adjusts the attached light at startup. It cuts the intensity to a tenth on Android, drops
 * shadows when faster rendering is set, and switches the light off on VisionOS.
 */
using UnityEngine;

public class LightMobileAdaptor : MonoBehaviour
{
	private void Start()
	{
		myLight = GetComponent<Light>();
		if (Application.platform == RuntimePlatform.Android)
		{
			myLight.intensity = myLight.intensity * 0.1f;
		}
		if (GUISettingss.fasterRender)
		{
			myLight.shadows = LightShadows.None;
		}
		if (Application.platform == RuntimePlatform.VisionOS)
		{
			myLight.enabled = false;
		}
	}

	private Light myLight;
}
