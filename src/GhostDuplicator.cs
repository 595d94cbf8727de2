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
		string text = "";
		Transform transform = base.transform;
		while (!transform.name.Contains("Moto"))
		{
			text = transform.name + ((!text.Equals("")) ? ("/" + text) : text);
			transform = transform.parent;
		}
		myID = ((!transform.name.Contains("2")) ? 1 : 2);
		transform = null;
		if (myID == 1)
		{
			text = "Moto_Static(Clone)/" + text;
		}
		else
		{
			text = "Moto_Static(Clone)2/" + text;
		}
		if (!isReal)
		{
			text = text.Substring(0, text.Length - 1);
		}
		if (GameObject.Find(text) != null)
		{
			myTarget = GameObject.Find(text).transform;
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
		if (GUISettingss.isOnReplay && myRoot == null)
		{
			if ((bool)myTarget)
			{
				UnityEngine.Object.Destroy(myTarget.gameObject);
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}
		if ((bool)myTarget)
		{
			myTransform.position = myTarget.position;
			myTransform.rotation = myTarget.rotation;
		}
	}
}
