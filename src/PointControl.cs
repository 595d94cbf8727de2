/*
 * Lets the user drag an end point vertically with the mouse; gamepad mode (ps3) and an ended line
 * disable the drag. Pressing clears GUISettingss.isLineEdit, and PencilControl reacts by hiding
 * the pencil and moving it off screen. Releasing sets the flag again so the pencil returns.
 */
using UnityEngine;

[System.Serializable]
public class PointControl : MonoBehaviour
{
	Vector3 screenSpace;
	Vector3 pointVect;
	Transform closedGlove;
	bool isGrabbing;
	Vector3 origSize;
	BoxCollider myCollider;
	Transform myTransform;
	Camera mainCamera;

	public virtual void Start (){
		mainCamera = Camera.main;
		myTransform = transform;
		closedGlove = myTransform.Find("Pin");
		myCollider = (BoxCollider)GetComponent(typeof(BoxCollider));
		origSize =myCollider.size;
	}



	public virtual void Update (){
		if (GUISettingss.lineEnded){
			closedGlove.GetComponent<Renderer>().enabled=false;
		}
		// Keeps the inspector collider size when there is no skybox, and otherwise uses a unit
		// cube.
		myCollider.size = RenderSettings.skybox == null ? origSize : Vector3.one;
	}

	public virtual void OnMouseOver() {
		if (!isGrabbing && !GUISettingss.lineEnded && !GUISettingss.ps3) {
			closedGlove.GetComponent<Renderer> ().enabled = false;
		}
	}

	public virtual void  OnMouseDown (){
		if (!GUISettingss.lineEnded && !GUISettingss.ps3) {
			// Captured at press; the drag reuses its x and depth, so only the mouse's y moves the
			// point.
			screenSpace = mainCamera.WorldToScreenPoint (myTransform.position);
			GUISettingss.isLineEdit = false;
			pointVect = mainCamera.ScreenToWorldPoint (new Vector3 (screenSpace.x, Input.mousePosition.y, screenSpace.z));
			myTransform.position = new Vector3 (myTransform.position.x, pointVect.y, myTransform.position.z);
			closedGlove.GetComponent<Renderer> ().enabled = true;
			isGrabbing = true;
		}
		}


		public virtual void OnMouseDrag (){
		if (!GUISettingss.lineEnded && !GUISettingss.ps3) {
			pointVect = mainCamera.ScreenToWorldPoint (new Vector3 (screenSpace.x, Input.mousePosition.y, screenSpace.z));
			// Keeps y within ±maxCubeHeight; with a limit of 500, a mouse y of 620 gives 500 and
			// -700 gives -500.
			if (((pointVect.y <= GUISettingss.maxCubeHeight && pointVect.y >= 0) || (pointVect.y >= -GUISettingss.maxCubeHeight && pointVect.y < 0))) {
				myTransform.position = new Vector3 (myTransform.position.x, pointVect.y, myTransform.position.z);
			} else if (pointVect.y > GUISettingss.maxCubeHeight && pointVect.y >= 0) {
				myTransform.position = new Vector3 (myTransform.position.x, GUISettingss.maxCubeHeight, myTransform.position.z);
			} else if (pointVect.y < -GUISettingss.maxCubeHeight && pointVect.y < 0) {
				myTransform.position = new Vector3 (myTransform.position.x, -GUISettingss.maxCubeHeight, myTransform.position.z);
			}
		}
		}

		public virtual void  OnMouseUp (){
		if (!GUISettingss.lineEnded && !GUISettingss.ps3) {
			isGrabbing = false;
			// Hands control back to the pencil and drops the closed glove shown during the grab.
			GUISettingss.isLineEdit = true;
			closedGlove.GetComponent<Renderer> ().enabled = false;
		}
		}
}
