/*
 * Drives a game camera that follows one or two motorbikes. It locates the bikes by scene path and,
 * each frame, eases a smoothed position toward a target pose built from the bikes' positions and
 * velocities. Two instances can exist, told apart by secondCam, and each finds the other in Start.
 * LateUpdate either just tracks positions during replays, or runs an intro approach until its
 * ready flag in GUISettingss is set and then one of three follow modes: shared two-bike framing,
 * one bike per camera, or single-player orbit. Update keeps z at or above a shared floor and
 * pauses or resumes the camera's AudioSource with the Recorder's state.
 */
using System;
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;
using Steamworks;

/// <summary>
/// Execution order 100 runs this script's Update and LateUpdate after scripts with the default
/// order 0, so the bikes have already moved when the camera reads them.
/// </summary>
[DefaultExecutionOrder(100)]
[System.Serializable]
public class GameCamera : MonoBehaviour {
    public float rotSmooth;
    /// <summary>
    /// How far back along negative z the second camera drifts while it waits for player two to
    /// start.
    /// </summary>
    public float transitionDistance;
    public RenderTexture rendTexture;
    /// <summary>
    /// Copied into listener in Start; in two-player modes its position is eased toward
    /// targetListenPos.
    /// </summary>
    public GameObject audioListen;
    /// <summary>
    /// moto is the rider's hips object and motoColl the bike's Colliders object; motopos is read
    /// from the colliders while they are known and from the hips otherwise.
    /// </summary>
    GameObject moto, motoColl;
    Vector3 motopos;
    GameObject moto2, moto2Coll;
    Vector3 moto2pos;
    float extrax;
    /// <summary>
    /// Target height and depth for the current frame, before tempCamPos eases toward them.
    /// </summary>
    float extray;
    float extraz;
    /// <summary>
    /// Camera position recorded on the frame the first bike lookup is made.
    /// </summary>
    Vector3 myOriginalPos;
    /// <summary>
    /// Offset from the camera to a point 300 units behind a bike in z; its normalized form drives
    /// the intro approach.
    /// </summary>
    Vector3 initialDirection;
    Transform myTransform;
    /// <summary>
    /// Eased x velocity, clamped to ±100, added to the look target's x so the view leads the
    /// direction of travel.
    /// </summary>
    float smoothvel;
    Vector3 targetPos;
    /// <summary>
    /// Smoothed camera position carried between frames; seeded from the real transform at the end
    /// of each intro frame so following starts where the approach ended.
    /// </summary>
    Vector3 tempCamPos;
    Vector3 tempMidPoint;
    Vector3 tempMidVel;
    /// <summary>
    /// Rotation captured during the intro and reapplied before each LookAt and Rotate, so the
    /// per-frame rotations start from the same base instead of accumulating.
    /// </summary>
    Quaternion tempCamRot;
    /// <summary>
    /// Nearest allowed z (the upper clamp) for the first camera; myZLim2 is the same for the
    /// second. Zoom input moves both, and with no input they return toward their near limit.
    /// </summary>
    float myZLim;
    float myZLim2;
    /// <summary>
    /// Yaw in degrees by which the single-player target pose orbits the bike; it eases over time
    /// and is reset to 0 during the intro.
    /// </summary>
    float rotLimit;
    /// <summary>
    /// Single-player blend from 0 (side view) to 1 (behind view); sideCam is always kept as 1 -
    /// behindCam.
    /// </summary>
    float behindCam;
    float sideCam;
    /// <summary>
    /// Set to 1 on frames where camera-turn input is held, which speeds the easing of rotLimit.
    /// </summary>
    float fastCam;
    float motosDist;
    float motosDistx;
    float motosDisty;
    /// <summary>
    /// Marks this instance as player two's camera; most branches pick the bike, zoom limit and
    /// ready flag from it.
    /// </summary>
    public bool secondCam;
    /// <summary>
    /// Set in Start to another GameCamera in the scene; if more than two exist, the last one found
    /// is kept.
    /// </summary>
    GameObject theOtherCam;
    GameObject tempTarget;
    GameObject listener;
    /// <summary>
    /// Camera x and y from the previous frame, used to move the listener target by the camera's own
    /// motion when the bikes are far apart.
    /// </summary>
    float prevx, prevy;
    Vector3 targetListenPos;
    Vector3 vel1, vel2;
    Vector3 targetVel;
    AudioSource myAudio;
    float onlineTime;
    Transform myTransformTarget;
    /// <summary>
    /// Becomes true once the first camera is first ready. After that the intro keeps the camera's
    /// own z, and the ready check ignores z.
    /// </summary>
    bool restarted;
    bool isMobile;

