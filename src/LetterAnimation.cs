/*
 * Makes a 3D letter glow and spin. Hovering the mouse fades its first material toward white and
 * starts a full turn, and leaving fades it back to the colour read at start. In VR, letters
 * flagged animateOnVR spin once when they start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LetterAnimation : MonoBehaviour
{
	public virtual void Start()
	{
		myMR = GetComponent<MeshRenderer>();
		origcolor = myMR.materials[0].color;
		if (GUISettingss.vr && this.animateOnVR)
		{
			base.StartCoroutine(Animate());
		}
	}

	public virtual void Update()
	{
		if (illum)
		{
			myMR.materials[0].color = Color.Lerp(myMR.materials[0].color, Color.white, Time.deltaTime * 5f);
			return;
		}
		if (myMR.materials[0].color != origcolor)
		{
			myMR.materials[0].color = Color.Lerp(myMR.materials[0].color, origcolor, Time.deltaTime * 5f);
		}
	}

	public virtual void OnMouseEnter()
	{
		illum = true;
		StartCoroutine(Animate());
	}

	public virtual void OnMouseExit()
	{
		illum = false;
	}

	public virtual IEnumerator Animate()
	{
		// 180 steps of 2 degrees make one full turn about world up, at one step per 0.01 s wait or
		// longer. A hover during a spin starts a second coroutine, and the two rotations add up.
		for (var i = 0; i < 180; i++)
		{
			transform.Rotate(Vector3.up * 2f, Space.World);
			yield return new WaitForSeconds(0.01f);
		}
		yield break;
	}

	private Color origcolor;

	private MeshRenderer myMR;

	private bool illum;

	public bool animateOnVR;
}
