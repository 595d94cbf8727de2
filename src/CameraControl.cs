/*
 * Drives the scene camera in two phases, switched by GUISettingss.isPlayStarted. Before play,
 * LateUpdate turns keyboard, gamepad and two-finger touch input into a pan and zoom vector. It
 * keeps the camera in an x/y window that widens linearly with z. After play starts it finds the
 * spawned rider and flies toward a point 300 units behind it until isCameraReady is set. From then
 * on a hidden scratch transform is placed, swung and aimed each frame, and the real camera eases
 * toward it.
 */
using UnityEngine;
using System;

[Serializable]
public class CameraControl : MonoBehaviour {

	Vector3 direction;
	bool isStarting;
	GameObject motoColl;
	Vector3 motopos;
	GameObject moto;

	float extrax;
	float extray;
	float extraz;

	Vector3 myStartingPos;
	Vector3 myOriginalPos;
	Vector3 initialDirection;

	// camera limits
	float mX; 
	float mY; 
	float bX; 
	float bY;

	float limX; 
	float limY; 

	float smoothvel;

	GameObject tempGobject;
	Transform myTransform;

	Vector3 targetPos;
	Vector3 tempCamPos;
	Quaternion tempCamRot;
	/// <summary>
	/// Upper bound for the follow camera's z: tempCamPos.z is clamped to at most this, and the Zoom
	/// button moves it.
	/// </summary>
	float myZLim = -200f;
	float rotLimit;

	/// <summary>
	/// Blend from side view (0) to behind view (1), clamped to 0..1; sideCam is set to its
	/// complement each follow frame.
	/// </summary>
	float behindCam;
	float sideCam = 1;
	float fastCam;
	float prevdistance;
	/// <summary>
	/// Scratch transform created in Start; the follow pose is built on it, and the real camera only
	/// eases toward it.
	/// </summary>
	Transform myTransformTarget;
	public static bool selectingObjects;
	bool isMobile;

	/// <summary>
	/// True while two or more touches are down on mobile; EditHelper.OnMouseDrag checks it so a pan
	/// or pinch doesn't resize a selection box.
	/// </summary>
	public static bool touching;

	public virtual void  Start (){
		touching = false;
		if (Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.IPhonePlayer) {
			isMobile = true;
		}
		myTransformTarget = new GameObject().transform;
		AudioListener.volume = 1.0f;
		myTransform = transform;
		myStartingPos = myTransform.position;
		tempGobject = new GameObject();
		// limX = z*mX + bX is linear in z; e.g. maxCamPosZ -1000, minCamPosZ -100 and limCamPosX
		// 900 give mX 1 and bX 1000, so z -550 allows |x| up to 450 and z -1000 allows none.
		mX = GUISettingss.limCamPosX/(GUISettingss.minCamPosZ - GUISettingss.maxCamPosZ);
		mY = GUISettingss.limCamPosY/(GUISettingss.minCamPosZ - GUISettingss.maxCamPosZ);
		bX = mX*Mathf.Abs (GUISettingss.maxCamPosZ);
		bY = mY*Mathf.Abs (GUISettingss.maxCamPosZ);
		smoothvel = 0f;
		behindCam = 0f;
		sideCam = 1f;
		fastCam = 0f;
	}


