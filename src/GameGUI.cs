/*
 * Runs the in-race and end-of-race screen of a track: a race timer, best-time and title labels, a
 * controls instructions card, and an end menu with restart, replay, video saving, next track and
 * online star rating. Update advances the timer, dismisses the instructions and, with PS3-style
 * input, moves a focus index (navRef) across menu slots and acts on the confirm button. OnGUI
 * draws the same slots either as buttons for pointer input or as one-cell selection grids
 * highlighted from navRef. Most state is shared through static GUISettingss flags, and the network
 * coroutines feed bestonline and rating back into the drawing.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;

[Serializable]
public class GameGUI : MonoBehaviour
{
    public GUIStyle timerStyleHD;
    public GUIStyle timerStyle2HD;
    public GUIStyle trackStyleHD;
    public GUISkin leftSkin;
    public GUISkin centralSkin;
    public GUISkin rightSkin;
    public GUISkin aloneSkin;
    public GUISkin normalSkin;
    public GUISkin windowSkin;
    public GUISkin emptySkin;
    public GUISkin emptySkinPS3;
    public GUIStyle messageSTyle;
    public GUIStyle messageSTylePS3;
    public GUIStyle messageBlackPS3;
    public Texture2D instructionsImage;
    public Texture2D instructionsPS3;
    public Texture2D instructionsMobile;
    public Texture2D instructionsVR;
    public Texture2D[] playbackImgs;
    public GUISkin leftSkinPS3;
    public GUISkin centralSkinPS3;
    public GUISkin rightSkinPS3;
    float trackTime;
    /// <summary>
    /// Race time shown by the Time label. Update advances it only while startCounting is set and
    /// the finish has not been reached, and UpdateTrackTime compares it against bestTime when the
    /// end screen runs.
    /// </summary>
    float timer;
    /// <summary>
    /// Stored best for the current track, from GetTrackTime. A value of 6000 means no stored entry,
    /// and OnGUI hides the Best label until the value drops below that.
    /// </summary>
    float bestTime;
    /// <summary>
    /// Scratch fields written by each FormatTime call; they hold the parts of the most recently
    /// formatted value only.
    /// </summary>
    int minutes;
    int seconds;
    int fracSec;
    /// <summary>
    /// True from the first camera-ready frame outside a replay until a reset. Restart actions,
    /// replay actions and the checkpoint test in Update clear it.
    /// </summary>
    bool startCounting;
    /// <summary>
    /// Stays 0 until Start resumes after its first yield, so the timer cannot advance in the first
    /// frame. After that it is 1/6, which scales each frame's Time.deltaTime.
    /// </summary>
    float conversionFactor;
    LevelControl gameManager;
    Camera mainCamera;
    /// <summary>
    /// Starts false when GUISettingss.showInstructions is on. Any key or face button sets it, after
    /// which the instructions card is no longer drawn.
    /// </summary>
    bool isInstructionsGone;
    /// <summary>
    /// Found lazily in Update once the spawned bike exists; its x position feeds the
    /// LockControl.check test.
    /// </summary>
    GameObject rider;
    /// <summary>
    /// Index of this track's 'name|time' entry in GUISettingss.trackTimeList. When no entry exists
    /// it equals the list's Count, which UpdateTrackTime treats as the signal to append a new
    /// entry.
    /// </summary>
    int trackTimeIndex;
    /// <summary>
    /// Set when the finish time beats bestTime. It switches DisplayMessage from the online best
    /// line to the new personal best.
    /// </summary>
    bool isTimeBeaten;
    /// <summary>
    /// Position of the draggable 'New Version Required' window. GUI.Window returns the moved rect
    /// each frame, and it is stored back here.
    /// </summary>
    Rect loadErrorRect;
    bool isWindows;
    /// <summary>
    /// Length of the track list for the current track type. GoToNextTrack writes it and uses it as
    /// the wrap-around bound.
    /// </summary>
    int supLimit;
    /// <summary>
    /// Guards UpdateTrackTime so the save and the online time request run once per finish, even
    /// though OnGUI starts the coroutine on every call. Restarts and GoToNextTrack clear it.
    /// </summary>
    bool timecheck;
    /// <summary>
    /// 'All Players Best' line built from the server reply. It is empty until the request succeeds,
    /// and empty again after a failure.
    /// </summary>
    string bestonline;
    /// <summary>
    /// Average track rating from the server, or -1 after a failed request, which hides the star
    /// row. Its default of 0 already passes the rating &gt; -1 test, so before GetRating answers
    /// the stars show whatever textures the array holds.
    /// </summary>
    float rating;
    /// <summary>
    /// The five textures drawn left to right in the rating row. RatingToStars overwrites each slot
    /// with an empty, half or full texture, and OnGUI reads indices 0 to 4, so the array needs at
    /// least five entries.
    /// </summary>
    public Texture2D[] stars;
    public Texture2D emptystar;
    public Texture2D halfstar;
    public Texture2D fullstar;
    /// <summary>
    /// Alternate star textures, used in place of the three above when GUISettingss.ps3 is set.
    /// </summary>
    public Texture2D emptystarY;
    public Texture2D halfstarY;
    public Texture2D fullstarY;
    /// <summary>
    /// True when no rating prompt should be offered: any non-online track, an online track already
    /// in GUISettingss.ratedTracks, or after GetRating fails or SetRating completes. While it is
    /// false, PS3 navigation is confined to the star slots 11-15.
    /// </summary>
    bool rated;
    public Texture2D logoMini;
    /// <summary>
    /// Set by OnGUI once a Save Video playback has ended. It replaces the replay controls with a
    /// two-button Restart / Next Track box, where Next Track sits at navRef 1.
    /// </summary>
    bool videoSaved;
    /// <summary>
    /// Focus index shared by Update's controller navigation and OnGUI's selection grids. Slots are
    /// 0 Restart, 1 Replay, 2 Next Track (or Play/Pause during a replay), 3 Next Track during a
    /// replay, and 11-15 the first to fifth star. Clicking a grid cell also writes it.
    /// </summary>
    int navRef;
    /// <summary>
    /// Edge trigger for stick and D-pad navigation. A step left or right clears it, and it is set
    /// again only when both lean axes are centred and no left/right D-pad button is held, so
    /// holding a direction moves focus by one slot only.
    /// </summary>
    bool bodyLeanZero = true;
    /// <summary>
    /// Text of the centre bottom label, looked up through LanguageManager; an empty string hides
    /// the label.
    /// </summary>
    string titlestate;
    /// <summary>
    /// GUISettingss.isCameraReady as seen in the previous Update, used to detect the frames where
    /// it changes.
    /// </summary>
    bool prevcamReady;
    /// <summary>
    /// True until the camera first becomes ready. While it is set, a not-ready edge does not reset
    /// the title, which leaves the early title changes to the timed coroutine started in Start.
    /// </summary>
    bool firstpass;
    /// <summary>
    /// Static, so other classes can hide the end-of-race result message. OnGUI uses it only to gate
    /// that label, not the buttons.
    /// </summary>
    public static bool showEndButtons;
    bool displayFlag;
    /// <summary>
    /// Logical canvas size that OnGUI lays out against, recomputed on every call. It is 1024x1024
    /// in VR, the scaled width limit on small or mobile screens, and the screen size otherwise.
    /// </summary>
    float maxheight;
    float maxwidth;
    float halfmaxwidth;
    bool isMobile;
    /// <summary>
    /// Target texture for the whole GUI in VR mode; OnGUI clears it and draws into it on repaint
    /// events.
    /// </summary>
    public RenderTexture capturedGUI;
    /// <summary>
    /// Its OnGUItoTex runs at the end of each VR repaint pass, while capturedGUI is still the
    /// active render texture.
    /// </summary>
    public GUINavegation guiNav;

    /// <summary>
    /// Runs as a coroutine. It resets per-race state, queues the title to change from the track
    /// name to 'Ready' after 12 seconds, sets up rating state for online tracks and loads the
    /// stored best time. Only after one frame does it set conversionFactor.
    /// </summary>
    public virtual IEnumerator Start()
    {
        isMobile = PlayIntroSound.mobile;
        displayFlag = false;
        // GUISettingss.isEndReached is static and so keeps its value across scene loads; clearing
        // it here starts the race unfinished.
        showEndButtons = true;
        GUISettingss.isEndReached = false;
        timer = 0f;
        startCounting = false;
        firstpass = true;

        // Seeds the edge detection so that a camera already ready at start does not count as a new
        // ready edge in the first Update.
        prevcamReady = GUISettingss.isCameraReady;
        // The title starts as the track name with underscores shown as spaces; 'Red_Valley'
        // becomes 'Red Valley'.
        titlestate = GUISettingss.trackName.Replace("_", " ");
        this.StartCoroutine(this.TimedTitleChange("Ready", 12f));
        videoSaved = false;
        // Offline tracks get no rating prompt, so focus starts on slot 2 (Next Track).
        rated = true;
        navRef = 2;
        if (GUISettingss.trackType == Track.ONLINE_TYPE)
        {
            rated = false;
            // Unrated online tracks start with focus on the fifth star (15) and fetch the current
            // average in the background.
            navRef = 15;
            this.StartCoroutine(GetRating());
            // A track already listed in GUISettingss.ratedTracks, which SetRating adds to, skips
            // the prompt.
            if (GUISettingss.ratedTracks.Contains(GUISettingss.trackName))
            {
                rated = true;
                navRef = 2;
            }
        }
        // Cleared for each race; UpdateTrackTime fills it after the finish.
        bestonline = "";
        timecheck = false;
        // Requires a GameObject named 'Manager' that carries LevelControl. The restart and replay
        // actions start its coroutines.
        gameManager = (LevelControl)GameObject.Find("Manager").GetComponent(typeof(LevelControl));
        mainCamera = Camera.main;
        // Reads this track's stored best and records trackTimeIndex for UpdateTrackTime.
        bestTime = GetTrackTime();
        isInstructionsGone = !GUISettingss.showInstructions;
        isTimeBeaten = false;
        // Centres a 400x200 window slightly above the middle of the screen; on a 1920x1080 screen
        // it sits at (760, 390).
        loadErrorRect = new Rect(Screen.width * 0.5f - 200f, Screen.height * 0.5f - 150f, 400f, 200f);
        isWindows = ((Application.platform == RuntimePlatform.WindowsEditor) || (Application.platform == RuntimePlatform.WindowsPlayer));
        // Yielding one frame means the first Update sees conversionFactor 0, so the timer cannot
        // move before Start has finished.
        yield return null;
        conversionFactor = 1f / 6f;
    }

    /// <summary>
    /// Sets titlestate after a delay. Several of these can be pending at once, and each writes its
    /// text when its own wait ends.
    /// </summary>
    public virtual IEnumerator TimedTitleChange(string newTitle, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        titlestate = newTitle;
    }

    /// <summary>
    /// Runs each frame. It finds the rider, starts, resets or advances the timer, dismisses the
    /// instructions and sets LockControl.check. It then handles PS3-style end-menu navigation and
    /// confirm, and finally updates the title from camera-ready edges. The paused early returns
    /// exit the whole method, which skips the title update and prevcamReady for that frame.
    /// </summary>
    public virtual void Update()
    {
        // The bike is spawned after this component starts, so the lookup repeats each frame until
        // it exists.
        if ((rider == null) && (GameObject.Find("Moto(Clone)") != null))
        {
            rider = GameObject.Find("Moto(Clone)/Rider/Hips");
        }
        // Counting begins on the first frame the camera is ready outside a replay.
        if (!startCounting && GUISettingss.isCameraReady && !GUISettingss.isOnReplay)
        {
            startCounting = true;
        }
        else if ((GUISettingss.checkpoints == null) || ((GUISettingss.checkpoints != null) && (GUISettingss.checkpoints.Count == 0) && startCounting && !GUISettingss.isCameraReady))
        {
            // Reached only when the start test above fails. With no checkpoint list, or with an
            // empty one while counting and the camera is not ready, the timer stops and returns to
            // zero.
            startCounting = false;
            timer = 0f;
        }
        // Once the finish is reached the timer freezes. At the 1/6 scale, 60 frames of 0.1 s add
        // 1.0 to it.
        if (startCounting && !GUISettingss.isEndReached)
        {
            timer += (Time.deltaTime * conversionFactor);
        }

        // Any A, B, X or Y press on controller 1 or 2 counts as a dismiss input, alongside
        // keyboard keys.
        bool checkVRInstructionSkip = false;
        if ((InputManager.GetButton("A", 1)) || (InputManager.GetButton("B", 1)) || (InputManager.GetButton("X", 1)) || (InputManager.GetButton("Y", 1)))
        {
            checkVRInstructionSkip = true;
        }
        if ((InputManager.GetButton("A", 2)) || (InputManager.GetButton("B", 2)) || (InputManager.GetButton("X", 2)) || (InputManager.GetButton("Y", 2)))
        {
            checkVRInstructionSkip = true;
        }
        // A track flagged as needing a newer version also clears the card.
        if ((!isInstructionsGone && (Input.anyKeyDown || checkVRInstructionSkip)) || (GUISettingss.isTrackOfNewVersion))
        {
            // In VR, a key press that comes while the XRI trigger is held does not dismiss the
            // card.
            if (!(Input.anyKeyDown && GUISettingss.vr && XRIInputManager.triggerButton))
            {
                isInstructionsGone = true;
            }
        }
        // Sets LockControl.check once the rider's hips reach x = 0 or the timer reaches 30.
        // Nothing in this class clears it.
        if ((bool)rider)
        {
            if ((rider.transform.position.x >= 0f) || (timer >= 30f))
            {
                LockControl.check = true;
            }
        }
        // End-menu controller navigation applies only in PS3 mode after the finish; both lean axes
        // and the D-pads drive it.
        if (GUISettingss.ps3 && GUISettingss.isEndReached)
        {
            // Both players' lean axes and left/right D-pad buttons must all be released before the
            // next step is accepted.
            if (((((Input.GetAxis("Body Lean") == 0f) && (Input.GetAxis("Body Lean 2") == 0f)) && !InputManager.GetButton("DPL", 1)) && !InputManager.GetButton("DPL", 2)) && !InputManager.GetButton("DPR", 1) && !InputManager.GetButton("DPR", 2))
            {
                bodyLeanZero = true;
            }
            if (bodyLeanZero)
            {
                // A left step lowers navRef and then bounds it by the current layout. When rated,
                // it never goes below 0. With replays disabled, slots 1 and 2 fold to 0, so one
                // step from Next Track (2) reaches Restart (0). Outside a replay it never goes
                // above 2. When unrated, the floor is 11, the first star.
                if ((Input.GetKeyDown("left")) || (Input.GetAxis("Body Lean") < -0.5f) || (Input.GetAxis("Body Lean 2") < -0.5f) || (InputManager.GetButton("DPL", 1) || InputManager.GetButton("DPL", 2)))
                {
                    // While the pause menu is open the input is ignored and the rest of Update is
                    // skipped for this frame.
                    if (GUINavegation.paused)
                    {
                        return;
                    }
                    bodyLeanZero = false;
                    navRef--;
                    if (rated)
                    {
                        if (navRef < 0)
                        {
                            navRef = 0;
                        }
                        if (!GUISettingss.replay)
                        {
                            if ((navRef == 1) || (navRef == 2))
                            {
                                navRef = 0;
                            }
                        }
                        if (!GUISettingss.isOnReplay)
                        {
                            if (navRef > 2)
                            {
                                navRef = 2;
                            }
                        }
                    }
                    else
                    {
                        if (navRef < 11)
                        {
                            navRef = 11;
                        }
                    }
                }
            }
            if (bodyLeanZero)
            {
                // A right step raises navRef. When rated, the top is 3 (Next Track) during a
                // replay and 2 otherwise. With replays disabled, slots 0 and 1 jump to 2, so one
                // step from Restart reaches Next Track. When unrated, it is capped at 15, the
                // fifth star.
                if ((Input.GetKeyDown("right")) || (Input.GetAxis("Body Lean") > 0.5f) || (Input.GetAxis("Body Lean 2") > 0.5f) || (InputManager.GetButton("DPR", 1) || InputManager.GetButton("DPR", 2)))
                {
                    if (GUINavegation.paused)
                    {
                        return;
                    }
                    bodyLeanZero = false;
                    navRef++;
                    if (rated)
                    {
                        if (GUISettingss.isOnReplay)
                        {
                            if (navRef > 3)
                            {
                                navRef = 3;
                            }
                        }
                        else
                        {
                            if (navRef > 2)
                            {
                                navRef = 2;
                            }
                            if (!GUISettingss.replay)
                            {
                                if ((navRef == 0) || (navRef == 1))
                                {
                                    navRef = 2;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (navRef > 15)
                        {
                            navRef = 15;
                        }
                    }
                }
            }
            // Confirm, by Brake or the A button on either controller, acts on the focused slot.
            if ((Input.GetButtonDown("Brake")) || (InputManager.GetButtonDown("A", 1) || InputManager.GetButtonDown("A", 2)))
            {
                if (GUINavegation.paused)
                {
                    return;
                }
                // On a track needing a newer version, confirm opens the Settings scene; the slot
                // checks below still run in this frame.
                if (GUISettingss.isTrackOfNewVersion)
                {
                    Application.LoadLevel("Settings");
                }
                // Restart clears finish and timing state. Multiplayer reloads the Game scene;
                // otherwise LevelControl restarts in place. navRef is left at 0, and the fallback
                // clamp at the end of this block turns it into 2.
                if (navRef == 0)
                {
                    timecheck = false;
                    videoSaved = false;
                    startCounting = false;
                    GUISettingss.isEndReached = false;
                    timer = 0f;
                    if (GUISettingss.multiplayer)
                    {
                        UIAbout.coincharged = false;
                        Application.LoadLevel("Game");
                    }
                    else
                    {
                        this.StartCoroutine(gameManager.RestartLevel());
                    }
                    isTimeBeaten = false;
                }
                // Replay is offered only before a video has been saved. It prepares the level for
                // playback, marks replay mode and restarts recorder playback after a one-second
                // stop, then returns at once.
                if ((navRef == 1) && !videoSaved)
                {
                    videoSaved = false;
                    startCounting = false;
                    this.StartCoroutine(gameManager.PrepareForReplay());
                    isTimeBeaten = false;
                    GUISettingss.isOnReplay = true;
                    this.StartCoroutine(StopPlay(true));
                    return;
                }
                // During a replay, slot 2 toggles the recorder between playing (resumed from a
                // pause or stop) and paused.
                if (GUISettingss.isOnReplay && (navRef == 2))
                {
                    if (Recorder.Instance.IsPause || Recorder.Instance.IsStopping)
                    {
                        Recorder.Instance.StartPlayback(true);
                    }
                    else
                    {
                        Recorder.Instance.PausePlayBack();
                    }
                }
                // Next Track sits at slot 3 during a replay, at slot 2 otherwise, and at slot 1 in
                // the box shown after a video is saved.
                if ((GUISettingss.isOnReplay && (navRef == 3)) || ((!GUISettingss.isOnReplay && (navRef == 2)) || (videoSaved && (navRef == 1))))
                {
                    GoToNextTrack();
                    return;
                }
                else
                {
                    // A confirmed star slot sends its rating, so navRef 13 sends 3. Any other slot
                    // is pulled back into 1..2 so that focus lands on a visible button.
                    if (!rated && navRef > 10 && navRef < 16)
                    {
                        this.StartCoroutine(SetRating(navRef - 10));
                    }
                    else
                    {
                        if (navRef > 2)
                        {
                            navRef = 2;
                        }
                        if (navRef < 1)
                        {
                            navRef = 2;
                        }
                    }
                }
            }
        }
        // The title follows camera-ready edges. When the camera becomes ready the title shows 'GO'
        // and is cleared 12 seconds later. If the camera stops being ready after that first time,
        // 'Ready' returns.
        if (GUISettingss.isCameraReady && !prevcamReady)
        {
            titlestate = "GO";
            firstpass = false;
            this.StartCoroutine(this.TimedTitleChange("", 12f));
        }
        if (!GUISettingss.isCameraReady && prevcamReady && !firstpass)
        {
            titlestate = "Ready";
        }
        // Must run last so the next frame compares against this frame's state; the paused returns
        // above skip it.
        prevcamReady = GUISettingss.isCameraReady;
    }

    /// <summary>
    /// Advances GUISettingss.listIndex through the track list of the current type, wrapping to the
    /// start, then reloads the Game scene with the new trackName. For example, with four online
    /// tracks and index 3, the index becomes 4, reaches supLimit and wraps to 0.
    /// </summary>
    public virtual void GoToNextTrack()
    {
        timecheck = false;
        GUISettingss.listIndex++;
        supLimit = 0;
        // Any type other than original, online or PS3 uses the custom list.
        if (GUISettingss.trackType == Track.ORIGINAL_TYPE)
        {
            supLimit = GUISettingss.trackList.Length;
        }
        else
        {
            if (GUISettingss.trackType == Track.ONLINE_TYPE)
            {
                supLimit = GUISettingss.onlineTrackList.Length;
            }
            else
            {
                if (GUISettingss.trackType == Track.PS3_TYPE)
                {
                    supLimit = GUISettingss.ps3TrackList.Length;
                }
                else
                {
                    supLimit = GUISettingss.customTrackList.Length;
                }
            }
        }
        if (GUISettingss.listIndex >= supLimit)
        {
            GUISettingss.listIndex = 0;
        }
        // The name at the wrapped index becomes GUISettingss.trackName for the scene load below.
        if (GUISettingss.trackType == Track.ORIGINAL_TYPE)
        {
            GUISettingss.trackName = GUISettingss.trackList[GUISettingss.listIndex];
        }
        else
        {
            if (GUISettingss.trackType == Track.ONLINE_TYPE)
            {
                GUISettingss.trackName = GUISettingss.onlineTrackList[GUISettingss.listIndex];
            }
            else
            {
                if (GUISettingss.trackType == Track.PS3_TYPE)
                {
                    GUISettingss.trackName = GUISettingss.ps3TrackList[GUISettingss.listIndex];
                }
                else
                {
                    GUISettingss.trackName = GUISettingss.customTrackList[GUISettingss.listIndex];
                }
            }
        }
        // These static flags keep their values through the scene load, so they are reset here for
        // the new race.
        GUISettingss.isEndReached = false;
        GUISettingss.firstTime = false;
        UIAbout.coincharged = false;
        Application.LoadLevel("Game");
    }

    /// <summary>
    /// Draws the HUD in layers. If the track needs a newer version, the update window replaces
    /// everything else. Otherwise it draws the timer labels and title, the instructions card before
    /// the camera is ready, and the end menu after the finish. In VR all drawing goes to
    /// capturedGUI on repaint events only, so IMGUI clicks are not processed there and menu choices
    /// come through navRef from Update.
    /// </summary>
    public virtual void OnGUI()
    {
        if (GUISettingss.vr)
        {
            // Only the repaint pass draws into the texture, which is cleared to transparent each
            // time; layout and input events return early.
            if (Event.current.type == EventType.Repaint)
            {
                RenderTexture.active = capturedGUI;
                GL.Clear(false, true, new Color(0, 0, 0, 0));
            }
            else
            {
                return;
            }
            // VR uses an identity matrix and a fixed 1024x1024 canvas.
            GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0f, new Vector3(0, 1, 0)), new Vector3(1, 1, 1));
            maxwidth = 1024f;
            maxheight = 1024f;
            halfmaxwidth = 512f;
        }
        else
        {
            // Narrow or mobile screens are laid out GUISettingss.widthLimit units wide and scaled
            // down uniformly. With a limit of 1600 on an 800x450 screen, the scale is 0.5 and the
            // canvas is 1600x900.
            if ((Screen.width < GUISettingss.widthLimit) || isMobile)
            {
                maxwidth = GUISettingss.widthLimit;
                halfmaxwidth = GUISettingss.widthLimit * 0.5f;
                maxheight = GUISettingss.widthLimit * Screen.height / Screen.width;
                GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0f, new Vector3(0, 1, 0)), new Vector3((float)Screen.width / GUISettingss.widthLimit, (float)Screen.width / GUISettingss.widthLimit, 1));
            }
            else
            {
                // Wider screens use the screen size as the canvas.
                maxwidth = Screen.width;
                halfmaxwidth = Screen.width * 0.5f;
                maxheight = Screen.height;
            }
        }
        // A track needing a newer version replaces all other HUD drawing with the draggable update
        // window.
        if (GUISettingss.isTrackOfNewVersion)
        {
            GUI.skin = windowSkin;
            loadErrorRect = GUI.Window(50, loadErrorRect, new GUI.WindowFunction(this.DisplayLoadingErrorWindow), LanguageManager.GetText("New Version Required"));
        }
        else
        {
            GUI.skin = normalSkin;
            // Timer labels are hidden while saving video, during replays and in VR, and appear
            // only in game mode 0.
            if (!VideoControl.saveVideo && !GUISettingss.isOnReplay && !GUISettingss.vr)
            {
                if (GUISettingss.gameMode == 0)
                {
                    GUI.Label(new Rect(20f, maxheight - 40f, 250f, 20f), LanguageManager.GetText("Time:") + " " + FormatTime(timer), timerStyleHD);
                }
                // The best time appears only when a stored time exists, that is, when it is below
                // 6000.
                if (bestTime < 6000f && GUISettingss.gameMode == 0)
                {
                    GUI.Label(new Rect(maxwidth - 270f, maxheight - 40f, 250f, 20f), LanguageManager.GetText("Best:") + " " + FormatTime(bestTime), timerStyle2HD);
                }
            }
            // The title label shows the current titlestate whenever it is non-empty.
            if (!GUISettingss.vr && GUISettingss.gameMode == 0 && titlestate != "")
            {
                GUI.Label(new Rect(halfmaxwidth - 300f, maxheight - 40f, 600f, 20f), LanguageManager.GetText(titlestate), trackStyleHD);
            }
            // The instructions card shows until the camera is ready or the player dismisses it.
            // Its layout depends on the platform: VR with XRI, other PS3 mode, mobile, or desktop.
            if (!GUISettingss.isCameraReady && !isInstructionsGone)
            {
                if (GUISettingss.ps3)
                {
                    GUI.skin = normalSkin;
                    if (GUISettingss.vr && InputManager.xri)
                    {
                        GUI.Box(new Rect(halfmaxwidth - 400f, maxheight * 0.5f - 240f, 800f, 480f), instructionsVR);
                        GUI.Label(new Rect(halfmaxwidth - 100f, maxheight * 0.5f - 200f, 200f, 60f), LanguageManager.GetText("Instructions"), trackStyleHD);
                        // Font size and alignment are changed on the shared aloneSkin and set back
                        // to size 0 and upper-left after the labels.
                        GUI.skin = aloneSkin;
                        GUI.skin.label.fontSize = 20;
                        GUI.skin.label.alignment = TextAnchor.MiddleRight;
                        GUI.Label(new Rect(halfmaxwidth - 360f, maxheight * 0.5f - 145f, 150f, 60f), LanguageManager.GetText("Brake"));
                        GUI.Label(new Rect(halfmaxwidth - 360f, maxheight * 0.5f - 80f, 150f, 60f), LanguageManager.GetText("Pause") + " / " + LanguageManager.GetText("Menu"));
                        GUI.Label(new Rect(halfmaxwidth - 360f, maxheight * 0.5f - 15f, 150f, 60f), LanguageManager.GetText("Forward"));
                        GUI.Label(new Rect(halfmaxwidth - 360f, maxheight * 0.5f + 50f, 150f, 60f), LanguageManager.GetText("Reverse"));
                        GUI.skin.label.alignment = TextAnchor.UpperLeft;
                        GUI.Label(new Rect(halfmaxwidth + 190f, maxheight * 0.5f - 120f, 150f, 60f), LanguageManager.GetText("Lean Front"));
                        GUI.Label(new Rect(halfmaxwidth + 190f, maxheight * 0.5f - 70f, 150f, 60f), LanguageManager.GetText("Lean Back"));
                        GUI.Label(new Rect(halfmaxwidth + 190f, maxheight * 0.5f - 20f, 150f, 60f), LanguageManager.GetText("Restart"));
                        GUI.skin.label.fontSize = 0;
                    }
                    else
                    {
                        // Outside XRI, VR raises the PS3 card by 240 units to fit the VR canvas.
                        int heightPlus = 0;
                        if (GUISettingss.vr)
                        {
                            heightPlus = -240;
                        }
                        GUI.Box(new Rect(halfmaxwidth - 400f, maxheight * 0.5f - 240f + heightPlus, 800f, 480f), instructionsPS3);
                        GUI.Label(new Rect(halfmaxwidth - 100f, maxheight * 0.5f - 200f + heightPlus, 200f, 60f), LanguageManager.GetText("Instructions"), trackStyleHD);
                        GUI.skin = aloneSkin;
                        GUI.skin.label.fontSize = 20;
                        GUI.skin.label.alignment = TextAnchor.MiddleRight;
                        GUI.Label(new Rect(halfmaxwidth - 390f, maxheight * 0.5f - 50f + heightPlus, 150f, 60f), LanguageManager.GetText("Lean Front"));
                        GUI.Label(new Rect(halfmaxwidth - 390f, maxheight * 0.5f + 7f + heightPlus, 150f, 60f), LanguageManager.GetText("Lean Back"));
                        GUI.skin.label.alignment = TextAnchor.MiddleCenter;
                        GUI.Label(new Rect(halfmaxwidth - 40f, maxheight * 0.5f + 120f + heightPlus, 200f, 60f), LanguageManager.GetText("Camera"));
                        GUI.skin.label.alignment = TextAnchor.UpperLeft;
                        GUI.Label(new Rect(halfmaxwidth + 235f, maxheight * 0.5f - 125f + heightPlus, 145f, 60f), LanguageManager.GetText("Pause") + " / " + LanguageManager.GetText("Menu"));
                        GUI.Label(new Rect(halfmaxwidth + 235f, maxheight * 0.5f - 95f + heightPlus, 145f, 60f), LanguageManager.GetText("Forward"));
                        GUI.Label(new Rect(halfmaxwidth + 235f, maxheight * 0.5f - 65f + heightPlus, 145f, 60f), LanguageManager.GetText("Reverse"));
                        GUI.Label(new Rect(halfmaxwidth + 235f, maxheight * 0.5f - 35f + heightPlus, 145f, 60f), LanguageManager.GetText("Brake"));
                        GUI.skin.label.fontSize = 0;
                    }
                }
                else if (isMobile)
                {
                    GUI.skin = normalSkin;
                    GUI.Box(new Rect(halfmaxwidth - 400f, maxheight * 0.5f - 240f, 800f, 480f), instructionsMobile);
                    GUI.Label(new Rect(halfmaxwidth - 100f, maxheight * 0.5f - 200f, 200f, 60f), LanguageManager.GetText("Instructions"), trackStyleHD);
                    GUI.skin = aloneSkin;
                    GUI.skin.label.fontSize = 20;
                    GUI.skin.label.alignment = TextAnchor.MiddleCenter;
                    GUI.Label(new Rect(halfmaxwidth - 100f, maxheight * 0.5f - 128f, 200f, 60f), LanguageManager.GetText("Zoom Out"));
                    GUI.Label(new Rect(halfmaxwidth - 75f, maxheight * 0.5f + 140f, 150f, 60f), LanguageManager.GetText("Brake"));
                    GUI.skin.label.alignment = TextAnchor.MiddleRight;
                    GUI.Label(new Rect(halfmaxwidth - 340f, maxheight * 0.5f - 45f, 150f, 60f), LanguageManager.GetText("Retire"));
                    // With inverted controls, the left and right caption pairs swap places.
                    if (GUISettingss.invertControls)
                    {
                        GUI.Label(new Rect(halfmaxwidth - 390f, maxheight * 0.5f + 55f, 200f, 100f), LanguageManager.GetText("Reverse") + "\n" + LanguageManager.GetText("Forward"));
                    }
                    else
                    {
                        GUI.Label(new Rect(halfmaxwidth - 390f, maxheight * 0.5f + 55f, 200f, 100f), LanguageManager.GetText("Lean Back") + "\n" + LanguageManager.GetText("Lean Front"));

                    }
                    GUI.skin.label.alignment = TextAnchor.UpperLeft;
                    GUI.Label(new Rect(halfmaxwidth + 188f, maxheight * 0.5f - 45f, 200f, 60f), LanguageManager.GetText("Restart"));
                    if (GUISettingss.invertControls)
                    {
                        GUI.Label(new Rect(halfmaxwidth + 188f, maxheight * 0.5f + 55f, 200f, 100f), LanguageManager.GetText("Lean Back") + "\n" + LanguageManager.GetText("Lean Front"));
                    }
                    else
                    {
                        GUI.Label(new Rect(halfmaxwidth + 188f, maxheight * 0.5f + 55f, 200f, 100f), LanguageManager.GetText("Reverse") + "\n" + LanguageManager.GetText("Forward"));
                    }
                    GUI.skin.label.fontSize = 0;
                }
                else
                {
                    GUI.skin = normalSkin;
                    GUI.Box(new Rect(halfmaxwidth - 400f, maxheight * 0.5f - 240f, 800f, 500f), instructionsImage);
                    GUI.Label(new Rect(halfmaxwidth - 100f, maxheight * 0.5f - 200f, 200f, 60f), LanguageManager.GetText("Instructions"), trackStyleHD);
                    GUI.skin = aloneSkin;
                    GUI.skin.label.fontSize = 20;
                    GUI.Label(new Rect(halfmaxwidth + 285f, maxheight * 0.5f + 45f, 150f, 60f), LanguageManager.GetText("Forward"));
                    GUI.Label(new Rect(halfmaxwidth + 285f, maxheight * 0.5f + 75f, 150f, 60f), LanguageManager.GetText("Lean Front"));
                    GUI.Label(new Rect(halfmaxwidth + 180f, maxheight * 0.5f + 150f, 150f, 60f), LanguageManager.GetText("Reverse"));
                    GUI.skin.label.alignment = TextAnchor.MiddleCenter;
                    GUI.Label(new Rect(halfmaxwidth - 90f, maxheight * 0.5f + 150f, 150f, 60f), LanguageManager.GetText("Brake"));
                    GUI.Label(new Rect(halfmaxwidth + 20f, maxheight * 0.5f + 150f, 150f, 60f), LanguageManager.GetText("Lean Back"));
                    GUI.Label(new Rect(halfmaxwidth - 150f, maxheight * 0.5f - 145f, 150f, 60f), LanguageManager.GetText("Restart"));
                    GUI.Label(new Rect(halfmaxwidth - 250f, maxheight * 0.5f - 145f, 150f, 60f), LanguageManager.GetText("Player 1"));
                    GUI.Label(new Rect(halfmaxwidth - 25f, maxheight * 0.5f - 145f, 150f, 60f), LanguageManager.GetText("Player 2"));
                    GUI.skin.label.alignment = TextAnchor.MiddleRight;
                    GUI.Label(new Rect(halfmaxwidth - 435f, maxheight * 0.5f - 77f, 150f, 60f), LanguageManager.GetText("Retire"));
                    GUI.Label(new Rect(halfmaxwidth - 435f, maxheight * 0.5f + 15f, 150f, 60f), LanguageManager.GetText("Camera"));
                    GUI.skin.label.alignment = TextAnchor.UpperLeft;
                    GUI.skin.label.fontSize = 0;
                }
            }
            // End-of-race drawing. The first branch handles the menu while a replay is running;
            // the other draws the result message, triggers the best-time save and shows the first
            // end menu.
            if (GUISettingss.isEndReached)
            {
                // Width of the Next Track button and of the post-save pair; it is 150, or 180 when
                // the language setting is 6.
                int offset = 150;
                if (GUISettingss.defaultLanguage == 6)
                {
                    offset = 180;
                }
                if (GUISettingss.replay && GUISettingss.isOnReplay)
                {
                    // While a video is being saved no menu is drawn. Once the recorder reports
                    // that playback has ended, videoSaved switches to the post-save box.
                    if (VideoControl.saveVideo)
                    {
                        if (Recorder.Instance.IsPlaybackEnded)
                        {
                            videoSaved = true;
                        }
                    }
                    else
                    {
                        if (videoSaved)
                        {
                            // In VR the box and its grids are raised by 200 units.
                            int heightOffset = 0;
                            if (GUISettingss.vr)
                            {
                                heightOffset = -200;
                            }
                            GUI.Box(new Rect(halfmaxwidth - 200f, maxheight * 0.5f - 100f + heightOffset, 400f, 200f), "");
                            if (!GUISettingss.ps3)
                            {
                                GUI.skin = leftSkin;
                                // Restart here also restarts recorder playback before the usual
                                // reset.
                                if (GUI.Button(new Rect(halfmaxwidth - offset, maxheight * 0.5f - 30f, offset, 60f), LanguageManager.GetText("Restart")))
                                {
                                    timecheck = false;
                                    videoSaved = false;
                                    Recorder.Instance.StartPlayback(true);
                                    startCounting = false;
                                    GUISettingss.isEndReached = false;
                                    timer = 0f;
                                    if (GUISettingss.multiplayer)
                                    {
                                        UIAbout.coincharged = false;
                                        Application.LoadLevel("Game");
                                    }
                                    else
                                    {
                                        this.StartCoroutine(gameManager.RestartLevel());
                                    }
                                    isTimeBeaten = false;
                                }
                                GUI.skin = rightSkin;
                                if (GUI.Button(new Rect(halfmaxwidth + 0f, maxheight * 0.5f - 30f, offset, 60f), LanguageManager.GetText("Next Track")))
                                {
                                    GoToNextTrack();
                                }
                            }
                            else
                            {
                                GUI.skin = leftSkin;
                                // Each one-cell SelectionGrid is passed navRef minus its slot, so
                                // its cell is highlighted only when navRef equals that slot. A
                                // click returns 0, which sets navRef to the slot; otherwise the
                                // value comes back unchanged. Here Restart is slot 0 and Next
                                // Track slot 1.
                                navRef = GUI.SelectionGrid(new Rect(halfmaxwidth - offset, maxheight * 0.5f - 30f + heightOffset, offset, 60f), navRef, new string[] { LanguageManager.GetText("Restart") }, 1);
                                GUI.skin = rightSkin;
                                navRef = 1 + GUI.SelectionGrid(new Rect(halfmaxwidth + 0f, maxheight * 0.5f - 30f + heightOffset, offset, 60f), navRef - 1, new string[] { LanguageManager.GetText("Next Track") }, 1);
                            }
                        }
                        else
                        {
                            // Pointer layout during a replay: Restart, Save Video above Replay,
                            // Play or Pause, and Next Track along the bottom edge.
                            if (!GUISettingss.ps3)
                            {
                                GUI.skin = leftSkin;
                                if (GUI.Button(new Rect(halfmaxwidth - 300f, maxheight - 60f, 151f, 60f), LanguageManager.GetText("Restart")))
                                {
                                    timecheck = false;
                                    videoSaved = false;
                                    startCounting = false;
                                    GUISettingss.isEndReached = false;
                                    timer = 0f;
                                    if (GUISettingss.multiplayer)
                                    {
                                        UIAbout.coincharged = false;
                                        Application.LoadLevel("Game");
                                    }
                                    else
                                    {
                                        this.StartCoroutine(gameManager.RestartLevel());
                                    }
                                    isTimeBeaten = false;
                                }
                                GUI.skin = centralSkin;
                                // Save Video and Replay share one handler, and
                                // VideoControl.saveVideo records which of the two was pressed.
                                bool saveVideo = GUI.Button(new Rect(halfmaxwidth - 150f, maxheight - 120f, 151f, 60f), LanguageManager.GetText("Save Video"));
                                if (GUI.Button(new Rect(halfmaxwidth - 150f, maxheight - 60f, 151f, 60f), LanguageManager.GetText("Replay")) || saveVideo)
                                {
                                    VideoControl.saveVideo = saveVideo;
                                    videoSaved = false;
                                    startCounting = false;
                                    this.StartCoroutine(gameManager.PrepareForReplay());
                                    isTimeBeaten = false;
                                    GUISettingss.isOnReplay = true;
                                    // StopPlay halts the recorder, waits one second, then plays it
                                    // back with sound.
                                    this.StartCoroutine(StopPlay(true));
                                }
                                // The third button follows the recorder state: Play when paused or
                                // stopping, Pause otherwise.
                                if (Recorder.Instance.IsPause || Recorder.Instance.IsStopping)
                                {
                                    if (GUI.Button(new Rect(halfmaxwidth - 0f, maxheight - 60f, 151f, 60f), LanguageManager.GetText("Play")))
                                    {
                                        Recorder.Instance.StartPlayback(true);
                                    }
                                }
                                else
                                {
                                    if (GUI.Button(new Rect(halfmaxwidth - 0f, maxheight - 60f, 151f, 60f), LanguageManager.GetText("Pause")))
                                    {
                                        Recorder.Instance.PausePlayBack();
                                    }
                                }
                                GUI.skin = rightSkin;
                                if (GUI.Button(new Rect(halfmaxwidth + 150f, maxheight - 60f, offset, 60f), LanguageManager.GetText("Next Track")))
                                {
                                    GoToNextTrack();
                                }
                            }
                            else
                            {
                                if (GUISettingss.vr)
                                {
                                    // While the pause menu is open the grids are drawn disabled;
                                    // GUI.enabled is restored after the last one.
                                    if (GUINavegation.paused)
                                    {
                                        GUI.enabled = false;
                                    }
                                    GUI.skin = leftSkin;
                                    // Slots 0-3 in order are Restart, Replay, Play/Pause and Next
                                    // Track; the VR row sits 60 units higher than the non-VR one.
                                    navRef = GUI.SelectionGrid(new Rect(halfmaxwidth - 300f, maxheight - 120f, 151f, 60f), navRef, new string[] { LanguageManager.GetText("Restart") }, 1);
                                    GUI.skin = centralSkin;
                                    navRef = 1 + GUI.SelectionGrid(new Rect(halfmaxwidth - 150f, maxheight - 120f, 151f, 60f), navRef - 1, new string[] { LanguageManager.GetText("Replay") }, 1);
                                    if (Recorder.Instance.IsPause || Recorder.Instance.IsStopping)
                                    {
                                        navRef = 2 + GUI.SelectionGrid(new Rect(halfmaxwidth - 0f, maxheight - 120f, 151f, 60f), navRef - 2, new string[] { LanguageManager.GetText("Play") }, 1);
                                    }
                                    else
                                    {
                                        navRef = 2 + GUI.SelectionGrid(new Rect(halfmaxwidth - 0f, maxheight - 120f, 151f, 60f), navRef - 2, new string[] { LanguageManager.GetText("Pause") }, 1);
                                    }
                                    GUI.skin = rightSkin;
                                    navRef = 3 + GUI.SelectionGrid(new Rect(halfmaxwidth + 150f, maxheight - 120f, offset, 60f), navRef - 3, new string[] { LanguageManager.GetText("Next Track") }, 1);
                                    GUI.enabled = true;
                                }
                                else
                                {
                                    if (GUINavegation.paused)
                                    {
                                        GUI.enabled = false;
                                    }
                                    GUI.skin = leftSkin;
                                    navRef = GUI.SelectionGrid(new Rect(halfmaxwidth - 300f, maxheight - 60f, 151f, 60f), navRef, new string[] { LanguageManager.GetText("Restart") }, 1);
                                    GUI.skin = centralSkin;
                                    navRef = 1 + GUI.SelectionGrid(new Rect(halfmaxwidth - 150f, maxheight - 60f, 151f, 60f), navRef - 1, new string[] { LanguageManager.GetText("Replay") }, 1);
                                    if (Recorder.Instance.IsPause || Recorder.Instance.IsStopping)
                                    {
                                        navRef = 2 + GUI.SelectionGrid(new Rect(halfmaxwidth - 0f, maxheight - 60f, 151f, 60f), navRef - 2, new string[] { LanguageManager.GetText("Play") }, 1);
                                    }
                                    else
                                    {
                                        navRef = 2 + GUI.SelectionGrid(new Rect(halfmaxwidth - 0f, maxheight - 60f, 151f, 60f), navRef - 2, new string[] { LanguageManager.GetText("Pause") }, 1);
                                    }
                                    GUI.skin = rightSkin;
                                    navRef = 3 + GUI.SelectionGrid(new Rect(halfmaxwidth + 149f, maxheight - 60f, offset, 60f), navRef - 3, new string[] { LanguageManager.GetText("Next Track") }, 1);
                                    GUI.enabled = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Non-replay end screen. VR raises the block by 190 units, and game mode 2
                    // raises it by another 35.
                    int heightOffset = 0;
                    if (GUISettingss.vr)
                    {
                        heightOffset = -190;
                    }
                    if (GUISettingss.gameMode == 2)
                    {
                        heightOffset -= 35;
                    }
                    if (showEndButtons)
                    {
                        // DisplayMessage text sits above the buttons, in messageSTyle.
                        GUI.Label(new Rect(halfmaxwidth - 200f, maxheight - 130f + heightOffset, 400f, 300f), DisplayMessage(), messageSTyle);
                    }
                    if (GUISettingss.gameMode == 0)
                    {
                        // Started on every OnGUI call while the finish shows, but timecheck lets
                        // only the first call save and query.
                        this.StartCoroutine(UpdateTrackTime());
                    }
                    // With replays disabled only Restart and Next Track are drawn. Shifting each
                    // 75 units inward centres the pair: Restart spans halfmaxwidth-150 to
                    // halfmaxwidth+1, and Next Track starts at halfmaxwidth.
                    int offsetReplay = 0;
                    if (!GUISettingss.replay)
                    {
                        offsetReplay = 75;
                    }
                    if (GUISettingss.ps3)
                    {
                        if (GUINavegation.paused)
                        {
                            GUI.enabled = false;
                        }
                        GUI.skin = leftSkin;
                        // PS3 slots are 0 Restart, 1 Replay when replays are enabled, and 2 Next
                        // Track.
                        navRef = GUI.SelectionGrid(new Rect(halfmaxwidth - 225f + offsetReplay, maxheight - 60f + heightOffset, 151f, 60f), navRef, new string[] { LanguageManager.GetText("Restart") }, 1);
                        if (GUISettingss.replay)
                        {
                            GUI.skin = centralSkin;
                            navRef = 1 + GUI.SelectionGrid(new Rect(halfmaxwidth - 75f, maxheight - 60f + heightOffset, 151f, 60f), navRef - 1, new string[] { LanguageManager.GetText("Replay") }, 1);
                        }
                        GUI.skin = rightSkin;
                        navRef = 2 + GUI.SelectionGrid(new Rect(halfmaxwidth + 75f - offsetReplay, maxheight - 60f + heightOffset, offset, 60f), navRef - 2, new string[] { LanguageManager.GetText("Next Track") }, 1);
                        GUI.enabled = true;
                    }
                    else
                    {
                        GUI.skin = leftSkin;
                        if (GUI.Button(new Rect(halfmaxwidth - 225f + offsetReplay, maxheight - 60f + heightOffset, 151f, 60f), LanguageManager.GetText("Restart")))
                        {
                            timecheck = false;
                            videoSaved = false;
                            startCounting = false;
                            GUISettingss.isEndReached = false;
                            timer = 0f;
                            if (GUISettingss.multiplayer)
                            {
                                UIAbout.coincharged = false;
                                Application.LoadLevel("Game");
                            }
                            else
                            {
                                this.StartCoroutine(gameManager.RestartLevel());
                            }
                            isTimeBeaten = false;
                        }
                        if (GUISettingss.replay)
                        {
                            GUI.skin = centralSkin;
                            // Save Video sits 60 units above Replay.
                            bool saveVideo = GUI.Button(new Rect(halfmaxwidth - 75f, maxheight - 120f + heightOffset, 151f, 60f), LanguageManager.GetText("Save Video"));
                            if (GUI.Button(new Rect(halfmaxwidth - 75f, maxheight - 60f + heightOffset, 151f, 60f), LanguageManager.GetText("Replay")) || saveVideo)
                            {
                                VideoControl.saveVideo = saveVideo;
                                videoSaved = false;
                                startCounting = false;
                                this.StartCoroutine(gameManager.PrepareForReplay());
                                isTimeBeaten = false;
                                GUISettingss.isOnReplay = true;
                                this.StartCoroutine(StopPlay(true));
                            }
                        }
                        GUI.skin = rightSkin;
                        if (GUI.Button(new Rect(halfmaxwidth + 75f - offsetReplay, maxheight - 60f + heightOffset, offset, 60f), LanguageManager.GetText("Next Track")))
                        {
                            GoToNextTrack();
                        }
                    }

                    // The rating row shows for online tracks in game modes 0 and 1 unless the last
                    // rating request failed. The star boxes are always drawn; the prompt and the
                    // clickable or selectable cells appear only while unrated.
                    if ((rating > -1f) && (GUISettingss.trackType == Track.ONLINE_TYPE) && (GUISettingss.gameMode < 2))
                    {
                        if (!rated)
                        {
                            GUI.Label(new Rect(halfmaxwidth - 57f, maxheight * 0.5f + 60f, 200f, 30f), LanguageManager.GetText("Rate this Track"));

                        }
                        GUI.skin = emptySkin;
                        GUI.Box(new Rect(halfmaxwidth - 75f, maxheight * 0.5f + 90f, 30f, 30f), stars[0]);
                        GUI.Box(new Rect(halfmaxwidth - 45f, maxheight * 0.5f + 90f, 30f, 30f), stars[1]);
                        GUI.Box(new Rect(halfmaxwidth - 15f, maxheight * 0.5f + 90f, 30f, 30f), stars[2]);
                        GUI.Box(new Rect(halfmaxwidth + 15f, maxheight * 0.5f + 90f, 30f, 30f), stars[3]);
                        GUI.Box(new Rect(halfmaxwidth + 45f, maxheight * 0.5f + 90f, 30f, 30f), stars[4]);

                        if (GUISettingss.ps3)
                        {

                            if (!rated)
                            {
                                // Star cells are drawn only while focus is on the star row; slots
                                // 11-15 map to one to five stars.
                                if ((navRef > 10) && (navRef < 16))
                                {
                                    GUI.skin = emptySkinPS3;
                                    navRef = 11 + GUI.SelectionGrid(new Rect(halfmaxwidth - 75f, maxheight * 0.5f + 90f, 30f, 30f), navRef - 11, new string[] { "" }, 1);
                                    navRef = 12 + GUI.SelectionGrid(new Rect(halfmaxwidth - 45f, maxheight * 0.5f + 90f, 30f, 30f), navRef - 12, new string[] { "" }, 1);
                                    navRef = 13 + GUI.SelectionGrid(new Rect(halfmaxwidth - 15f, maxheight * 0.5f + 90f, 30f, 30f), navRef - 13, new string[] { "" }, 1);
                                    navRef = 14 + GUI.SelectionGrid(new Rect(halfmaxwidth + 15f, maxheight * 0.5f + 90f, 30f, 30f), navRef - 14, new string[] { "" }, 1);
                                    navRef = 15 + GUI.SelectionGrid(new Rect(halfmaxwidth + 45f, maxheight * 0.5f + 90f, 30f, 30f), navRef - 15, new string[] { "" }, 1);
                                }
                            }

                        }
                        else
                        {
                            if (!rated)
                            {
                                // Transparent buttons laid over the star boxes send ratings of one
                                // to five stars.
                                GUI.skin = emptySkin;
                                if (GUI.Button(new Rect(halfmaxwidth - 75f, maxheight * 0.5f + 90f, 30f, 30f), ""))
                                {
                                    this.StartCoroutine(SetRating(1));
                                }
                                if (GUI.Button(new Rect(halfmaxwidth - 45f, maxheight * 0.5f + 90f, 30f, 30f), ""))
                                {
                                    this.StartCoroutine(SetRating(2));
                                }
                                if (GUI.Button(new Rect(halfmaxwidth - 15f, maxheight * 0.5f + 90f, 30f, 30f), ""))
                                {
                                    this.StartCoroutine(SetRating(3));
                                }
                                if (GUI.Button(new Rect(halfmaxwidth + 15f, maxheight * 0.5f + 90f, 30f, 30f), ""))
                                {
                                    this.StartCoroutine(SetRating(4));
                                }
                                if (GUI.Button(new Rect(halfmaxwidth + 45f, maxheight * 0.5f + 90f, 30f, 30f), ""))
                                {
                                    this.StartCoroutine(SetRating(5));
                                }
                            }
                        }
                    }
                }
            }
        }
        // The captured texture is handed to guiNav, and the active render target is reset to the
        // default.
        if (GUISettingss.vr)
        {
            guiNav.OnGUItoTex();
            RenderTexture.active = null;
        }
    }

    /// <summary>
    /// Body of the update window: a message and an Ok button that opens the Settings scene.
    /// GUI.DragWindow lets the whole window be dragged, and the moved rect is kept in
    /// loadErrorRect.
    /// </summary>
    public virtual void DisplayLoadingErrorWindow(int windowID)
    {
        GUI.Label(new Rect(20f, 50f, 360f, 200f), LanguageManager.GetText("Please Update"));
        if (GUI.Button(new Rect(150f, 120f, 100f, 60f), "Ok"))
        {
            Application.LoadLevel("Settings");
        }
        GUI.DragWindow();
    }

    /// <summary>
    /// Formats a number of seconds as minutes:seconds:hundredths, each at least two digits. For
    /// example, 75.5 gives 1 minute, 15 seconds and 50 hundredths, '01:15:50'. The hundredths are
    /// truncated, not rounded.
    /// </summary>
    public virtual string FormatTime(float dataTime)
    {
        minutes = (int)(dataTime * (1f / 60f));
        seconds = (int)(dataTime % 60f);
        fracSec = (int)((dataTime - Mathf.Floor(dataTime)) * 100f);
        return string.Format("{0:00}:{1:00}:{2:00}", minutes, seconds, fracSec);
    }

    /// <summary>
    /// Result text for the end screen, by game mode. Mode 0 shows the new personal best when beaten
    /// and the online best line otherwise; mode 1 shows a congratulation; mode 2 shows winner or
    /// loser from EndSensor.winner. Any other case returns an empty string.
    /// </summary>
    public virtual string DisplayMessage()
    {
        if (GUISettingss.gameMode == 0)
        {
            if (isTimeBeaten)
            {
                return LanguageManager.GetText("Track Completed") + "\n" + LanguageManager.GetText("Best Time") + " " + FormatTime(timer);
            }
            else
            {
                return LanguageManager.GetText("Track Completed") + "\n" + bestonline;
            }
        }
        else
        {
            if (GUISettingss.gameMode == 1)
            {
                return LanguageManager.GetText("Track Completed") + "\n" + LanguageManager.GetText("Congratulations!");
            }
            else
            {
                if (GUISettingss.gameMode == 2)
                {
                    if (GUISettingss.vr)
                    {
                        if (EndSensor.winner == 1)
                        {
                            return LanguageManager.GetText("Winner");
                        }
                        if (EndSensor.winner == 2)
                        {
                            return LanguageManager.GetText("Loser");
                        }
                    }
                    else
                    {
                        // Outside VR both players' results are stacked six newlines apart, winner
                        // first when EndSensor.winner is 1.
                        if (EndSensor.winner == 1)
                        {
                            return LanguageManager.GetText("Winner") + "\n\n\n\n\n\n" + LanguageManager.GetText("Loser");
                        }
                        if (EndSensor.winner == 2)
                        {
                            return LanguageManager.GetText("Loser") + "\n\n\n\n\n\n" + LanguageManager.GetText("Winner");
                        }
                    }
                }
                return "";
            }
        }
    }
    /// <summary>
    /// Finds this track in GUISettingss.trackTimeList, whose entries are 'name|time' strings, and
    /// returns the time; for example, 'Red Valley|83.2' yields 83.2. With no match it returns 6000
    /// and leaves trackTimeIndex at the list's Count.
    /// </summary>
    public virtual float GetTrackTime()
    {
        trackTimeIndex = GUISettingss.trackTimeList.Count;
        for (int x = 0; x < GUISettingss.trackTimeList.Count; x++)
        {
            // Splits on the '|' character and compares the first field with the full track name;
            // the first match wins.
            if ((((string)GUISettingss.trackTimeList[x]).Split("|"[0])[0]).Equals(GUISettingss.trackName))
            {
                trackTimeIndex = x;
                break;
            }
        }
        if (trackTimeIndex < GUISettingss.trackTimeList.Count)
        {
            // Parsed with the current culture, matching how UpdateTrackTime writes the value with
            // timer.ToString().
            return float.Parse(((string)GUISettingss.trackTimeList[trackTimeIndex]).Split("|"[0])[1]);
        }
        else
        {
            return 6000f;
        }
    }

    /// <summary>
    /// Runs once per finish. It saves a beaten local best into trackTimeList and, for non-custom
    /// tracks, sends the time to the server and stores the reply as the all-players best line.
    /// </summary>
    public virtual IEnumerator UpdateTrackTime()
    {
        if (!timecheck)
        {
            timecheck = true;
            // With no entry yet, an empty slot is appended so that trackTimeIndex becomes a valid
            // index for the write below.
            if (trackTimeIndex == GUISettingss.trackTimeList.Count)
            {
                GUISettingss.trackTimeList.Add("");
            }
            // A new best updates bestTime, rewrites the entry as 'name|time' and switches the
            // message to the personal best.
            if (timer < bestTime)
            {
                bestTime = timer;
                GUISettingss.trackTimeList[trackTimeIndex] = GUISettingss.trackName + "|" + timer.ToString();
                isTimeBeaten = true;
            }
            if (GUISettingss.trackType != Track.CUSTOM_TYPE)
            {
                // The request carries the time in invariant culture, the track name with spaces as
                // underscores, and an MD5 of the time text joined to a fixed string. The reply is
                // a number of seconds, shown through FormatTime.
                string toHash = Md5.Md5Sum(timer.ToString(System.Globalization.CultureInfo.InvariantCulture) + "HASH_SALT_PLACEHOLDER");
                WWW gettime = new WWW("https://www.tracks-server.example/Motorbike/GetTime.php?Track=" + Uri.EscapeDataString(GUISettingss.trackName.Replace(" ", "_")) + "&Time=" + timer.ToString(System.Globalization.CultureInfo.InvariantCulture) + "&Hash=" + toHash);
                yield return gettime;
                // A failed request leaves the result message without the online line.
                if (gettime.error != null)
                {
                    bestonline = "";
                }
                else
                {
                    bestonline = LanguageManager.GetText("All Players Best: ") + FormatTime(float.Parse(gettime.text, System.Globalization.CultureInfo.InvariantCulture));
                }
            }
        }
    }

    /// <summary>
    /// Stops recorder playback, waits one second, then starts playback again, with sound when
    /// withSound is true.
    /// </summary>
    public virtual IEnumerator StopPlay(bool withSound)
    {
        Recorder.Instance.StopPlayBack();
        yield return new WaitForSeconds(1f);
        Recorder.Instance.StartPlayback(withSound);
    }

    /// <summary>
    /// Turns rating into five star textures: star i is full above i-0.25, half above i-0.75, and
    /// empty otherwise. A rating of 3.4 gives three full stars, a half fourth (3.4 &gt; 3.25) and
    /// an empty fifth. PS3 mode uses the alternate texture set.
    /// </summary>
    public virtual void RatingToStars()
    {
        if (GUISettingss.ps3)
        {
            for (int i = 1; i < 6; i++)
            {
                if (rating > (i - 0.25f))
                {
                    stars[i - 1] = fullstarY;
                }
                else
                {
                    if (rating > (i - 0.75f))
                    {
                        stars[i - 1] = halfstarY;
                    }
                    else
                    {
                        stars[i - 1] = emptystarY;
                    }
                }
            }
        }
        else
        {
            for (int i = 1; i < 6; i++)
            {
                if (rating > (i - 0.25f))
                {
                    stars[i - 1] = fullstar;
                }
                else
                {
                    if (rating > (i - 0.75f))
                    {
                        stars[i - 1] = halfstar;
                    }
                    else
                    {
                        stars[i - 1] = emptystar;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Requests the track's average rating. On error, rating becomes -1, which hides the star row,
    /// and the prompt is dropped with focus moved to Next Track. Otherwise the reply is parsed in
    /// invariant culture. Either way the stars are refreshed.
    /// </summary>
    public virtual IEnumerator GetRating()
    {
        // The server receives the name with underscores for spaces, and the MD5 covers that name
        // joined to a fixed string.
        string toSend = GUISettingss.trackName.Replace(" ", "_");
        string toHash = Md5.Md5Sum(toSend + "HASH_SALT_PLACEHOLDER");
        WWW getrating = new WWW("https://www.tracks-server.example/Motorbike/GetRating.php?Track=" + Uri.EscapeDataString(toSend) + "&Hash=" + toHash);
        yield return getrating;
        if (getrating.error != null)
        {
            rating = -1f;
            rated = true;
            navRef = 2;
        }
        else
        {
            rating = float.Parse(getrating.text, System.Globalization.CultureInfo.InvariantCulture);
        }
        RatingToStars();
    }

    /// <summary>
    /// Sends a rating of one to five and shows the new average the server returns. Success and
    /// failure both end the prompt and return focus to slot 2. Only success adds the track to
    /// GUISettingss.ratedTracks, so a later Start skips the prompt for it.
    /// </summary>
    public virtual IEnumerator SetRating(int myRating)
    {
        string toSend = GUISettingss.trackName.Replace(" ", "_");
        string toHash = Md5.Md5Sum(toSend + "HASH_SALT_PLACEHOLDER");
        WWW setrating = new WWW("https://www.tracks-server.example/Motorbike/SetRating.php?Track=" + Uri.EscapeDataString(toSend) + "&Rating=" + myRating.ToString() + "&Hash=" + toHash);
        yield return setrating;
        if (setrating.error != null)
        {
            Debug.Log("Error " + setrating.error);
            rating = -1f;
            rated = true;
            navRef = 2;
        }
        else
        {
            rating = float.Parse(setrating.text, System.Globalization.CultureInfo.InvariantCulture);
            rated = true;
            navRef = 2;
            GUISettingss.ratedTracks.Add(GUISettingss.trackName);
        }
        RatingToStars();
    }
}
