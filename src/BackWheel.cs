/*
 * Tracks whether a rear wheel is touching something and passes that state, plus the surface
 * direction under a popped wheel, to static fields on Moto2. Start waits half a second and then
 * walks up the hierarchy to the first ancestor whose name contains "Moto". It picks player 2 if
 * that name contains "2", and player 1 otherwise. Until Start finishes, playerNumber stays 0 and
 * every collision handler does nothing.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class BackWheel : MonoBehaviour
{
	private int playerNumber;

	public virtual IEnumerator Start()
	{
		MeshCollider myCollider = (MeshCollider)GetComponent(typeof(MeshCollider));
		yield return new WaitForSeconds(0.5f);
		Transform checkParent = transform;
		// The wheel must sit below an object whose name contains "Moto" for this walk to stop.
		while (!checkParent.name.Contains("Moto"))
		{
			checkParent = checkParent.parent;
		}
		playerNumber = ((!checkParent.name.Contains("2")) ? 1 : 2);
		checkParent = null;
		// Only a popped rear wheel is resized.
		if ((playerNumber == 1 && Moto2.rearPopped) || (playerNumber == 2 && Moto2.rearPopped2))
		{
			if (myCollider != null)
			{
				// With a MeshCollider present, X and Y scale are each multiplied by 0.825, so a
				// scale of 1.0 becomes 0.825 and Z stays as it was.
				Vector3 localScale = transform.localScale;
				localScale.x = transform.localScale.x * 0.825f;
				transform.localScale = localScale;
				Vector3 localScale2 = transform.localScale;
				localScale2.y = transform.localScale.y * 0.825f;
				transform.localScale = localScale2;
			}
		}
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		if (playerNumber != 0)
		{
			if (playerNumber == 1)
			{
				Moto2.isRearOnAir = false;
			}
			else
			{
				Moto2.isRearOnAir2 = false;
			}
		}
	}

	public virtual void OnCollisionStay(Collision collision)
	{
		if (playerNumber != 0)
		{
			if (playerNumber == 1 && Moto2.isRearOnAir)
			{
				Moto2.isRearOnAir = false;
			}
			if (playerNumber == 2 && Moto2.isRearOnAir2)
			{
				Moto2.isRearOnAir2 = false;
			}
			// Contact state is updated for every wheel, but only a popped wheel goes on to report
			// the surface it rests on.
			if ((playerNumber == 1 && !Moto2.rearPopped) || (playerNumber == 2 && !Moto2.rearPopped2))
			{
				return;
			}
			if (collision.contacts.Length == 0)
			{
				return;
			}
			if (playerNumber == 1)
			{
				// This turns world up onto the first contact normal, and FlatTireControl reads the
				// result as rearRot.
				Moto2.rearRot = Quaternion.FromToRotation(Vector3.up, collision.contacts[0].normal);
			}
			else
			{
				Moto2.rearRot2 = Quaternion.FromToRotation(Vector3.up, collision.contacts[0].normal);
			}
		}
	}

	public virtual void OnCollisionExit(Collision collision)
	{
		if (playerNumber != 0)
		{
			if (playerNumber == 1)
			{
				Moto2.isRearOnAir = true;
			}
			else
			{
				Moto2.isRearOnAir2 = true;
			}
		}
	}
}
