/*
 * Moves the line-editing cursor ("Pencil") and the two end points while GUISettingss.isLineEdit is
 * set and the line is not ended. With a gamepad, navRef picks what the sticks drive: 0 the start
 * point, 1 the pencil, 2 the end point, and 4 hands focus to GUIEditor. With the mouse, the pencil
 * follows the cursor between the end points' x positions and turns into a pin glove near either
 * end through EvalOnPin. When editing is off, it pushes itself to z -50000 and hides its
 * renderers. newLoc and navRef are static, so other code shares the pencil target and selection.
 */
using UnityEngine;

[System.Serializable]
public class PencilControl : MonoBehaviour
{
    public float lerpFactor;
    public GameObject blueprint;
    Vector3 screenSpace;
    /// <summary>
    /// The target position the pencil eases toward; the mouse path overwrites it each frame, while
    /// the gamepad path accumulates stick input into it.
    /// </summary>
    public static Vector3 newLoc;
    Vector3 leftLoc;
    Vector3 rightLoc;
    Vector3 bluePrintOrigPos;
    Transform openGlove;
    Transform pencil;
    Transform myTransform;
    Camera mainCamera;
    GameObject startPoint;
    GameObject endPoint;
    GameObject startGlove;
    GameObject endGlove;
    float timer;
    float offsetTime;
    /// <summary>
    /// Starts at 1 (pencil) on every Start.
    /// </summary>
    public static int navRef;
    /// <summary>
    /// Latches that make one stick push or d-pad press move the selection a single step; they reset
    /// only when the axis is back at zero and no d-pad press is seen.
    /// </summary>
    bool bodyLeanZero = true, bodyLeanVertZero = true;
    int prevNav;


    public virtual void Start()
    {
        navRef=1;
        prevNav=1;
        mainCamera = Camera.main;
        myTransform = transform;
        // Captured once so the mouse path can project the cursor at the pencil's starting depth.
        screenSpace = mainCamera.WorldToScreenPoint(myTransform.position);
        bluePrintOrigPos = blueprint.transform.position;

        pencil = myTransform.Find("Pencil");
        if (GUISettingss.showInstructions){
            pencil.GetComponent<Renderer>().enabled=false;
        }
        else{ 
            pencil.GetComponent<Renderer>().enabled=true;
        }
        openGlove = myTransform.Find("Pin");
        openGlove.GetComponent<Renderer>().enabled = false;
        startPoint = GameObject.Find("StartPoint");
        endPoint = GameObject.Find("EndPoint");
        startGlove = GameObject.Find("StartPoint/Pin");
        endGlove = GameObject.Find("EndPoint/Pin");


        newLoc = transform.position;
        leftLoc = startPoint.transform.position;
        rightLoc = endPoint.transform.position;
    }