	public virtual void  LateUpdate (){
		if(!GUISettingss.isPlayStarted){
			if (!RenderSettings.skybox){
				return;
			}
			
			limX = myTransform.position.z*mX + bX;
			limY = myTransform.position.z*mY + bY;
			
			// Ctrl or Cmd blocks the a/z zoom keys, so Ctrl+A, which EditHelper uses to select
			// all, doesn't also zoom.
			bool modifierHeld = Input.GetKey (KeyCode.RightControl) || Input.GetKey (KeyCode.LeftControl) ||
				Input.GetKey (KeyCode.LeftCommand) || Input.GetKey (KeyCode.RightCommand);
			// Rebuilt from zero each frame; keys below assign rather than add, so they override
			// gamepad and touch input on their axis.
			direction = Vector3.zero;
			if (GUISettingss.ps3 && GUIMouse.show) {
				if (InputManager.GetButton ("SLT", 1)) {
					direction.z = -0.5f;
				}
				if (InputManager.GetButton ("SRT", 1)) {
					direction.z = 0.5f;
				}
				// Holding R3 makes the stick's vertical axis zoom, overwriting SLT/SRT, instead of
				// panning vertically.
				if (InputManager.GetButton ("R3", 1)) {
					direction.z = -InputManager.GetAxis ("RY", 1) * 0.5f;
				} else {
					direction.x = InputManager.GetAxis ("RX", 1) * 0.5f;
					direction.y = InputManager.GetAxis ("RY", 1) * 0.5f;
				}
			}
			if (isMobile) {
				if (Input.touchCount < 2) {
					prevdistance = 0f;
					touching = false;
				} 
				else {
					touching = true;
				}
				if (Input.touchCount == 2 && !selectingObjects) {
					if (Input.GetTouch (0).phase == TouchPhase.Moved) {
						if (Input.GetTouch (1).phase == TouchPhase.Moved) {
							Vector2 delta = Input.GetTouch (0).deltaPosition + Input.GetTouch (1).deltaPosition;
							// Pan speed grows with distance back from minCamPosZ: minCamPosZ -100
							// and z -5100 give 5200/25000 + 0.01 = 0.218; subtracting the finger
							// deltas makes the scene follow the fingers.
							float lerpFactor = (-myTransform.position.z - GUISettingss.minCamPosZ) / 25000f + 0.01f;
							direction.x -= delta.x * lerpFactor * 0.5f;
							direction.y -= delta.y * lerpFactor * 0.5f;
						}
					}
				}
				if (Input.touchCount == 2 && !selectingObjects) {
					if (Input.GetTouch (0).phase == TouchPhase.Moved || Input.GetTouch (1).phase == TouchPhase.Moved) {
						Vector2 a = Input.GetTouch (0).position;
						Vector2 b = Input.GetTouch (1).position;
						float distance = (a - b).magnitude;
						// prevdistance 0 marks the first frame of a pinch, so z doesn't jump by
						// the whole finger spread; spreading the fingers increases z.
						if (prevdistance != 0f) {
							float zoomScale = distance - prevdistance;
							direction.z += zoomScale * 0.1f;
						}
						prevdistance = distance;
					}
				}
			}
			if (Input.GetKey ("left")) {
				direction.x = -0.5f;
			}
			if (Input.GetKey ("right")) {
				direction.x = 0.5f;
			}
			if (Input.GetKey ("up")) {
				direction.y = 0.5f;
			}
			if (Input.GetKey ("down")) {
				direction.y = -0.5f;
			}
			if (Input.GetKey ("a") && !modifierHeld) {
				direction.z = 0.5f;
			}
			if (Input.GetKey ("z") && !modifierHeld) {
				direction.z = -0.5f;
			}
			
			// x and y outside the window are eased back rather than cut, so the camera can briefly
			// overshoot; z is hard-clamped.
			myTransform.position = myTransform.position + direction * Time.deltaTime * GUISettingss.cameraSpeed;
		
			if (myTransform.position.x < -limX){
				Vector3 tempV1 = myTransform.position;
				tempV1.x = Mathf.Lerp (myTransform.position.x, -limX, 2*Time.deltaTime);
				myTransform.position = tempV1;
			}
			if (myTransform.position.x > limX){
				Vector3 tempV1 = myTransform.position;
				tempV1.x = Mathf.Lerp (myTransform.position.x, limX, 2*Time.deltaTime);
				myTransform.position = tempV1;
			}
			if (myTransform.position.y < -limY){
				Vector3 tempV2 = myTransform.position;
				tempV2.y = Mathf.Lerp (myTransform.position.y, -limY, 2*Time.deltaTime);
				myTransform.position = tempV2;
			}
			if (myTransform.position.y > limY){
				Vector3 tempV3 = myTransform.position;
				tempV3.y = Mathf.Lerp (myTransform.position.y, limY, 2*Time.deltaTime);
				myTransform.position = tempV3;
			}
			if (myTransform.position.z < GUISettingss.maxCamPosZ){
				Vector3 tempV4 = myTransform.position;
				tempV4.z = GUISettingss.maxCamPosZ;
				myTransform.position = tempV4;
			}
			if (myTransform.position.z > GUISettingss.minCamPosZ){
				Vector3 tempV5 = myTransform.position;
				tempV5.z = GUISettingss.minCamPosZ;
				myTransform.position = tempV5;
			}
			
			myTransform.rotation = Quaternion.identity;
			return;
		}
		
		// After test start
		if (GUISettingss.isPilotCrashed) {
			motopos = moto.transform.position;
			motoColl = null;
		} else if (moto == null) {
			// Looked up every frame until Moto(Clone) exists; returning keeps the camera still
			// until then.
			moto = GameObject.Find ("Moto(Clone)/Rider/Hips");
			myOriginalPos = myTransform.position;
			if (moto == null) {
				return;
			}
			motoColl = GameObject.Find ("Moto(Clone)/Colliders");
			motopos = motoColl.transform.position;
			initialDirection = (motopos + new Vector3 (0f, 0f, -300f)) - myOriginalPos;
		} else if (motoColl != null) {
			motopos = motoColl.transform.position;
		} else {
			motopos = moto.transform.position;
		}
		
		if (GUISettingss.isCameraReady) {
			// behindCam moves 0.2 per second, so a full side-to-behind sweep takes five seconds;
			// fastCam speeds the swing below while the axis is pushed.
			fastCam = 0f;
			if (Input.GetAxis ("Camera") > 0.5f) {
				behindCam -= 0.2f*Time.deltaTime;
				fastCam = 1f;
			}
			if (Input.GetAxis ("Camera") < -0.5f) {
				behindCam += 0.2f*Time.deltaTime;
				fastCam = 1f;
			}
			
			behindCam = Mathf.Clamp01 (behindCam);
			sideCam = 1f - behindCam;
			
			// myZLim moves at 25 to 50 units per second, out to -(750+250*sideCam) while held and
			// back to -(150+50*sideCam), e.g. -1000 and -200 in side view.
			if (Input.GetButton ("Zoom")) {			
				myZLim -= Time.deltaTime*(25f + 25f*sideCam);
				if (myZLim < - (750 + 250*sideCam)) {
					myZLim = -(750 + 250*sideCam);
				}
			}
			else {
				myZLim += Time.deltaTime*(25f + 25f*sideCam);
				if (myZLim > - (150 + 50*sideCam)) {
					myZLim = -(150 + 50*sideCam);
				}
			}
			
			// y leads by vertical velocity and rises up to 10 when behind; z backs off by speed
			// plus 50 to 100, so a stopped rider in side view aims at -100, which the clamp pushes
			// to -200.
			tempCamPos.x = Mathf.Lerp (tempCamPos.x, motopos.x, (0.4f + 0.4f*behindCam)*Time.deltaTime);
			extray = motopos.y + moto.transform.GetComponent<Rigidbody>().linearVelocity.y + 10f*behindCam;
			tempCamPos.y = Mathf.Lerp (tempCamPos.y, extray, 0.3f*Time.deltaTime);
			extraz = - (moto.transform.GetComponent<Rigidbody>().linearVelocity.magnitude*1f) - (50 + 50*sideCam);
			tempCamPos.z = Mathf.Lerp (tempCamPos.z, extraz, 0.3f*Time.deltaTime);
			
			tempCamPos.y = Mathf.Clamp (tempCamPos.y, -1200f, 1900f);
			tempCamPos.z = Mathf.Clamp (tempCamPos.z, -1000f, myZLim);
			targetPos = motopos;

			// Lagged horizontal velocity, clamped to ±100, shifts the look-at point ahead of the
			// rider along x.
			smoothvel = Mathf.Lerp(smoothvel, moto.transform.GetComponent<Rigidbody>().linearVelocity.x, (0.3f + 0.3f*behindCam)*Time.deltaTime);
			smoothvel = Mathf.Clamp (smoothvel, -100f, 100f);
			
			targetPos.x += smoothvel;
			
			myTransformTarget.position = tempCamPos;
			myTransformTarget.rotation = tempCamRot;
			
			// Swing eases toward 30 degrees times behindCam; its sign is negative only when x
			// velocity is below -10.
			rotLimit = Mathf.Lerp (rotLimit, 30f*behindCam*Mathf.Sign(moto.transform.GetComponent<Rigidbody>().linearVelocity.x + 10f), (0.1f + fastCam*2f)*Time.deltaTime);
			
			myTransformTarget.RotateAround(targetPos, Vector3.up, rotLimit);
			myTransformTarget.LookAt(targetPos);
			
			myTransform.position = Vector3.Lerp(myTransform.position, myTransformTarget.position, Time.deltaTime * 1f);
			myTransform.rotation = Quaternion.Lerp(myTransform.rotation, myTransformTarget.rotation, Time.deltaTime * 1f);
		}
		else {
			// Approach at half cameraSpeed, never at smaller x than the rider and with z never
			// above -300; ready needs x within 50 and z at -300.
			initialDirection = (moto.transform.position + new Vector3 (0f, 0f, -300f)) - myTransform.position;
			myTransform.position += initialDirection.normalized * Time.deltaTime*GUISettingss.cameraSpeed*0.5f;
			if (myTransform.position.x < moto.transform.position.x){
				Vector3 tempV6 = myTransform.position;
				tempV6.x = moto.transform.position.x;
				myTransform.position = tempV6;
			}
			if (myTransform.position.z > -300){
				Vector3 tempV7 = myTransform.position;
				tempV7.z = -300f;
				myTransform.position = tempV7;
			}
			if (Mathf.Abs (myTransform.position.x - moto.transform.position.x) <= 50 && myTransform.position.z >= -300) {
				GUISettingss.isCameraReady = true;
			}
			
			// The final approach pose seeds the follow phase's lagged position and base rotation,
			// with no initial swing.
			tempCamPos = myTransform.position;
			tempCamRot = myTransform.rotation;
			rotLimit = 0f;
		}
	}
}
