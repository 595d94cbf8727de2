/*
 * Works like BackWheel but for the front wheel. After a half-second delay it finds its bike from
 * the "Moto" ancestor's name, shrinks a popped front wheel, and turns collisions into Moto2's
 * front on-air flags and contact rotation. During replay this setup is skipped and playerNumber
 * stays 0, so the collision handlers change nothing. Update keeps its first child, llanta, at a
 * local position of zero.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FrontWheel : MonoBehaviour
{
	private int playerNumber;

	private Transform llanta;

	public virtual IEnumerator Start()
	{
		MeshCollider myCollider = (MeshCollider)GetComponent(typeof(MeshCollider));
		if (!GUISettingss.isOnReplay)
		{
			yield return new WaitForSeconds(0.5f);
			Transform checkParent = transform;
			while (!checkParent.name.Contains("Moto"))
			{
				checkParent = checkParent.parent;
			}
			playerNumber = ((!checkParent.name.Contains("2")) ? 1 : 2);
			checkParent = null;
			if ((playerNumber == 1 && Moto2.frontPopped) || (playerNumber == 2 && Moto2.frontPopped2))
			{
				if (myCollider != null)
				{
					Vector3 localScale = transform.localScale;
					localScale.x = transform.localScale.x * 0.825f;
					transform.localScale = localScale;
					Vector3 localScale2 = transform.localScale;
					localScale2.y = transform.localScale.y * 0.825f;
					transform.localScale = localScale2;
				}
			}
		}
		// This runs in both the replay and non-replay paths, after any wait; Update does nothing
		// until llanta is set.
		llanta = transform.GetChild(0);
	}

	public void Update()
	{
		if (llanta)
		{
			// Resetting to zero every frame cancels any local offset the child picks up.
			llanta.localPosition = new Vector3(0f, 0f, 0f);
		}
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		if (playerNumber == 1)
		{
			Moto2.isFrontOnAir = false;
		}
		else if (playerNumber == 2)
		{
			Moto2.isFrontOnAir2 = false;
		}
	}

	public virtual void OnCollisionStay(Collision collision)
	{
		if (playerNumber == 1 && Moto2.isFrontOnAir)
		{
			Moto2.isFrontOnAir = false;
		}
		if (playerNumber == 2 && Moto2.isFrontOnAir2)
		{
			Moto2.isFrontOnAir2 = false;
		}
		// Player 1 needs frontPopped and player 2 needs frontPopped2, and there must be at least
		// one contact. With playerNumber 0 this test can pass, but neither branch below writes
		// anything.
		if ((playerNumber != 1 || Moto2.frontPopped) && (playerNumber != 2 || Moto2.frontPopped2) && collision.contacts.Length != 0)
		{
			if (playerNumber == 1)
			{
				Moto2.frontRot = Quaternion.FromToRotation(Vector3.up, collision.contacts[0].normal);
			}
			else if (playerNumber == 2)
			{
				Moto2.frontRot2 = Quaternion.FromToRotation(Vector3.up, collision.contacts[0].normal);
			}
		}
	}

	public virtual void OnCollisionExit(Collision collision)
	{
		if (playerNumber == 1)
		{
			Moto2.isFrontOnAir = true;
		}
		else if (playerNumber == 2)
		{
			Moto2.isFrontOnAir2 = true;
		}
	}
}