    public virtual void  Update (){
	    
	    if (GUISettingss.isLineEdit && !GUISettingss.lineEnded)
	    {
		    if (GUISettingss.ps3){//use gamepad

			    if (GUINavegation.paused)
				    return;
			    if ((Input.GetAxis ("Body Lean") == 0) && (!InputManager.GetButtonDown ("DPR", 1) && !InputManager.GetButtonDown ("DPL", 1))) {
				    bodyLeanZero = true;
			    }
			    if ((Input.GetAxis ("Body Lean Vert") == 0) && (!InputManager.GetButtonDown ("DPU", 1) && !InputManager.GetButtonDown ("DPD", 1))){ 
				    bodyLeanVertZero = true;
			    }

			    // Selection is clamped to 0..2; from 1, a left push gives 0, and a further left
			    // push after release stays at 0.
			    if (navRef < 4) {
				    if ((bodyLeanZero)) {
					    if ((Input.GetAxis ("Body Lean") < -0.01F) || (InputManager.GetButtonDown ("DPL", 1))) {
						    bodyLeanZero = false;
						    navRef -= 1;
						    if (navRef < 0)
							    navRef = 0;
					    }
				    }
				    if ((bodyLeanZero)) {
					    if ((Input.GetAxis ("Body Lean") > 0.01F) || (InputManager.GetButtonDown ("DPR", 1))) {
						    bodyLeanZero = false;
						    navRef += 1;
						    if (navRef > 2)
							    navRef = 2;
					    }
				    }
				    if (bodyLeanVertZero) {
					    if ((Input.GetAxis ("Body Lean Vert") < -0.01F) || (InputManager.GetButtonDown ("DPD", 1))) {
						    bodyLeanVertZero = false;
						    // Down leaves the three handles for the editor GUI, which receives
						    // focus -4.
						    navRef = 4;
						    GUIEditor.focus = -4;
					    }
				    }
				    // Renderers are refreshed only when the selection changes, so that only the
				    // chosen handle's pencil or glove is visible.
				    if (navRef != prevNav) {
					    pencil.GetComponent<Renderer> ().enabled = false;
					    openGlove.GetComponent<Renderer> ().enabled = false;
					    startGlove.GetComponent<Renderer> ().enabled = false;
					    endGlove.GetComponent<Renderer> ().enabled = false;
					    if (navRef == 0)
						    startGlove.GetComponent<Renderer> ().enabled = true;
					    if (navRef == 1)
						    pencil.GetComponent<Renderer> ().enabled = true;
					    if (navRef == 2)
						    endGlove.GetComponent<Renderer> ().enabled = true;
				    }
			    } else {
				    // From state 4, an up stick push (after release) or holding d-pad up returns
				    // to the pencil, unless help or loading is showing.
				    if ((bodyLeanVertZero) && Input.GetAxis ("Body Lean Vert") > 0.01F) {
					    bodyLeanVertZero = false;
					    if (!GUISettingss.isHelping && !GUISettingss.isLoading){ 
						    navRef=1;
						    pencil.GetComponent<Renderer> ().enabled = true;
					    }
				    }
				    if (InputManager.GetButton ("DPU", 1)&& !GUISettingss.isHelping && !GUISettingss.isLoading) {
					    navRef=1;
					    pencil.GetComponent<Renderer> ().enabled = true;
				    }
			    }

			    if (navRef == 1) {
				    if (!pencil.GetComponent<Renderer> ().enabled && !GUIEditor.showInstructions)
					    pencil.GetComponent<Renderer> ().enabled = true;
				    // Full deflection moves 200 units per second; the second-stick axes and
				    // InputManager's LX/LY both add, the latter only past a 0.3 dead zone.
				    newLoc.x += Input.GetAxis ("Body Lean 2") * 200 * Time.deltaTime;
				    newLoc.y += Input.GetAxis ("Body Lean Vert 2") * 200 * Time.deltaTime;

				    // VR Support
				    if (GUISettingss.vr && InputManager.xri) {
					    // VR controller position scaled by 10000 replaces the accumulated x and y
					    // from the sticks.
					    Vector3 pos = XRIInputManager.GetPos();
					    newLoc.x = pos.x*10000;
					    newLoc.y = pos.y*10000;
				    }
				    // VR Support end
				    else {
					    if ((InputManager.GetAxis ("LX", 1) > 0.3f || InputManager.GetAxis ("LX", 1) < -0.3f)) {
						    newLoc.x += InputManager.GetAxis ("LX", 1) * 200 * Time.deltaTime;
					    }

					    if ((InputManager.GetAxis ("LY", 1) > 0.3f || InputManager.GetAxis ("LY", 1) < -0.3f)) {
						    newLoc.y += InputManager.GetAxis ("LY", 1) * 200 * Time.deltaTime;
					    }
				    }

				    // Bounds the pencil to ±2150 horizontally and ±maxCubeHeight vertically.
				    newLoc.x = Mathf.Clamp (newLoc.x, -2150.0F, 2150.0F);
				    newLoc.y = Mathf.Clamp (newLoc.y, -GUISettingss.maxCubeHeight, GUISettingss.maxCubeHeight);
				    if (Input.GetButton ("Brake"))
					    openGlove.GetComponent<Renderer> ().enabled = false;
				    if (InputManager.GetButton ("A", 1))
					    openGlove.GetComponent<Renderer> ().enabled = false;
				    // Eases rather than jumps: with lerpFactor 10 at 60 fps, each frame covers
				    // about a sixth of the remaining distance.
				    myTransform.position = Vector3.Lerp (myTransform.position, newLoc, lerpFactor * Time.deltaTime);
				    // A blueprint pushed behind z 0 is restored to where it started.
				    if (blueprint.transform.position.z < 0)
					    blueprint.transform.position = bluePrintOrigPos;
			    }

			    if (navRef == 0) {
				    // End points move only vertically, within the same ±maxCubeHeight bound as the
				    // pencil.
				    leftLoc.y += Input.GetAxis ("Body Lean Vert 2") * 200 * Time.deltaTime;
				    if ((InputManager.GetAxis ("LY", 1) > 0.3f || InputManager.GetAxis ("LY", 1) < -0.3f))
					    leftLoc.y += InputManager.GetAxis ("LY", 1) * 200 * Time.deltaTime;
				    leftLoc.y = Mathf.Clamp (leftLoc.y, -GUISettingss.maxCubeHeight, GUISettingss.maxCubeHeight);
				    startPoint.transform.position = Vector3.Lerp (startPoint.transform.position, leftLoc, lerpFactor * Time.deltaTime);
			    }
			    if (navRef == 2) {
				    rightLoc.y += Input.GetAxis ("Body Lean Vert 2") * 200 * Time.deltaTime;
				    if ((InputManager.GetAxis ("LY", 1) > 0.3f || InputManager.GetAxis ("LY", 1) < -0.3f))
					    rightLoc.y += InputManager.GetAxis ("LY", 1) * 200 * Time.deltaTime;
				    rightLoc.y = Mathf.Clamp (rightLoc.y, -GUISettingss.maxCubeHeight, GUISettingss.maxCubeHeight);
				    endPoint.transform.position = Vector3.Lerp (endPoint.transform.position, rightLoc, lerpFactor * Time.deltaTime);
			    }
			    prevNav=navRef;
		    }
		    else { 
			    // Mouse path: projects the cursor at the stored depth and clamps x between the two
			    // end points.
			    newLoc = mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x  , Input.mousePosition.y  , screenSpace.z));
			    newLoc.x = Mathf.Clamp(newLoc.x, startPoint.transform.position.x, endPoint.transform.position.x);
			    myTransform.position = Vector3.Lerp(myTransform.position, newLoc, lerpFactor * Time.deltaTime);
			    if (blueprint.transform.position.z < 0)
				    blueprint.transform.position = bluePrintOrigPos;
			
			    // Within 100 units of the start point the glove sits at local x 2/3, and near the
			    // end point at -2/3.
			    if (myTransform.position.x < (startPoint.transform.position.x + 100))
				    EvalOnPin (2.0F / 3.0F, new Vector3 (90.0F, 180.0F, 0.0F));
			    else if (myTransform.position.x > (endPoint.transform.position.x - 100))
				    EvalOnPin (2.0F / -3.0F, new Vector3 (90.0F, 220.0F, 0.0F));
			    else {

			    // Hides the cursor while loading, saving, help or a newer-version prompt is up, or
			    // when the mouse is within 90 px of the bottom or 30 px of the top.
			    if (GUISettingss.isLoading || GUISettingss.isSaving||GUISettingss.isHelping||GUISettingss.isTrackOfNewVersion||Input.mousePosition.y < 90|| Input.mousePosition.y > Screen.height - 30) {
				    pencil.GetComponent<Renderer> ().enabled = false;
				    openGlove.GetComponent<Renderer> ().enabled = false;
			    } else {
				    pencil.GetComponent<Renderer> ().enabled = true;
				    openGlove.GetComponent<Renderer> ().enabled = false;
			    }
			    }
		    }	
	    }
	    else {
		    // Sending the cursor far back along z keeps it out of view without disabling this
		    // component.
		    Vector3 hiddenPos = myTransform.position;
		    hiddenPos.z = -50000;
		    myTransform.position = hiddenPos;
		    pencil.GetComponent<Renderer>().enabled = false;
		    openGlove.GetComponent<Renderer>().enabled = false;
	    }
    }
	
	/// <summary>
	/// Applies the same hide rule as the mouse path; otherwise it swaps the pencil for the glove
	/// and places the glove at local x moveLocal.
	/// </summary>
	public virtual void  EvalOnPin ( float moveLocal ,   Vector3 rotate  ){
		if (GUISettingss.isLoading || GUISettingss.isSaving||GUISettingss.isHelping||GUISettingss.isTrackOfNewVersion||Input.mousePosition.y < 90|| Input.mousePosition.y > Screen.height - 30)
		{
			pencil.GetComponent<Renderer>().enabled = false;
			openGlove.GetComponent<Renderer>().enabled = false;
			return;
		}
		pencil.GetComponent<Renderer>().enabled = false;
		openGlove.GetComponent<Renderer>().enabled = true;
		Vector3 tempPos = openGlove.localPosition;
		tempPos.x = moveLocal;
		openGlove.localPosition = tempPos;
	}
}
