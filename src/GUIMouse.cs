/*
 * Moves a pointer kept in the public static pos, show and click fields. In gamepad (ps3) mode it
 * is driven by the left stick or, in VR, by the XRI position; otherwise it follows the mouse. pos
 * is bottom-up, in screen pixels or, in VR, within ±2250 by ±1300, where a 3D object shows it. The
 * code here only ever clears show.
 */
using UnityEngine;

[System.Serializable]
public class GUIMouse : MonoBehaviour
{
	public Texture2D cursor;
	public GameObject cursor3D;
	public static Vector2 pos;
	public static bool show = false;
	public static bool click = false;
	float x = 0;
	float y = 0;
	bool prevclick = false;

	public virtual void Start(){

		if (GUISettingss.vr) {
			x = 0;
			y = 1300;
		}
		else {
			x = Screen.width*0.5f;
			y = Screen.height*0.5f;
			cursor3D.SetActive(false);
		}

		pos.x = x;
		pos.y = y;

		show = false;
		click = false;
		prevclick = false;

	}

	public virtual void Update(){
		if (GUISettingss.ps3) {
			// Pointer input runs only while it is shown and play hasn't started; the VR 3D cursor
			// below follows show either way.
			if (show && GUISettingss.isPlayStarted==false) {
				if (GUISettingss.vr) {
				
					if (InputManager.xri) {
					
						Vector3 temp = XRIInputManager.GetPos();
						// Scaled by 10000 before the clamp: an XRI x of 0.1 gives 1000.
						x = temp.x*10000;
						y = temp.y*10000;

						x = Mathf.Clamp(x, -2250, 2250);
						y = Mathf.Clamp(y, -1300, 1300);

					}
					else {
						// Within ±0.3 the axis is ignored and x keeps its value; beyond that the
						// pointer moves up to 200 units a second.
						if (InputManager.GetAxis("LX",1) > 0.3f || InputManager.GetAxis("LX",1)<-0.3f) {
							x = pos.x + InputManager.GetAxis("LX",1)*200*Time.deltaTime;
						}

						if (InputManager.GetAxis("LY",1) > 0.3f || InputManager.GetAxis("LY",1)<-0.3f) {
							y = pos.y + InputManager.GetAxis("LY",1)*200*Time.deltaTime;
						}

						x = Mathf.Clamp(x, -2250, 2250);
						y = Mathf.Clamp(y, -1300, 1300);

					}
				
				}
				else {
					if (InputManager.GetAxis("LX",1) > 0.3f || InputManager.GetAxis("LX",1)<-0.3f) {
						x = pos.x + InputManager.GetAxis("LX",1)*100*Time.deltaTime;
					}

					if (InputManager.GetAxis("LY",1) > 0.3f || InputManager.GetAxis("LY",1)<-0.3f) {
						y = pos.y + InputManager.GetAxis("LY",1)*100*Time.deltaTime;
					}

					// Keeps the whole texture on screen: OnGUI draws it from Screen.height-pos.y,
					// so starting y at cursor.height keeps that top edge at most
					// Screen.height-cursor.height.
					x = Mathf.Clamp(x, 0, Screen.width-cursor.width);
					y = Mathf.Clamp(y, cursor.height, Screen.height);

				}

				pos = new Vector2(x,y); 

				if (InputManager.GetButton("A",1)) { 
					click = true;
				}
				else {
					click = false;
				}

				// Acts on release of A rather than press, so a click in the bottom 84 pixels (pos.y is
				// bottom-up), the editor's toolbar, hides the pointer after the button is handled.
				if (prevclick && click==false && !GUISettingss.vr) {
					if (pos.y < 84) {
						show = false;
					}
				}

				if (Input.GetKeyDown("down") || InputManager.GetButton("DPD",1)) {
					show = false;
				}

				// Stored after the release check so the next frame can spot the release.
				prevclick = click;

			}

			if (GUISettingss.vr) {
				if (show ) {
					cursor3D.SetActive(true);
					cursor3D.transform.position = pos;
				}
				else {
					cursor3D.SetActive(false);
				}
			}

		}
		else {
			if (show) {

				float x = Input.mousePosition.x;
				float y = Input.mousePosition.y;

				x = Mathf.Clamp(x, 0, Screen.width-cursor.width);
				y = Mathf.Clamp(y, cursor.height, Screen.height);

				pos = new Vector2(x,y); 

				if (Input.GetMouseButton(0)) { 
					click = true;
				}
				else {
					click = false;
				}

				if (Input.GetMouseButtonUp(0)) {
					if (pos.y < 84) {
						show = false;
					}
				}

				if (Input.GetAxis("Body Lean Vert")<-0.01f) {
					show = false;
				}

			}
		}
	}

	public virtual void OnGUI(){
		if (!GUISettingss.vr) {
			if (show) {
				GUI.DrawTexture(new Rect(pos.x, Screen.height-pos.y, cursor.width, cursor.height), cursor);
			}
		}
	}
}
