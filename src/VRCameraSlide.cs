/*
 * Moves this object in LateUpdate, after objects have moved in Update. In Game it eases x and y
 * toward a target taken from the "Moto(Clone)" colliders or the rider's hips, depending on the
 * replay and crash flags in GUISettingss. In Editor it moves by right-stick input inside a clamped
 * area. It raises GUISettingss.isCameraReady when near the target in Game, or while the moto
 * exists in Editor, and isCameraReady2 once ready in VR.
 */
using UnityEngine;

[System.Serializable]
public class VRCameraSlide : MonoBehaviour {

	/// <summary>
	/// Found lazily with GameObject.Find and cached between frames.
	/// </summary>
	private GameObject moto;
	private GameObject motoColl;
	private Vector3 motopos;
	public Camera centerCamera;

	private Transform myTransform;
	private Vector3 tempCamPos;
    private Vector3 targetPos;
	private Vector3 direction;
	private float smoothvel;

	public virtual void Start () 
	{
		if (!GUISettingss.vr) 
		{
			gameObject.SetActive(false);
		}
		myTransform = transform;
		if (Application.loadedLevelName == "Editor") 
		{
			// In Editor, input offsets start from the object's placed position.
			targetPos = myTransform.position;
		}
	}

	public virtual void LateUpdate () 
	{
		if(Application.loadedLevelName == "Game")
		{
			// Nothing moves in Game until play has started.
			if(!GUISettingss.isPlayStarted) return;
			
			if(GUISettingss.isOnReplay)
			{
				if(motoColl == null) motoColl = GameObject.Find("Moto(Clone)/Colliders");
				motopos = motoColl.transform.position;
			}
			else
			{
				if(GUISettingss.isPilotCrashed)
				{
					// On a crash the camera follows the hips. Clearing motoColl makes later
					// non-replay frames keep following the hips, while a replay looks the
					// colliders up again.
					motopos = moto.transform.position;
					motoColl = null;
				}
				else
				{
					if(moto == null) 
					{
						moto = GameObject.Find("Moto(Clone)/Rider/Hips");
						// The frame is skipped until the rider exists.
						if(moto == null) return;
						motoColl = GameObject.Find("Moto(Clone)/Colliders");
						motopos = motoColl.transform.position;
					}
					else if(motoColl != null)
					{
						motopos = motoColl.transform.position;
					}
					else
					{
						motopos = moto.transform.position;
					}
				}
				
			}
			// A position with y at or below -9000 leaves the previous target in place.
			if(motopos.y > -9000.0f) targetPos = motopos;
			
			Vector3 temp = myTransform.position;
			// Example: deltaTime 1/60 gives t = 0.00125, so a 1000-unit gap closes by 1.25 units
			// this frame.
			temp.x = Mathf.Lerp(myTransform.position.x, targetPos.x, Time.deltaTime * 0.075f);
			temp.y = Mathf.Lerp(myTransform.position.y, targetPos.y, Time.deltaTime * 0.075f);
			myTransform.position = temp;
		}

		if (Application.loadedLevelName == "Editor") 
		{
			direction = Vector3.zero;
			
			// Deflection above 0.5 moves the target by up to 2 units per frame, which depends on
			// frame rate.
			if (Mathf.Abs (InputManager.GetAxis ("RX", 1)) > 0.5f) 
			{
				direction.x = InputManager.GetAxis ("RX", 1) * 2.0f;
			}
			if (Mathf.Abs (InputManager.GetAxis ("RY", 1)) > 0.5f) 
			{
				direction.z = InputManager.GetAxis ("RY", 1) * 2.0f;
			}
			targetPos += direction;
			// The x limits depend on z. At z = -2500 x is pinned to 0, and at z = -1250 x may
			// range from -1250 to 1250.
			targetPos.z = Mathf.Clamp(targetPos.z, -2500.0f, -1250.0f);
			targetPos.x = Mathf.Clamp(targetPos.x, -2500.0f-targetPos.z, 2500.0f+targetPos.z);
			myTransform.position = targetPos;
			if(moto == null) moto = GameObject.Find("Moto(Clone)");
		}
		
		// In Game, readiness is set once the camera is within 500 units of motopos on both x and
		// y; it is not reset here.
		if(Application.loadedLevelName == "Game" && Mathf.Abs(myTransform.position.x - motopos.x) <= 500.0f && Mathf.Abs(myTransform.position.y - motopos.y) <= 500.0f)
		{
			GUISettingss.isCameraReady = true;
		}
		
		if(GUISettingss.isCameraReady && GUISettingss.vr) GUISettingss.isCameraReady2 = true;
		
		if(Application.loadedLevelName == "Editor") 
		{
			// In Editor, readiness follows whether the moto has been found, so it can turn false
			// again.
			GUISettingss.isCameraReady = (moto != null);
		}
		
	}

}