    /// <summary>
    /// Starts with sideCam at 1 so single-player begins in the full side view with behindCam at 0.
    /// </summary>
    public GameCamera()
    {
        this.sideCam = 1;
    }

    /// <summary>
    /// Must run before LateUpdate, which relies on myTransform, myAudio, listener and the helper
    /// transform set here.
    /// </summary>
    public virtual void Start()
    {
        this.myTransform = this.transform;
        this.myAudio = this.GetComponent<AudioSource>();
        this.listener = this.audioListen;
        // Searches all loaded GameCamera components, skipping itself, to find the partner camera.
        foreach (GameCamera cam in UnityEngine.Object.FindObjectsOfType<GameCamera>())
            if (cam != this)
                this.theOtherCam = cam.gameObject;
        // Empty helper object: single-player computes the ideal pose on it, then eases the real
        // camera toward that pose.
        this.myTransformTarget = new GameObject().transform;
    }

    /// <summary>
    /// Chooses the behaviour from global flags: replay tracking, waiting before play, intro
    /// approach, or one of the follow modes. It ends with a pitch clamp and a z floor on the live
    /// path.
    /// </summary>
    public virtual void LateUpdate()
    {
        // Filled only by the single-player branch; stays zero elsewhere.
        Vector3 velocity = new Vector3();
        // During replay the camera itself is not moved; only bike positions and the second-view
        // flag are updated.
        if (GUISettingss.isOnReplay)
        {
            // The lookup by path is retried every frame until the bike exists; until then the
            // method returns.
            if (this.motoColl == null)
                this.motoColl = GameObject.Find("Moto(Clone)/Colliders");
            if (this.motoColl == null)
                return;
            this.motopos = this.motoColl.transform.position;
            if (GUISettingss.gameMode == 1)
            {
                if (this.moto2Coll == null)
                    this.moto2Coll = GameObject.Find("Moto2/Colliders");
                this.moto2pos = this.moto2Coll.transform.position;
                this.motosDist = (this.motopos - this.moto2pos).magnitude;
                this.motosDistx = Mathf.Abs(this.motopos.x - this.moto2pos.x);
                // The split view is shown once the bikes are more than 500 units apart in x, for
                // example 520.
                GUINavegation.showSecondCamera = (double)this.motosDistx > 500.0;
            }
            else if (GUISettingss.gameMode == 2)
            {
                if (this.moto2Coll == null)
                    this.moto2Coll = GameObject.Find("Moto2/Colliders");
                this.moto2pos = this.moto2Coll.transform.position;
                GUINavegation.showSecondCamera = true;
            }
        }
        else
        {
            // Scales the camera's own sound with the FX volume setting every live frame.
            this.myAudio.volume = 0.2f * GUISettingss.volumeFX;
            // Before play starts the first camera stays still. The second camera falls through to
            // the waiting branch below.
            if (!GUISettingss.isPlayStarted && !this.secondCam)
            {
                return;
            }
            else if (GUISettingss.multiplayer && !GUISettingss.isPlayStarted2 && this.secondCam)
            {
                // The second camera holds still until a skybox is assigned.
                if (UnityEngine.RenderSettings.skybox == null)
                    return;
                // Pulls back at 0.75 × cameraSpeed units per second until z reaches
                // -transitionDistance, while the rotation eases toward identity.
                if ((double)this.myTransform.position.z >= -(double)this.transitionDistance)
                {
                    Vector3 position = this.myTransform.position;
                    position.z -= Time.deltaTime * GUISettingss.cameraSpeed * 0.75f;
                    this.myTransform.position = position;
                }
                this.myTransform.rotation = Quaternion.Lerp(this.myTransform.rotation, Quaternion.identity, Time.deltaTime);
            }
            else
            {
                // After a crash the last hips position is kept. The collider reference is dropped,
                // so later frames read the hips.
                if (GUISettingss.isPilotCrashed)
                {
                    if ((bool)this.moto)
                        this.motopos = this.moto.transform.position;
                    this.motoColl = null;
                }
                else if (this.moto == null)
                {
                    // First frame a rider exists: record the camera's start and aim
                    // initialDirection 300 units behind the bike. If no rider is found, nothing
                    // else runs this frame.
                    this.moto = GameObject.Find("Moto(Clone)/Rider/Hips");
                    this.myOriginalPos = this.myTransform.position;
                    if (this.moto == null)
                        return;
                    this.motoColl = GameObject.Find("Moto(Clone)/Colliders");
                    this.motopos = this.motoColl.transform.position;
                    this.initialDirection = this.motopos + new Vector3(0.0f, 0.0f, -300f) - this.myOriginalPos;
                }
                else if (this.motoColl != null)
                    this.motopos = this.motoColl.transform.position;
                else
                    this.motopos = this.moto.transform.position;
                // Same crash and lookup handling for the second bike. In multiplayer the approach
                // direction is re-aimed at the bikes' midpoint, or at bike two alone when bike one
                // is missing.
                if (GUISettingss.isPilot2Crashed)
                {
                    if ((bool)this.moto2)
                        this.moto2pos = this.moto2.transform.position;
                    this.moto2Coll = null;
                }
                else
                {
                    if (GUISettingss.multiplayer && this.moto2 == null)
                    {
                        this.moto2 = GameObject.Find("Moto2/Rider2/Hips");
                        if (this.moto2 == null)
                            return;
                        this.moto2Coll = GameObject.Find("Moto2/Colliders");
                        this.moto2pos = this.moto2Coll.transform.position;
                        if ((bool)this.moto)
                            this.initialDirection = (this.motopos + this.moto2pos) * 0.5f + new Vector3(0.0f, 0.0f, -300f) - this.myOriginalPos;
                        else
                            this.initialDirection = this.moto2pos + new Vector3(0.0f, 0.0f, -300f) - this.myOriginalPos;
                    }
                    if (this.moto2 != null)
                    {
                        if (this.moto2Coll != null)
                            this.moto2pos = this.moto2Coll.transform.position;
                        else
                            this.moto2pos = this.moto2.transform.position;
                    }
                }
                // Each camera checks its own ready flag. When the flag is not set, the intro
                // branches further down move it toward its bike.
                if (GUISettingss.isCameraReady && !this.secondCam || GUISettingss.isCameraReady2 && this.secondCam)
                {
                    if (GUISettingss.multiplayer)
                    {
                        // Right-stick Y from gamepads 1 and 2, negated so that pushing the stick
                        // gives positive values.
                        double zoomAxis1 = -(double)InputManager.GetAxis("RY", 1);
                        float zoomAxis2 = -InputManager.GetAxis("RY", 2);
                        // Player two's zoom (the mobile button or pad 2) pushes myZLim back at 50
                        // units per second down to -1000; releasing it returns the limit toward
                        // -200. Holding for 2 s from -200 gives -300.
                        if (GUIGameMobile.zoom || (double)zoomAxis2 > 0.899999976158142)
                        {
                            this.myZLim -= Time.deltaTime * 50f;
                            if ((double)this.myZLim < -1000.0)
                                this.myZLim = -1000f;
                        }
                        else
                        {
                            this.myZLim += Time.deltaTime * 50f;
                            if ((double)this.myZLim > -200.0)
                                this.myZLim = -200f;
                        }
                        // Same rule for myZLim2, driven by the Zoom axis or pad 1. Starting from
                        // 0, the first frame without input clamps it to -200.
                        if ((double)Input.GetAxis("Zoom") > 0.899999976158142 || zoomAxis1 > 0.899999976158142)
                        {
                            this.myZLim2 -= Time.deltaTime * 50f;
                            if ((double)this.myZLim2 < -1000.0)
                                this.myZLim2 = -1000f;
                        }
                        else
                        {
                            this.myZLim2 += Time.deltaTime * 50f;
                            if ((double)this.myZLim2 > -200.0)
                                this.myZLim2 = -200f;
                        }
                        // Shared framing for both bikes; the branch switches to separate views
                        // once they spread apart in x.
                        if (GUISettingss.gameMode == 1)
                        {
                            this.motosDist = (this.motopos - this.moto2pos).magnitude;
                            this.motosDistx = Mathf.Abs(this.motopos.x - this.moto2pos.x);
                            this.motosDisty = Mathf.Abs(this.motopos.y - this.moto2pos.y);
                            // Uses the rider's rigidbody velocity when one exists; otherwise it
                            // uses the velocities kept on Spawner.
                            if (this.moto.transform.GetComponent<Rigidbody>() != null)
                                this.vel1 = this.moto.transform.GetComponent<Rigidbody>().linearVelocity;
                            else
                                this.vel1 = Spawner.vel1;
                            if (this.moto2.transform.GetComponent<Rigidbody>() != null)
                                this.vel2 = this.moto2.transform.GetComponent<Rigidbody>().linearVelocity;
                            else
                                this.vel2 = Spawner.vel2;
                            // The blend factor is (motosDistx - 500) × 0.002. It is 0 at 500 and 1
                            // at 1000, and the Lerp clamps it beyond that. For example, 750 gives
                            // 0.5.
                            if ((double)this.motosDistx > 500.0)
                            {
                                GUINavegation.showSecondCamera = true;
                                // In split view the second camera takes the bike further along +x
                                // and the first camera takes the other one.
                                if (this.secondCam)
                                {
                                    if ((double)this.motopos.x > (double)this.moto2pos.x)
                                    {
                                        this.tempTarget = this.moto;
                                        this.targetVel = this.vel1;
                                    }
                                    else
                                    {
                                        this.tempTarget = this.moto2;
                                        this.targetVel = this.vel2;
                                    }
                                }
                                else if ((double)this.motopos.x > (double)this.moto2pos.x)
                                {
                                    this.tempTarget = this.moto2;
                                    this.targetVel = this.vel2;
                                }
                                else
                                {
                                    this.tempTarget = this.moto;
                                    this.targetVel = this.vel1;
                                }
                                // The look point moves from the pair's midpoint toward this
                                // camera's bike, offset 15 in x, as the split factor grows; the
                                // velocity blend on the next line follows the same factor.
                                this.tempMidPoint = Vector3.Lerp((this.motopos + this.moto2pos) * 0.5f, this.tempTarget.transform.position + new Vector3(15f, 0.0f, 0.0f), (this.motosDistx - 500f) * 0.002f);
                                this.tempMidVel = Vector3.Lerp((this.vel1 + this.vel2) * 0.5f, this.targetVel, (this.motosDistx - 500f) * 0.002f);
                                // Each frame closes a fraction 0.4 × deltaTime of the x gap,
                                // giving a lagging, frame-rate-scaled follow; y and z use 0.3.
                                this.tempCamPos.x = Mathf.Lerp(this.tempCamPos.x, this.tempMidPoint.x, 0.4f * Time.deltaTime);
                                this.extray = this.tempMidPoint.y + this.tempMidVel.y * 1f;
                                this.tempCamPos.y = Mathf.Lerp(this.tempCamPos.y, this.extray, 0.3f * Time.deltaTime);
                                // Depth blends from the pair framing -(distx + disty + 100) toward
                                // a single-bike distance -(2 × speed + 300). With distx 600 and
                                // disty 50 the factor is 0.2, starting from -750.
                                this.extraz = Mathf.Lerp((float)(-((double)this.motosDistx * 1.0) - (double)this.motosDisty * 1.0 - 100.0), (float)(-((double)this.tempMidVel.magnitude * 2.0) - 300.0), (float)(((double)this.motosDistx - 500.0) * 0.0019999998808652));
                                this.tempCamPos.z = Mathf.Lerp(this.tempCamPos.z, this.extraz, 0.3f * Time.deltaTime);
                                // Height stays within -1200..1900, and depth stays between -2000
                                // and this camera's own zoom limit.
                                this.tempCamPos.y = Mathf.Clamp(this.tempCamPos.y, -1200f, 1900f);
                                if (this.secondCam)
                                    this.tempCamPos.z = Mathf.Clamp(this.tempCamPos.z, -2000f, this.myZLim2);
                                else
                                    this.tempCamPos.z = Mathf.Clamp(this.tempCamPos.z, -2000f, this.myZLim);
                                this.targetPos = this.tempMidPoint;
                                this.smoothvel = Mathf.Lerp(this.smoothvel, this.tempMidVel.x, 0.3f * Time.deltaTime);
                                this.smoothvel = Mathf.Clamp(this.smoothvel, -100f, 100f);
                                this.targetPos.x += this.smoothvel * 1f;
                                this.myTransform.position = this.tempCamPos;
                                this.myTransform.rotation = this.tempCamRot;
                                this.myTransform.LookAt(this.targetPos);
                                if (this.secondCam)
                                {
                                    // The two rotations cancel at factor 0. At full split, the
                                    // second camera yaws 22° one way and orbits 22° the other way
                                    // around its target; the first camera mirrors this.
                                    this.myTransform.Rotate(Vector3.up * Mathf.Lerp(0.0f, -22f, (float)(((double)this.motosDistx - 500.0) * 0.0019999998808652)));
                                    this.myTransform.RotateAround(this.targetPos, Vector3.up, Mathf.Lerp(0.0f, 22f, (float)(((double)this.motosDistx - 500.0) * 0.0019999998808652)));
                                    // When the bikes are more than 3000 apart, the listener target
                                    // follows the camera's own movement since last frame.
                                    // Otherwise it sits at the bikes' midpoint, at the camera's
                                    // depth.
                                    if ((double)this.motosDist > 3000.0)
                                    {
                                        this.targetListenPos.x += this.myTransform.position.x - this.prevx;
                                        this.targetListenPos.y += this.myTransform.position.y - this.prevy;
                                        this.targetListenPos.z = this.myTransform.position.z;
                                    }
                                    else
                                    {
                                        this.targetListenPos = (this.motopos + this.moto2pos) * 0.5f;
                                        this.targetListenPos.z = this.myTransform.position.z;
                                    }
                                    // In VR the listener object is left where it is.
                                    if (!GUISettingss.vr)
                                        this.listener.transform.position = Vector3.Lerp(this.listener.transform.position, this.targetListenPos, 0.6f * Time.deltaTime);
                                    // Stored only after the listener target uses them, so the next
                                    // frame reads this frame's camera position.
                                    this.prevx = this.myTransform.position.x;
                                    this.prevy = this.myTransform.position.y;
                                }
                                else
                                {
                                    this.myTransform.Rotate(Vector3.up * Mathf.Lerp(0.0f, 22f, (float)(((double)this.motosDistx - 500.0) * 0.0019999998808652)));
                                    this.myTransform.RotateAround(this.targetPos, Vector3.up, Mathf.Lerp(0.0f, -22f, (float)(((double)this.motosDistx - 500.0) * 0.0019999998808652)));
                                }
                            }
                            else
                            {
                                // Close together, both cameras share one shot. The depth target is
                                // -(distx + disty + 100), so 300 and 100 give -500, and the depth
                                // is clamped by the farther of the two zoom limits.
                                GUINavegation.showSecondCamera = false;
                                this.tempMidPoint = (this.motopos + this.moto2pos) * 0.5f;
                                this.tempMidVel = (this.vel1 + this.vel2) * 0.5f;
                                this.tempCamPos.x = Mathf.Lerp(this.tempCamPos.x, this.tempMidPoint.x, 0.4f * Time.deltaTime);
                                this.extray = this.tempMidPoint.y + this.tempMidVel.y * 1f;
                                this.tempCamPos.y = Mathf.Lerp(this.tempCamPos.y, this.extray, 0.3f * Time.deltaTime);
                                this.extraz = -(this.motosDistx * 1f) - this.motosDisty * 1f - 100f;
                                this.tempCamPos.z = Mathf.Lerp(this.tempCamPos.z, this.extraz, 0.3f * Time.deltaTime);
                                this.tempCamPos.y = Mathf.Clamp(this.tempCamPos.y, -1200f, 1900f);
                                this.tempCamPos.z = Mathf.Clamp(this.tempCamPos.z, -2000f, Mathf.Min(this.myZLim, this.myZLim2));
                                this.targetPos = this.tempMidPoint;
                                this.smoothvel = Mathf.Lerp(this.smoothvel, this.tempMidVel.x, 0.3f * Time.deltaTime);
                                this.smoothvel = Mathf.Clamp(this.smoothvel, -100f, 100f);
                                this.targetPos.x += this.smoothvel * 1f;
                                this.myTransform.position = this.tempCamPos;
                                this.myTransform.rotation = this.tempCamRot;
                                this.myTransform.LookAt(this.targetPos);
                                // Only the first camera writes the shared pose, onto the partner
                                // camera as well, and moves the listener toward it.
                                if (!this.secondCam)
                                {
                                    this.theOtherCam.transform.position = this.tempCamPos;
                                    this.theOtherCam.transform.rotation = this.tempCamRot;
                                    this.theOtherCam.transform.LookAt(this.targetPos);
                                    this.targetListenPos = this.tempCamPos;
                                    if (!GUISettingss.vr)
                                        this.listener.transform.position = Vector3.Lerp(this.listener.transform.position, this.targetListenPos, 0.6f * Time.deltaTime);
                                }
                            }
                        }
                        // Each camera follows only its own bike, always with the split view shown.
                        if (GUISettingss.gameMode == 2)
                        {
                            GUINavegation.showSecondCamera = true;
                            if (this.secondCam)
                                this.tempTarget = this.moto2;
                            else
                                this.tempTarget = this.moto;
                            this.tempMidPoint = this.tempTarget.transform.position;
                            // A bike without a rigidbody is treated as stationary.
                            this.tempMidVel = !(this.tempTarget.GetComponent<Rigidbody>() != null) ? Vector3.zero : this.tempTarget.GetComponent<Rigidbody>().linearVelocity;
                            this.tempCamPos.x = Mathf.Lerp(this.tempCamPos.x, this.tempMidPoint.x, 0.4f * Time.deltaTime);
                            this.extray = this.tempMidPoint.y + this.tempMidVel.y * 1f;
                            this.tempCamPos.y = Mathf.Lerp(this.tempCamPos.y, this.extray, 0.3f * Time.deltaTime);
                            // Depth grows with speed: a bike at 100 units per second gives -500,
                            // clamped to -1000..myZLim.
                            this.extraz = (float)-((double)this.tempMidVel.magnitude * 2.0) - 300f;
                            this.tempCamPos.z = Mathf.Lerp(this.tempCamPos.z, this.extraz, 0.3f * Time.deltaTime);
                            this.tempCamPos.y = Mathf.Clamp(this.tempCamPos.y, -1200f, 1900f);
                            this.tempCamPos.z = Mathf.Clamp(this.tempCamPos.z, -1000f, this.myZLim);
                            this.targetPos = this.tempMidPoint;
                            this.smoothvel = Mathf.Lerp(this.smoothvel, this.tempMidVel.x, 0.3f * Time.deltaTime);
                            this.smoothvel = Mathf.Clamp(this.smoothvel, -100f, 100f);
                            this.targetPos.x += this.smoothvel * 1f;
                            this.myTransform.position = this.tempCamPos;
                            this.myTransform.rotation = this.tempCamRot;
                            this.myTransform.LookAt(this.targetPos);
                            if (this.secondCam)
                            {
                                // After LookAt, the second camera pitches -15° about its local x
                                // axis and the first pitches +15°.
                                this.myTransform.Rotate(Vector3.right * -15f);
                                // The listener logic matches the shared-framing mode, using the
                                // stored motosDist.
                                if ((double)this.motosDist > 3000.0)
                                {
                                    this.targetListenPos.x += this.myTransform.position.x - this.prevx;
                                    this.targetListenPos.y += this.myTransform.position.y - this.prevy;
                                    this.targetListenPos.z = this.myTransform.position.z;
                                }
                                else
                                {
                                    this.targetListenPos = (this.motopos + this.moto2pos) * 0.5f;
                                    this.targetListenPos.z = this.myTransform.position.z;
                                }
                                if (!GUISettingss.vr)
                                    this.listener.transform.position = Vector3.Lerp(this.listener.transform.position, this.targetListenPos, 0.6f * Time.deltaTime);
                                this.prevx = this.myTransform.position.x;
                                this.prevy = this.myTransform.position.y;
                            }
                            else
                                this.myTransform.Rotate(Vector3.right * 15f);
                        }
                    }
                    else
                    {
                        // Single-player with VR follows the second bike by substituting it for
                        // moto.
                        if (GUISettingss.vr)
                        {
                            GUINavegation.showSecondCamera = true;
                            this.motopos = this.moto2pos;
                            this.moto = this.moto2;
                            if (this.moto == null)
                                return;
                        }
                        float zoomAxis = -InputManager.GetAxis("RY", 1);
                        float cameraAxis = InputManager.GetAxis("RX", 1);
                        // Holding Camera or pad RX past 0.9 shifts behindCam by 0.2 per second, so
                        // a full side-to-behind swing takes 5 s.
                        this.fastCam = 0.0f;
                        if ((double)Input.GetAxis("Camera") > 0.899999976158142 || (double)cameraAxis > 0.899999976158142)
                        {
                            this.behindCam -= 0.2f * Time.deltaTime;
                            this.fastCam = 1f;
                        }
                        if ((double)Input.GetAxis("Camera") < -0.899999976158142 || (double)cameraAxis < -0.899999976158142)
                        {
                            this.behindCam += 0.2f * Time.deltaTime;
                            this.fastCam = 1f;
                        }
                        this.behindCam = Mathf.Clamp(this.behindCam, 0.0f, 1f);
                        this.sideCam = 1f - this.behindCam;
                        // The zoom limit moves at 25 + 25 × sideCam units per second. Its far
                        // bound is -(750 + 250 × sideCam), which is -1000 in full side view and
                        // -750 from behind. The near bound in the next branch is -200 or -150.
                        if ((double)Input.GetAxis("Zoom") > 0.899999976158142 || GUIGameMobile.zoom || (double)zoomAxis > 0.899999976158142)
                        {
                            this.myZLim -= Time.deltaTime * (float)(25.0 + 25.0 * (double)this.sideCam);
                            if ((double)this.myZLim < -(750.0 + 250.0 * (double)this.sideCam))
                                this.myZLim = -(float)(750.0 + 250.0 * (double)this.sideCam);
                        }
                        else if ((double)Input.GetAxis("Zoom") < -0.899999976158142 || this.isMobile || (double)zoomAxis < -0.899999976158142)
                        {
                            this.myZLim += Time.deltaTime * (float)(25.0 + 25.0 * (double)this.sideCam);
                            if ((double)this.myZLim > -(150.0 + 50.0 * (double)this.sideCam))
                                this.myZLim = -(float)(150.0 + 50.0 * (double)this.sideCam);
                        }
                        // Velocity fallback: in VR the followed bike is the second one, so
                        // Spawner.vel2 is used.
                        if (this.moto.transform.GetComponent<Rigidbody>() != null)
                            velocity = this.moto.transform.GetComponent<Rigidbody>().linearVelocity;
                        else if (GUISettingss.vr)
                            velocity = Spawner.vel2;
                        else
                            velocity = Spawner.vel1;
                        // The x follow rate rises from 0.4 to 0.8 per second as the view moves
                        // behind the bike.
                        this.tempCamPos.x = Mathf.Lerp(this.tempCamPos.x, this.motopos.x, (float)((0.400000005960464 + (double)(0.4f * this.behindCam)) * (double)Time.deltaTime));
                        // Sits above the bike by its vertical speed, plus up to 10 in behind view.
                        this.extray = this.motopos.y + velocity.y + 10f * this.behindCam;
                        this.tempCamPos.y = Mathf.Lerp(this.tempCamPos.y, this.extray, 0.3f * Time.deltaTime);
                        // For example, at speed 100 in full side view the depth target is -100 -
                        // 100 = -200.
                        this.extraz = -(velocity.magnitude * 1f) - (50f + 50f * this.sideCam);
                        this.tempCamPos.z = Mathf.Lerp(this.tempCamPos.z, this.extraz, 0.3f * Time.deltaTime);
                        this.tempCamPos.y = Mathf.Clamp(this.tempCamPos.y, -1200f, 1900f);
                        this.tempCamPos.z = Mathf.Clamp(this.tempCamPos.z, -1000f, this.myZLim);
                        this.targetPos = this.motopos;
                        this.smoothvel = Mathf.Lerp(this.smoothvel, velocity.x, (float)((0.300000011920929 + (double)(0.3f * this.behindCam)) * (double)Time.deltaTime));
                        this.smoothvel = Mathf.Clamp(this.smoothvel, -100f, 100f);
                        this.targetPos.x += this.smoothvel;
                        this.myTransformTarget.position = this.tempCamPos;
                        this.myTransformTarget.rotation = this.tempCamRot;
                        // Eases toward ±30 × behindCam degrees, taking the sign of velocity.x +
                        // 10, so a stopped bike counts as positive. The rate is 0.1 per second, or
                        // 2.1 while fastCam is set.
                        this.rotLimit = Mathf.Lerp(this.rotLimit, (float)(30.0 * (double)this.behindCam * (double)Mathf.Sign(velocity.x + 10f)), (float)(0.100000001490116 + (double)this.fastCam * 2.0) * Time.deltaTime);
                        // The orbit and look are applied to the helper only; the real camera then
                        // eases toward the helper's pose at a rate of deltaTime per frame.
                        this.myTransformTarget.RotateAround(this.targetPos, Vector3.up, this.rotLimit);
                        this.myTransformTarget.LookAt(this.targetPos);
                        this.myTransform.position = Vector3.Lerp(this.myTransform.position, this.myTransformTarget.position, Time.deltaTime * 1f);
                        this.myTransform.rotation = Quaternion.Lerp(this.myTransform.rotation, this.myTransformTarget.rotation, Time.deltaTime * 1f);
                    }
                }
                else if (this.secondCam)
                {
                    // Intro for the second camera: it moves at 0.5 × cameraSpeed toward 300 units
                    // behind bike two. It is never placed left of the bike in x or nearer than 300
                    // in z.
                    this.initialDirection = this.moto2pos + new Vector3(0.0f, 0.0f, -300f) - this.myTransform.position;
                    this.myTransform.position += this.initialDirection.normalized * Time.deltaTime * GUISettingss.cameraSpeed * 0.5f;
                    if ((double)this.myTransform.position.x < (double)this.moto2pos.x)
                    {
                        Vector3 position = this.myTransform.position;
                        position.x = this.moto2pos.x;
                        this.myTransform.position = position;
                    }
                    if ((double)this.myTransform.position.z > (double)this.moto2pos.z - 300.0)
                    {
                        Vector3 position = this.myTransform.position;
                        position.z = this.moto2pos.z - 300f;
                        this.myTransform.position = position;
                    }
                    // Ready once within 70 in x and within 320 behind in z, for example 50 and
                    // -300.
                    if ((double)Mathf.Abs(this.myTransform.position.x - this.moto2pos.x) <= 70.0 && (double)this.myTransform.position.z - (double)this.moto2pos.z >= -320.0)
                        GUISettingss.isCameraReady2 = true;
                    this.tempCamPos = this.myTransform.position;
                    this.tempCamRot = this.myTransform.rotation;
                }
                else
                {
                    // The approach move runs only while onlineTime is zero.
                    if ((double)this.onlineTime == 0.0)
                    {
                        // After a restart the approach keeps the camera's current depth and closes
                        // only x and y.
                        if (this.restarted)
                            this.initialDirection = new Vector3(this.motopos.x, this.motopos.y, this.myTransform.position.z) - this.myTransform.position;
                        else
                            this.initialDirection = new Vector3(this.motopos.x, this.motopos.y, this.motopos.z - 300f) - this.myTransform.position;
                        this.myTransform.position += this.initialDirection.normalized * Time.deltaTime * GUISettingss.cameraSpeed * 0.5f;
                        if ((double)this.myTransform.position.x < (double)this.motopos.x)
                        {
                            Vector3 position = this.myTransform.position;
                            position.x = this.motopos.x;
                            this.myTransform.position = position;
                        }
                    }
                    // Ready within 70 in x. Before the first readiness the camera must also be
                    // within 320 behind the bike, which then sets restarted for later intros.
                    if ((double)Mathf.Abs(this.myTransform.position.x - this.motopos.x) <= 70.0 && (this.restarted || !this.restarted && (double)this.myTransform.position.z - (double)this.motopos.z >= -320.0))
                    {
                        GUISettingss.isCameraReady = true;
                        this.restarted = true;
                    }
                    this.tempCamPos = this.myTransform.position;
                    this.tempCamRot = this.myTransform.rotation;
                    this.rotLimit = 0.0f;
                    // Starts the camera's sound when it is neither playing nor paused by the
                    // navigation UI, and restores the global listener volume first.
                    if (!(this.GetComponent<AudioSource>().isPlaying | GUINavegation.paused))
                    {
                        AudioListener.volume = 1f;
                        if (this.GetComponent<AudioSource>().enabled)
                            this.myAudio.Play();
                    }
                }
                // Maps the pitch into -180..180 for the clamp: 350 becomes -10 and 30 stays 30.
                // The pitch is then limited to ±40°.
                float pitch = this.myTransform.eulerAngles.x % 360f;
                if ((double)pitch > 180.0)
                    pitch -= 360f;
                if ((double)pitch < 180.0)
                    pitch += 360f;
                pitch -= 360f;
                if ((double)pitch < -40.0)
                    this.myTransform.eulerAngles = new Vector3(-40f, this.myTransform.eulerAngles.y, this.myTransform.eulerAngles.z);
                if ((double)pitch > 40.0)
                    this.myTransform.eulerAngles = new Vector3(40f, this.myTransform.eulerAngles.y, this.myTransform.eulerAngles.z);
                // A z floor: a camera below maxCamPosZ is raised to it; otherwise the method ends
                // here.
                if ((double)this.myTransform.position.z >= (double)GUISettingss.maxCamPosZ)
                    return;
                Vector3 clampedPosition = this.myTransform.position;
                clampedPosition.z = GUISettingss.maxCamPosZ;
                this.myTransform.position = clampedPosition;
            }
        }
    }

    /// <summary>
    /// Applies the same z floor every frame, including replay. Global listener volume is reset to 1
    /// only when no clamp was needed.
    /// </summary>
    public virtual void Update()
    {
        if ((double)this.myTransform.position.z < (double)GUISettingss.maxCamPosZ)
        {
            Vector3 position = this.myTransform.position;
            position.z = GUISettingss.maxCamPosZ;
            this.myTransform.position = position;
        }
        else
            AudioListener.volume = 1f;
        // Pauses the camera's sound while the Recorder is paused, stopping or ended. Otherwise it
        // resumes the sound if the source exists, is enabled and is silent.
        if (Recorder.Instance.IsPause || Recorder.Instance.IsPlaybackEnded || Recorder.Instance.isStopping)
        {
            if ((bool)this.myAudio && this.myAudio.enabled && this.myAudio.isPlaying)
                this.myAudio.Pause();
        }
        else
        {
            if (!(bool)this.myAudio || !this.myAudio.enabled || this.myAudio.isPlaying)
                return;
            this.myAudio.Play();
        }
    }
}
