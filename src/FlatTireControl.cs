/*
 * Drives a wheel mesh that is hidden until its wheel is popped and touching ground. Each frame it
 * takes the matching contact rotation from Moto2 and turns that rotation's Z angle into its own
 * local X tilt at a fixed 90° yaw. The object is treated as the rear wheel when its name contains
 * "Trase". In the "Game" scene it registers with Recorder and adds a RecordedRenderOrNot, so each
 * show or hide is logged at a time relative to Recorder.Instance.StartTime.
 */
using System;
using UnityEngine;

[Serializable]
public class FlatTireControl : MonoBehaviour
{
	private int playerNumber;

	private bool hasShown;

	private bool isBackWheel;

	private Transform myTransform;

	private Transform myParent;

	private Quaternion constRot;

	private RecordedRenderOrNot recorder;

	private bool isInGame;

	private bool prevShown;

	private float rotX;

	public virtual void Start()
	{
		myTransform = base.transform;
		myParent = myTransform.parent;
		constRot = Quaternion.Euler(0f, 90f, 0f);
		isBackWheel = base.gameObject.name.Contains("Trase");
		isInGame = Application.loadedLevelName.Equals("Game");
		if (isInGame)
		{
			Recorder.Instance.RegisterRecordedObject(base.transform, GetType().ToString(), true, true);
			recorder = (RecordedRenderOrNot)base.gameObject.AddComponent(typeof(RecordedRenderOrNot));
			recorder.InitScript();
		}
	}

	public virtual void Update()
	{
		// playerNumber stays 0 until the first show, and 0 matches neither camera check, so until
		// then the rotation work runs on every frame.
		if ((playerNumber == 1 && !GUISettingss.isCameraReady) || (playerNumber == 2 && !GUISettingss.isCameraReady2))
		{
			return;
		}
		// While playerNumber is still 0, the ternaries pick the player-2 rotation.
		myTransform.rotation = ((!isBackWheel) ? ((playerNumber == 1) ? Moto2.frontRot : Moto2.frontRot2) : ((playerNumber == 1) ? Moto2.rearRot : Moto2.rearRot2));
		// The Z Euler angle becomes the local X angle, and the front wheel negates it: Z of 10°
		// gives X 10 at the rear and X -10 at the front.
		rotX = myTransform.localRotation.eulerAngles.z;
		if (isBackWheel)
		{
			Quaternion localRotation = myTransform.localRotation;
			localRotation.eulerAngles = new Vector3(rotX, 90f, 0f);
			myTransform.localRotation = localRotation;
		}
		else
		{
			Quaternion localRotation = myTransform.localRotation;
			localRotation.eulerAngles = new Vector3(0f - rotX, 90f, 0f);
			myTransform.localRotation = localRotation;
		}
		// The show test checks both players' flags because playerNumber may still be 0 at this
		// point; the owner is resolved just below.
		if (!hasShown && ((!isBackWheel && ((Moto2.frontPopped && !Moto2.isFrontOnAir) || (Moto2.frontPopped2 && !Moto2.isFrontOnAir2))) || (isBackWheel && ((Moto2.rearPopped && !Moto2.isRearOnAir) || (Moto2.rearPopped2 && !Moto2.isRearOnAir2)))))
		{
			if (playerNumber == 0)
			{
				Transform checkParent = base.transform;
				while (!checkParent.name.Contains("Moto"))
				{
					checkParent = checkParent.parent;
				}
				playerNumber = ((!checkParent.name.Contains("2")) ? 1 : 2);
			}
			// The mesh stays hidden whenever the other player's bike has any popped wheel.
			if ((playerNumber == 1 && (Moto2.frontPopped2 || Moto2.rearPopped2)) || (playerNumber == 2 && (Moto2.frontPopped || Moto2.rearPopped)))
			{
				return;
			}
			hasShown = true;
			myTransform.GetComponent<Renderer>().enabled = true;
			if (isInGame)
			{
				recorder.RecordShowData(Time.time - Recorder.Instance.StartTime, state: true);
			}
		}
		// Hiding needs two airborne frames in a row. The first one only clears prevShown, and the
		// next one turns the renderer off, so a single frame without contact does not hide the
		// mesh.
		if (hasShown && ((!isBackWheel && ((playerNumber == 1 && Moto2.isFrontOnAir) || (playerNumber == 2 && Moto2.isFrontOnAir2))) || (isBackWheel && ((playerNumber == 1 && Moto2.isRearOnAir) || (playerNumber == 2 && Moto2.isRearOnAir2)))))
		{
			if (!prevShown)
			{
				hasShown = false;
				myTransform.GetComponent<Renderer>().enabled = false;
				if (isInGame)
				{
					recorder.RecordShowData(Time.time - Recorder.Instance.StartTime, state: false);
				}
			}
			prevShown = false;
		}
		else
		{
			prevShown = hasShown;
		}
	}
}
