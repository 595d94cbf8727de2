/*
 * Handles selection and copy/paste of objects tagged TrackObject in the editor. Mouse events on
 * this object's collider drag a screen rectangle that adds enclosed track objects to the static
 * selectedObjects list. Ctrl or Cmd shortcuts select all, copy the selection into hidden clones,
 * and paste active clones. Each newly selected object gets isSelected set and its inner cube's
 * alpha set to 0.7.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class EditHelper : MonoBehaviour
{
	public GUIStyle myStyle;
	
	public static List<GameObject> selectedObjects = new List<GameObject>();
	
	private Vector2 downPos;
	private Vector2 dragPos;
	
	private int izq;
	private int aba;
	private int der;
	private int arr;
	
	private Rect selrect;

	/// <summary>
	/// Inactive clones kept between Ctrl+C and Ctrl+V, so one copy can be pasted repeatedly; a new
	/// copy destroys the previous clones.
	/// </summary>
	private List<GameObject> copyObjects;
	public EditHelper() {
		copyObjects = new List<GameObject>();
	}
	
	public virtual void  Update (){
		bool ctrlHeld = Input.GetKey (KeyCode.RightControl) || Input.GetKey (KeyCode.LeftControl) ||
			Input.GetKey (KeyCode.LeftCommand) || Input.GetKey (KeyCode.RightCommand);
		if (Input.GetKeyDown ("a") & ctrlHeld) {
			GameObject[] pList = GameObject.FindGameObjectsWithTag ("TrackObject");
			foreach (GameObject g in pList) {
				if (!selectedObjects.Contains (g)) {
					selectedObjects.Add (g);
				}
				TrackElementControl sScript = (TrackElementControl)g.GetComponent ("TrackElementControl");
				sScript.isSelected = true;
				Color newColor = sScript.innerCube.GetComponent<Renderer>().material.color;
				newColor.a = 0.7f;
				sScript.innerCube.GetComponent<Renderer>().material.color = newColor;
			}
		}	
		if (Input.GetKeyDown ("c") & ctrlHeld) {
			for (int j = 0; j < copyObjects.Count; ++j) {
				Destroy (copyObjects [j]);
			}
			copyObjects.Clear ();
			for (int i = 0; i < selectedObjects.Count; ++i) {
				GameObject temp = Instantiate (selectedObjects [i]);
				temp.SetActive (false);
				// Keeps the name up to and including its last '-', which paste then extends with
				// GUIEditor.numOfObjects; a name without '-' becomes empty.
				temp.name = temp.name.Substring (0, temp.name.LastIndexOf ("-") + 1);
				copyObjects.Add (temp);
			}
		}	
		if (Input.GetKeyDown ("v") & ctrlHeld) {
			selectedObjects.Clear ();
			for (int i = 0; i < copyObjects.Count; ++i) {
				GameObject temp = Instantiate (copyObjects [i]);
				GUIEditor.numOfObjects++;
				temp.name = temp.name.Substring (0, temp.name.LastIndexOf ("-") + 1) + GUIEditor.numOfObjects.ToString ();
				temp.SetActive (true);	
				selectedObjects.Add (temp);
				TrackElementControl sScript = (TrackElementControl)temp.GetComponent ("TrackElementControl");
				sScript.isSelected = true;
				Color newColor = sScript.innerCube.GetComponent<Renderer>().material.color;
				newColor.a = 0.7f;
				sScript.innerCube.GetComponent<Renderer>().material.color = newColor;
			}
		}	
	}


	public virtual void  OnMouseDown (){
		// Box selection works only before the follow camera is ready and after terrain loads;
		// without Shift or gamepad B, a click starts a fresh selection.
		if (GUISettingss.isCameraReady) {
			return;
		}
		if (!GUISettingss.isTerrainLoaded) {
			return;
		}
		if (!Input.GetKey (KeyCode.RightShift) && !Input.GetKey (KeyCode.LeftShift) &&
			!InputManager.GetButton ("B", 1)) {
			selectedObjects.Clear ();
		}
		
		downPos = Input.mousePosition;
		dragPos = Input.mousePosition;
		
		SetRect ();
	}


	public virtual void  OnMouseDrag (){
		if (GUISettingss.isCameraReady) {
			return;
		}
		if (!GUISettingss.isTerrainLoaded) {
			return;
		}
		if (CameraControl.touching) {
			return;
		}
		dragPos = Input.mousePosition;
		
		SetRect ();		
	}


	public virtual void  SetRect (){
		// Normalizes the corners and flips y from screen space to GUI space: down (100,50) and
		// drag (40,200) at height 600 give Rect(40,400,60,150).
		izq = (int)Mathf.Min (downPos.x, dragPos.x);
		aba = (int)Mathf.Min (downPos.y, dragPos.y);
		der = (int)Mathf.Max (downPos.x, dragPos.x);
		arr = (int)Mathf.Max (downPos.y, dragPos.y);
		
		selrect = new Rect (izq, Screen.height - arr, der - izq, arr - aba);		
	}


	public virtual void  OnMouseUp (){
		if (GUISettingss.isCameraReady) {
			return;
		}
		if (!GUISettingss.isTerrainLoaded) {
			return;
		}	
		
		dragPos = Input.mousePosition;
		
		SetRect ();
		
		GameObject[] pList = GameObject.FindGameObjectsWithTag ("TrackObject");
		foreach (GameObject g in pList) {
			Vector3 Pos = Camera.main.WorldToViewportPoint (g.transform.position);
			
			// Viewport coordinates become pixels with y flipped to match selrect; only each
			// object's pivot is tested.
			Pos.x = Pos.x * Screen.width;
			Pos.y = (1 - Pos.y) * Screen.height;
			
			if (selrect.Contains (new Vector2 (Pos.x, Pos.y))) {
				if (!selectedObjects.Contains (g)) {
					selectedObjects.Add (g);
				}
				TrackElementControl sScript = (TrackElementControl)g.GetComponent ("TrackElementControl");
				sScript.isSelected = true;
				Color newColor = sScript.innerCube.GetComponent<Renderer>().material.color;
				newColor.a = 0.7f;
				sScript.innerCube.GetComponent<Renderer>().material.color = newColor;
			}
		}
		// Collapsing the rectangle to the release point hides the box until the next press.
		downPos = Input.mousePosition;
		
		SetRect ();
	}
	
	public virtual void  OnGUI (){
		// The 6-pixel threshold keeps a plain click from flashing a box.
		if ((der - izq > 6) && (arr - aba > 6)) {
			GUI.Box (selrect, "", myStyle);
		}
	}
}
