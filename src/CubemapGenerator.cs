/*
 * Renders the surroundings from this object's position into a 256-pixel cubemap once, and sets it
 * as the shared material's "_Cube" texture.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]

public class CubemapGenerator : MonoBehaviour
{
	int cubemapSize = 256;
	Camera cam;
	RenderTexture rtex;

	public virtual void  Start ()
	{
		StartCoroutine(InitCubemap());
	}

	public virtual IEnumerator  InitCubemap ()
	{
		yield return null;
		// The render happens once, one frame plus 12 seconds after Start.
		yield return new  WaitForSeconds(12);
		

		if (!cam)
		{// create a temporary camera at the same location
			GameObject go = new GameObject("CubemapCamera", typeof(Camera));
			go.hideFlags = HideFlags.HideAndDontSave;
			go.transform.position = transform.position;
			go.transform.rotation = Quaternion.identity;
			cam = go.GetComponent<Camera>();
			// The camera is disabled, so it draws only when RenderToCubemap is called below.
			cam.renderingPath = RenderingPath.VertexLit;
			cam.clearFlags = CameraClearFlags.Skybox;
			cam.farClipPlane = 10000f;
			cam.enabled = false;
		}
		if (!rtex)
		{// create the faces
			rtex = new RenderTexture(cubemapSize, cubemapSize, 16);
			rtex.isPowerOfTwo = true;
			rtex.isCubemap = true;
			rtex.hideFlags = HideFlags.HideAndDontSave;
			// The shared material gets the texture, so every renderer using that material shows
			// the same cubemap.
			GetComponent<Renderer>().sharedMaterial.SetTexture("_Cube", rtex);
		}

		// render each face
		cam.transform.position = transform.position;
		// A face mask of 63 has all six face bits set.
		cam.RenderToCubemap (rtex, 63);
		// The hidden helper GameObject goes with its camera.
		DestroyImmediate(cam.gameObject);
	}

	public virtual void  OnDisable ()
	{
		if (cam) DestroyImmediate(cam);
		DestroyImmediate(rtex);
	}
}
