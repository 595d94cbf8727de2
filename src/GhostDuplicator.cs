/*
 * Makes this object copy, each LateUpdate, the world position and rotation of a matching object
 * under the "Moto_Static(Clone)" hierarchy. Begin builds the path to that object from the names
 * between this object and its "Moto" ancestor.
 */
using System;
using UnityEngine;

[Serializable]
public class GhostDuplicator : MonoBehaviour
{
	public bool isReal = true;

	private Transform myTransform;

	private Transform myTarget;

	private Transform myRoot;

	private int myID;

	private bool canBegin;

	// Start is called before the first frame update
	public virtual void Start()
	{
		myTransform = base.transform;
		Begin();
	}

	public virtual void Begin()
	{
		string targetPath = "";
		Transform node = base.transform;
		while (!node.name.Contains("Moto"))
		{
			// Names are added in front, so walking up from Arm in Moto/Body/Arm gives "Body/Arm";
			// the "Moto" object's own name is left out.
			targetPath = node.name + ((!targetPath.Equals("")) ? ("/" + targetPath) : targetPath);
			node = node.parent;
		}
		myID = ((!node.name.Contains("2")) ? 1 : 2);
		node = null;
		if (myID == 1)
		{
			targetPath = "Moto_Static(Clone)/" + targetPath;
		}
		else
		{
			targetPath = "Moto_Static(Clone)2/" + targetPath;
		}
		if (!isReal)
		{
			// With isReal false the path loses its last character, so ".../Body/Arm" becomes
			// ".../Body/Ar".
			targetPath = targetPath.Substring(0, targetPath.Length - 1);
		}
		if (GameObject.Find(targetPath) != null)
		{
			myTarget = GameObject.Find(targetPath).transform;
			myRoot = myTarget.root;
		}
		canBegin = true;
	}

	public virtual void LateUpdate()
	{
		if (!canBegin)
		{
			return;
		}
		// During replay, a root that is gone or was never found causes this object, and any
		// target, to be destroyed.
		if (GUISettingss.isOnReplay && myRoot == null)
		{
			if (myTarget)
			{
				UnityEngine.Object.Destroy(myTarget.gameObject);
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}
		if (myTarget)
		{
			myTransform.position = myTarget.position;
			myTransform.rotation = myTarget.rotation;
		}
	}
}
