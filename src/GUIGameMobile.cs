/*
 * Turns on-screen touches into control values for mobile play and draws the matching on-screen
 * controls. Start lays out five touch zones in a virtual space whose width is
 * GUISettingss.widthLimit, scales them into screen pixels and caches each zone's centre along the
 * axis it is split on. FixedUpdate clears the static motorInput, balance and brake, checks every
 * current touch against those zones and rebuilds them; it also sets the static zoom flag and the
 * restart and eject flags on other classes. OnGUI only reads balance, to place the analog stick.
 * Start has to run before the first FixedUpdate so the zones and centres exist.
 * GUISettingss.horizControls picks the layout in all three methods, while analogControl and
 * invertControls pick branches in OnGUI and FixedUpdate.
 */
using System;
using UnityEngine;

[Serializable]
public class GUIGameMobile : MonoBehaviour
{
    /// <summary>
    /// Each zone is first built in virtual units, with width widthLimit, height Screen.height *
    /// widthLimit / Screen.width, and y measured up from the bottom as Touch.position is; then it
    /// is scaled to pixels. Example with widthLimit 1280 on a 1920x1080 screen: the scale is 1.5,
    /// the horizontal leftRect (0,0,360,180) becomes (0,0,540,270), and resetRect
    /// (1100,540,180,180) becomes (1650,810,270,270).
    /// </summary>
    public virtual void Start()
    {
        this.isMobile = PlayIntroSound.mobile;
        if (!GUISettingss.multiplayer && InputManager.padsQty > 0)
        {
            this.killme = true;
        }
        if (Application.loadedLevelName == "Editor")
        {
            this.killme = true;
        }
        // Object.Destroy only takes effect at the end of the frame, so the remaining setup below
        // still executes when the device is not mobile.
        if (!this.isMobile)
        {
            UnityEngine.Object.Destroy(this);
        }
        this.offset = 0;
        if (!UIAbout.unlocked)
        {
            this.offset = 0;
        }
        // Static fields keep their values between scene loads, so the stick and zoom state start
        // from neutral each time the component starts.
        GUIGameMobile.balance = 0f;
        GUIGameMobile.zoom = false;
        // In the horizontal layout the side zones are two buttons wide and one button tall;
        // otherwise they are one wide and two tall. Both hug the bottom corners, because y =
        // offset counts up from the bottom edge in touch coordinates.
        if (GUISettingss.horizControls)
        {
            this.leftID = -1;
            this.leftRect.x = 0f;
            this.leftRect.y = this.offset;
            this.leftRect.width = this.buttonsize * 2;
            this.leftRect.height = this.buttonsize;
            this.rightID = -1;
            this.rightRect.x = GUISettingss.widthLimit - this.buttonsize * 2;
            this.rightRect.y = this.offset;
            this.rightRect.width = this.buttonsize * 2;
            this.rightRect.height = this.buttonsize;
        }
        else
        {
            this.leftID = -1;
            this.leftRect.x = 0f;
            this.leftRect.y = this.offset;
            this.leftRect.width = this.buttonsize;
            this.leftRect.height = this.buttonsize * 2;
            this.rightID = -1;
            this.rightRect.x = GUISettingss.widthLimit - this.buttonsize;
            this.rightRect.y = this.offset;
            this.rightRect.width = this.buttonsize;
            this.rightRect.height = this.buttonsize * 2;
        }
        // The middle zone is centred on the screen width and is two buttons tall at the bottom
        // edge; FixedUpdate splits it into a lower and an upper half.
        this.middleID = -1;
        this.middleRect.x = GUISettingss.widthLimit * 0.5f - this.buttonsize * 0.5f;
        this.middleRect.y = this.offset;
        this.middleRect.width = this.buttonsize;
        this.middleRect.height = this.buttonsize * 2;
        // The reset and eject zones sit at the top-right and top-left corners: their y is the
        // virtual height minus one button, measured up from the bottom.
        this.resetID = -1;
        this.resetRect.x = GUISettingss.widthLimit - this.buttonsize;
        // Screen.height * widthLimit / Screen.width is integer arithmetic and truncates before the
        // float assignment, e.g. 1080 * 1280 / 1920 = 720 exactly, while uneven sizes drop the
        // fraction.
        this.resetRect.y = Screen.height * GUISettingss.widthLimit / Screen.width - this.buttonsize;
        this.resetRect.width = this.buttonsize;
        this.resetRect.height = this.buttonsize;
        this.ejectID = -1;
        this.ejectRect.x = 0f;
        this.ejectRect.y = Screen.height * GUISettingss.widthLimit / Screen.width - this.buttonsize;
        this.ejectRect.width = this.buttonsize;
        this.ejectRect.height = this.buttonsize;
        // A rotation of 0 degrees is the identity, so this is a pure scale of Screen.width /
        // widthLimit on both x and y. The virtual width then fills the real width, and the single
        // factor keeps buttons square.
        Matrix4x4 tMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0f, new Vector3(0f, 1f, 0f)), new Vector3(1f * Screen.width / GUISettingss.widthLimit, 1f * Screen.width / GUISettingss.widthLimit, 1f));
        this.leftRect = this.TransformRect(tMatrix, this.leftRect);
        this.rightRect = this.TransformRect(tMatrix, this.rightRect);
        this.middleRect = this.TransformRect(tMatrix, this.middleRect);
        this.resetRect = this.TransformRect(tMatrix, this.resetRect);
        this.ejectRect = this.TransformRect(tMatrix, this.ejectRect);
        // The horizontal layout splits the side zones into left and right halves, so their centre
        // is an x coordinate; the vertical layout splits them top and bottom, so it is a y
        // coordinate. The int cast rounds down, e.g. leftRect (0,0,540,270) gives 270 and
        // rightRect at x 1380 gives 1650.
        if (GUISettingss.horizControls)
        {
            this.leftCenter = (int)(this.leftRect.x + this.leftRect.width / 2f);
            this.rightCenter = (int)(this.rightRect.x + this.rightRect.width / 2f);
        }
        else
        {
            this.leftCenter = (int)(this.leftRect.y + this.leftRect.height / 2f);
            this.rightCenter = (int)(this.rightRect.y + this.rightRect.height / 2f);
        }
        // The middle zone is always split on y, whatever the layout: below this value brakes and
        // above it zooms.
        this.middleCenter = (int)(this.middleRect.y + this.middleRect.height / 2f);
    }

    /// <summary>
    /// Both the position and the size go through the same matrix. This is correct for the size only
    /// because the matrices passed here have no translation; MultiplyPoint3x4 would otherwise add
    /// the offset to width and height too. The z of 1 is discarded.
    /// </summary>
    public virtual Rect TransformRect(Matrix4x4 tMatrix, Rect tRect)
    {
        Rect result = default(Rect);
        Vector3 scaled = tMatrix.MultiplyPoint3x4(new Vector3(tRect.x, tRect.y, 1f));
        result.x = scaled.x;
        result.y = scaled.y;
        scaled = tMatrix.MultiplyPoint3x4(new Vector3(tRect.width, tRect.height, 1f));
        result.width = scaled.x;
        result.height = scaled.y;
        return result;
    }

    /// <summary>
    /// Draws in virtual units through GUI.matrix. GUI y grows downward, so Screen.height *
    /// widthLimit / screenWidth - buttonsize - offset is the top of the bottom row of buttons.
    /// Eight branches (horizontal or vertical, analog or digital, inverted or not) each draw their
    /// labels and return. Labels are painted in call order, so each icon lands on top of the button
    /// drawn just before it in the same rect.
    /// </summary>
    public virtual void OnGUI()
    {
        if (GUISettingss.showControls && GUISettingss.isPlayStarted && !GUISettingss.ps3)
        {
            // This is the same scale Start applied to the touch zones, so the drawn images line up
            // with the areas FixedUpdate tests.
            GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0f, new Vector3(0f, 1f, 0f)), new Vector3(1f * Screen.width / GUISettingss.widthLimit, 1f * Screen.width / GUISettingss.widthLimit, 1f));
            int virtualWidth = GUISettingss.widthLimit;
            int screenWidth = Screen.width;
            GUI.skin = this.skinempty;
            if (GUISettingss.horizControls)
            {
                // The analog layout draws a groove with the stick on one side and the two motor
                // buttons on the other. The stick is one button wide inside a two-button groove,
                // and its x is base + balance * 0.5b + 0.5b. With buttonsize 180: balance -1 puts
                // it at the left end (+0), 0 centres it (+90) and +1 puts it at the right end
                // (+180).
                if (GUISettingss.analogControl)
                {
                    // Inverting puts the stick on the right and the reverse and forward buttons on
                    // the left. This matches FixedUpdate, where invertControls makes rightRect
                    // drive balance and leftRect drive motorInput.
                    if (GUISettingss.invertControls)
                    {
                        GUI.Label(new Rect(virtualWidth - this.buttonsize * 2, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize * 2, this.buttonsize), this.holeHorzImg);
                        GUI.Label(new Rect(virtualWidth - this.buttonsize * 2f + GUIGameMobile.balance * this.buttonsize * 0.5f + this.buttonsize * 0.5f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.stickImg);
                        GUI.Label(new Rect(0f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.buttonLeft);
                        GUI.Label(new Rect(this.buttonsize, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.buttonRight);
                        GUI.Label(new Rect(0f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.iconReverse);
                        GUI.Label(new Rect(this.buttonsize, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.iconForward);
                        return;
                    }
                    GUI.Label(new Rect(0f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize * 2, this.buttonsize), this.holeHorzImg);
                    GUI.Label(new Rect(GUIGameMobile.balance * this.buttonsize * 0.5f + this.buttonsize * 0.5f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.stickImg);
                    GUI.Label(new Rect(virtualWidth - this.buttonsize * 2f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.buttonLeft);
                    GUI.Label(new Rect((float)virtualWidth - this.buttonsize, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.buttonRight);
                    GUI.Label(new Rect(virtualWidth - this.buttonsize * 2f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.iconReverse);
                    GUI.Label(new Rect((float)virtualWidth - this.buttonsize, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.iconForward);
                    return;
                }
                // Without the analog stick both bottom corners show a left and right button pair.
                // Inversion only chooses which corner carries the lean icons and which carries the
                // reverse and forward icons.
                if (GUISettingss.invertControls)
                {
                    GUI.Label(new Rect(virtualWidth - this.buttonsize * 2f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.buttonLeft);
                    GUI.Label(new Rect((float)virtualWidth - this.buttonsize, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.buttonRight);
                    GUI.Label(new Rect(virtualWidth - this.buttonsize * 2f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.iconLeanback);
                    GUI.Label(new Rect((float)virtualWidth - this.buttonsize, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.iconLeanfront);
                    GUI.Label(new Rect(0f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.buttonLeft);
                    GUI.Label(new Rect(this.buttonsize, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.buttonRight);
                    GUI.Label(new Rect(0f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.iconReverse);
                    GUI.Label(new Rect(this.buttonsize, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.iconForward);
                    return;
                }
                GUI.Label(new Rect(0f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.buttonLeft);
                GUI.Label(new Rect(this.buttonsize, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.buttonRight);
                GUI.Label(new Rect(0f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.iconLeanback);
                GUI.Label(new Rect(this.buttonsize, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.iconLeanfront);
                GUI.Label(new Rect(virtualWidth - this.buttonsize * 2f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.buttonLeft);
                GUI.Label(new Rect((float)virtualWidth - this.buttonsize, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.buttonRight);
                GUI.Label(new Rect(virtualWidth - this.buttonsize * 2f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.iconReverse);
                GUI.Label(new Rect((float)virtualWidth - this.buttonsize, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.iconForward);
                return;
            }
            else
            {
                // The vertical layout stacks the up button above the down button. The stick's y is
                // H - 1.5b - offset - balance * 0.5b, so balance +1 gives H - 2b (top of the
                // groove) and -1 gives H - b (bottom). Because GUI y grows downward, a positive
                // balance raises the stick, matching FixedUpdate, which gives positive balance to
                // touches above the centre.
                if (GUISettingss.analogControl)
                {
                    if (GUISettingss.invertControls)
                    {
                        GUI.Label(new Rect(virtualWidth - this.buttonsize, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize * 2 - this.offset, this.buttonsize, this.buttonsize * 2), this.holeImg);
                        GUI.Label(new Rect((float)virtualWidth - this.buttonsize, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize * 1.5f - this.offset - GUIGameMobile.balance * this.buttonsize * 0.5f, this.buttonsize, this.buttonsize), this.stickImg);
                        GUI.Label(new Rect(0f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.buttonDown);
                        GUI.Label(new Rect(0f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.iconReverse);
                        GUI.Label(new Rect(0f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize * 2 - this.offset, this.buttonsize, this.buttonsize), this.buttonUp);
                        GUI.Label(new Rect(0f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize * 2 - this.offset, this.buttonsize, this.buttonsize), this.iconForward);
                        return;
                    }
                    GUI.Label(new Rect(0f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize * 2 - this.offset, this.buttonsize, this.buttonsize * 2), this.holeImg);
                    GUI.Label(new Rect(0f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize * 1.5f - this.offset - GUIGameMobile.balance * this.buttonsize * 0.5f, this.buttonsize, this.buttonsize), this.stickImg);
                    GUI.Label(new Rect((float)virtualWidth - this.buttonsize, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.buttonDown);
                    GUI.Label(new Rect((float)virtualWidth - this.buttonsize, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.iconReverse);
                    GUI.Label(new Rect((float)virtualWidth - this.buttonsize, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize * 2 - this.offset, this.buttonsize, this.buttonsize), this.buttonUp);
                    GUI.Label(new Rect((float)virtualWidth - this.buttonsize, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize * 2 - this.offset, this.buttonsize, this.buttonsize), this.iconForward);
                    return;
                }
                // In the digital vertical layout, inversion puts the lean icons on the right
                // column and reverse and forward on the left.
                if (GUISettingss.invertControls)
                {
                    GUI.Label(new Rect((float)virtualWidth - this.buttonsize, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.buttonDown);
                    GUI.Label(new Rect((float)virtualWidth - this.buttonsize, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize * 2 - this.offset, this.buttonsize, this.buttonsize), this.buttonUp);
                    GUI.Label(new Rect((float)virtualWidth - this.buttonsize, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.iconLeanback);
                    GUI.Label(new Rect((float)virtualWidth - this.buttonsize, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize * 2 - this.offset, this.buttonsize, this.buttonsize), this.iconLeanfront);
                    GUI.Label(new Rect(0f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.buttonDown);
                    GUI.Label(new Rect(0f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize * 2 - this.offset, this.buttonsize, this.buttonsize), this.buttonUp);
                    GUI.Label(new Rect(0f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.iconReverse);
                    GUI.Label(new Rect(0f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize * 2 - this.offset, this.buttonsize, this.buttonsize), this.iconForward);
                    return;
                }
                // Not inverted: lean icons go on the left column and reverse and forward on the
                // right, mirroring the branch above.
                GUI.Label(new Rect(0f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.buttonDown);
                GUI.Label(new Rect(0f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize * 2 - this.offset, this.buttonsize, this.buttonsize), this.buttonUp);
                GUI.Label(new Rect(0f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.iconLeanback);
                GUI.Label(new Rect(0f, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize * 2 - this.offset, this.buttonsize, this.buttonsize), this.iconLeanfront);
                GUI.Label(new Rect((float)virtualWidth - this.buttonsize, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.buttonDown);
                GUI.Label(new Rect((float)virtualWidth - this.buttonsize, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize * 2 - this.offset, this.buttonsize, this.buttonsize), this.buttonUp);
                GUI.Label(new Rect((float)virtualWidth - this.buttonsize, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize - this.offset, this.buttonsize, this.buttonsize), this.iconReverse);
                GUI.Label(new Rect((float)virtualWidth - this.buttonsize, Screen.height * GUISettingss.widthLimit / screenWidth - this.buttonsize * 2 - this.offset, this.buttonsize, this.buttonsize), this.iconForward);
            }
        }
    }

    /// <summary>
    /// The touch handling runs only when the camera is ready, no replay is on and the end has not
    /// been reached. These early returns skip the reset below, so the static outputs keep whatever
    /// values they had at the last processed step.
    /// </summary>
    public virtual void FixedUpdate()
    {
        if (!GUISettingss.isCameraReady && !GUISettingss.isOnReplay)
        {
            return;
        }
        if (GUISettingss.isEndReached)
        {
            return;
        }
        if (GUISettingss.isOnReplay)
        {
            return;
        }
        // The three axes are rebuilt from scratch each step, so an axis stays 0 unless a touch in
        // its zone holds it during this step. zoom is not cleared here: it stays true until the
        // middle touch ends or no touches remain.
        GUIGameMobile.brake = 0f;
        GUIGameMobile.motorInput = 0f;
        GUIGameMobile.balance = 0f;
        // The IDs below record i, the position in the current touch list, not Touch.fingerId, and
        // later steps compare them against the loop index.
        int touchCount = Input.touchCount;
        if (touchCount > 0)
        {
            for (int i = 0; i < touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                // The phase test accepts any touch that is still down; Ended and Canceled touches
                // are handled at the bottom of the loop. isPilotCrashed disables the left, right
                // and eject zones but not the middle or reset zones.
                if (!GUISettingss.isPilotCrashed && this.leftRect.Contains(touch.position) && (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary))
                {
                    this.leftID = i;
                    // Horizontal inverted left zone: left of the centre means reverse (-1) and the
                    // rest means forward (+1), whether or not the analog setting is on. The +=
                    // lets several touches combine, and the sum is clamped after the loop.
                    if (GUISettingss.horizControls)
                    {
                        if (GUISettingss.invertControls)
                        {
                            if (touch.position.x < this.leftCenter)
                            {
                                GUIGameMobile.motorInput -= 1f;
                            }
                            else
                            {
                                GUIGameMobile.motorInput += 1f;
                            }
                        }
                        else if (GUISettingss.analogControl)
                        {
                            // Analog balance is the distance from the centre divided by a quarter
                            // of the zone width, then clamped. Example with a 540 px zone: a
                            // quarter is 135, a touch 67 px right of the centre gives about 0.5,
                            // and 135 px or more gives 1. Full deflection is therefore reached
                            // halfway between the centre and the edge.
                            GUIGameMobile.balance = Mathf.Clamp((touch.position.x - this.leftCenter) / (this.leftRect.width * 0.25f), -1f, 1f);
                        }
                        else
                        {
                            // In digital mode any touch right of the centre gives full +1, and
                            // everything else, including a touch exactly on the centre, gives -1.
                            if (touch.position.x > this.leftCenter)
                            {
                                GUIGameMobile.balance = 1f;
                            }
                            else
                            {
                                GUIGameMobile.balance = -1f;
                            }
                        }
                    }
                    else if (GUISettingss.invertControls)
                    {
                        // Touch y counts up from the bottom, so y above the centre is the upper
                        // half of the tall zone, where the forward icon is drawn.
                        if (touch.position.y > this.leftCenter)
                        {
                            GUIGameMobile.motorInput += 1f;
                        }
                        else
                        {
                            GUIGameMobile.motorInput -= 1f;
                        }
                    }
                    else if (GUISettingss.analogControl)
                    {
                        // The vertical analog mapping is the same as the horizontal one but uses y
                        // and a quarter of the zone height.
                        GUIGameMobile.balance = Mathf.Clamp((touch.position.y - this.leftCenter) / (this.leftRect.height * 0.25f), -1f, 1f);
                    }
                    else
                    {
                        if (touch.position.y > this.leftCenter)
                        {
                            GUIGameMobile.balance = 1f;
                        }
                        else
                        {
                            GUIGameMobile.balance = -1f;
                        }
                    }
                }
                // The right zone mirrors the left one: when inverted it drives balance, otherwise
                // it drives motorInput.
                if (!GUISettingss.isPilotCrashed && this.rightRect.Contains(touch.position) && (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary))
                {
                    this.rightID = i;
                    if (GUISettingss.horizControls)
                    {
                        if (GUISettingss.invertControls)
                        {
                            if (GUISettingss.analogControl)
                            {
                                // Same scaling as the left analog mapping, measured from
                                // rightRect's centre and width.
                                GUIGameMobile.balance = Mathf.Clamp((touch.position.x - this.rightCenter) / (this.rightRect.width * 0.25f), -1f, 1f);
                            }
                            else
                            {
                                if (touch.position.x > this.rightCenter)
                                {
                                    GUIGameMobile.balance = 1f;
                                }
                                else
                                {
                                    GUIGameMobile.balance = -1f;
                                }
                            }
                        }
                        else if (touch.position.x < this.rightCenter)
                        {
                            // Not inverted and horizontal: the left half of the right zone
                            // reverses and the right half goes forward, matching the reverse icon
                            // at virtualWidth - 2b and the forward icon at virtualWidth - b.
                            GUIGameMobile.motorInput -= 1f;
                        }
                        else
                        {
                            GUIGameMobile.motorInput += 1f;
                        }
                    }
                    else if (GUISettingss.invertControls)
                    {
                        if (GUISettingss.analogControl)
                        {
                            GUIGameMobile.balance = Mathf.Clamp((touch.position.y - this.rightCenter) / (this.rightRect.height * 0.25f), -1f, 1f);
                        }
                        else
                        {
                            if (touch.position.y > this.rightCenter)
                            {
                                GUIGameMobile.balance = 1f;
                            }
                            else
                            {
                                GUIGameMobile.balance = -1f;
                            }
                        }
                    }
                    else if (touch.position.y > this.rightCenter)
                    {
                        // Vertical, not inverted: the upper half of the right column goes forward
                        // and the lower half reverses.
                        GUIGameMobile.motorInput += 1f;
                    }
                    else
                    {
                        GUIGameMobile.motorInput -= 1f;
                    }
                }
                // The lower half of the middle zone sets brake to 1. The upper half sets zoom,
                // which stays true even if the finger then slides into the lower half, until the
                // touch ends.
                if (this.middleRect.Contains(touch.position) && (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary))
                {
                    this.middleID = i;
                    if (touch.position.y < this.middleCenter)
                    {
                        GUIGameMobile.brake = 1f;
                    }
                    else
                    {
                        GUIGameMobile.zoom = true;
                    }
                }
                // While this touch stays down, both restart flags are raised again on every step.
                // A crash does not block this zone.
                if (this.resetRect.Contains(touch.position) && (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary))
                {
                    this.resetID = i;
                    LevelControl.restart = true;
                    GUIEditor.restart = true;
                }
                if (!GUISettingss.isPilotCrashed && this.ejectRect.Contains(touch.position) && (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary))
                {
                    // Only the eject flag is raised here; nothing in this class clears it.
                    this.ejectID = i;
                    RiderAnimControl.eject = true;
                }
                // Analog drag tracking. A moving finger claims a side zone when it is inside it,
                // and the stick keeps following the touch whose index matches the stored ID even
                // after it slides out of the zone, because the ID test does not check Contains.
                // The clamp caps the stick at ±1 out there.
                if (!GUISettingss.isPilotCrashed && GUISettingss.analogControl && touch.phase == TouchPhase.Moved)
                {
                    if (this.leftRect.Contains(touch.position))
                    {
                        this.leftID = i;
                    }
                    if (this.rightRect.Contains(touch.position))
                    {
                        this.rightID = i;
                    }
                    if (GUISettingss.horizControls)
                    {
                        if (!GUISettingss.invertControls && i == this.leftID)
                        {
                            GUIGameMobile.balance = Mathf.Clamp((touch.position.x - this.leftCenter) / (this.leftRect.width * 0.25f), -1f, 1f);
                        }
                        if (GUISettingss.invertControls && i == this.rightID)
                        {
                            GUIGameMobile.balance = Mathf.Clamp((touch.position.x - this.rightCenter) / (this.rightRect.width * 0.25f), -1f, 1f);
                        }
                    }
                    else
                    {
                        if (!GUISettingss.invertControls && i == this.leftID)
                        {
                            GUIGameMobile.balance = Mathf.Clamp((touch.position.y - this.leftCenter) / (this.leftRect.height * 0.25f), -1f, 1f);
                        }
                        if (GUISettingss.invertControls && i == this.rightID)
                        {
                            GUIGameMobile.balance = Mathf.Clamp((touch.position.y - this.rightCenter) / (this.rightRect.height * 0.25f), -1f, 1f);
                        }
                    }
                }
                // On release the matching ID is cleared and the axis that side drives is zeroed
                // (inversion swaps which axis that is). Zeroing also cancels any value that
                // touches earlier in this loop had put on that axis during this step.
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    if (i == this.leftID)
                    {
                        this.leftID = -1;
                        if (GUISettingss.invertControls)
                        {
                            GUIGameMobile.motorInput = 0f;
                        }
                        else
                        {
                            GUIGameMobile.balance = 0f;
                        }
                    }
                    if (i == this.rightID)
                    {
                        this.rightID = -1;
                        if (GUISettingss.invertControls)
                        {
                            GUIGameMobile.balance = 0f;
                        }
                        else
                        {
                            GUIGameMobile.motorInput = 0f;
                        }
                    }
                    // Lifting the middle touch clears both the brake and the zoom flag.
                    if (i == this.middleID)
                    {
                        GUIGameMobile.brake = 0f;
                        this.middleID = -1;
                        GUIGameMobile.zoom = false;
                    }
                    if (i == this.resetID)
                    {
                        this.resetID = -1;
                    }
                    if (i == this.ejectID)
                    {
                        this.ejectID = -1;
                    }
                }
            }
        }
        else
        {
            // With no touches, the side and middle IDs and zoom are cleared; the reset and eject
            // IDs keep their last values.
            this.leftID = -1;
            this.rightID = -1;
            this.middleID = -1;
            GUIGameMobile.zoom = false;
        }
        // motorInput can reach ±2 when two touches add up, e.g. fingers in both forward halves
        // give 2, which clamps to 1, while fingers in opposite halves cancel to 0. balance is not
        // clamped here because every assignment to it already lies within -1..1.
        GUIGameMobile.motorInput = Mathf.Clamp(GUIGameMobile.motorInput, -1f, 1f);
        GUIGameMobile.brake = Mathf.Clamp(GUIGameMobile.brake, -1f, 1f);
    }

    public GUIGameMobile()
    {
    }

    public Texture2D buttonImg;

    /// <summary>
    /// Button faces, each drawn as a one-button square: up and down in the vertical layout, left
    /// and right in the horizontal layout.
    /// </summary>
    public Texture2D buttonUp;

    public Texture2D buttonDown;

    public Texture2D buttonLeft;

    public Texture2D buttonRight;

    /// <summary>
    /// Analog grooves: holeImg is one button wide and two tall for the vertical layout, and
    /// holeHorzImg is two wide and one tall for the horizontal one. stickImg is a one-button square
    /// that OnGUI slides along the groove by balance.
    /// </summary>
    public Texture2D holeImg;

    public Texture2D holeHorzImg;

    public Texture2D stickImg;

    /// <summary>
    /// Icons drawn over the button faces to show which button reverses, goes forward or leans.
    /// </summary>
    public Texture2D iconReverse;

    public Texture2D iconForward;

    public Texture2D iconLeanback;

    public Texture2D iconLeanfront;

    public GUISkin skinempty;

    /// <summary>
    /// Touch zones in screen pixels with a bottom-left origin, as Touch.position uses. They are
    /// computed only in Start, so a later change of screen size is not reflected.
    /// </summary>
    private Rect leftRect;

    private Rect rightRect;

    private Rect middleRect;

    private Rect resetRect;

    private Rect ejectRect;

    /// <summary>
    /// Pixel coordinate of each zone's centre along its split axis: x for the horizontal side zones
    /// and y otherwise. They are also computed only in Start.
    /// </summary>
    private int leftCenter;

    private int rightCenter;

    private int middleCenter;

    /// <summary>
    /// Touch-list index that last pressed each zone, or -1 when none. FixedUpdate uses them to keep
    /// dragging the analog stick and to know which axis to clear when a touch ends.
    /// </summary>
    private int leftID;

    private int rightID;

    private int middleID;

    private int resetID;

    private int ejectID;

    /// <summary>
    /// Rebuilt each processed step and clamped to -1..1: negative means reverse, positive means
    /// forward.
    /// </summary>
    public static float motorInput;

    /// <summary>
    /// Stick value in -1..1: continuous when analog, exactly -1, 0 or 1 when digital. OnGUI also
    /// reads it to place the stick image.
    /// </summary>
    public static float balance;

    /// <summary>
    /// Either 0 or 1, set by the lower half of the middle zone.
    /// </summary>
    public static float brake;

    /// <summary>
    /// Set by the upper half of the middle zone and left set until that touch ends or no touches
    /// remain.
    /// </summary>
    public static bool zoom;

    private int distlimit = 500;

    /// <summary>
    /// Button edge in virtual units; Start scales it by Screen.width / widthLimit, e.g. 180 becomes
    /// 270 px at a scale of 1.5.
    /// </summary>
    private int buttonsize = 180;

    /// <summary>
    /// Vertical shift of every zone and drawn control away from the bottom edge; Start sets it to
    /// 0.
    /// </summary>
    private int offset;

    /// <summary>
    /// Copy of PlayIntroSound.mobile taken in Start; when false the component destroys itself.
    /// </summary>
    private bool isMobile;

    private bool killme;
}
