/*
 * Reads the current Input System gamepad every frame and copies its state into static fields for
 * other code to query. It copies buttons, d-pad, sticks, shoulders, triggers, start and select.
 * Held state comes from isPressed and press-this-frame state from wasPressedThisFrame. Stick
 * values pass through a dead zone. GetButton, GetButtonDown and GetAxis look up those fields by
 * string name for player 1. The statics update only while an instance is enabled and a gamepad is
 * present. With no gamepad, Update returns early and the fields keep their last values.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class VOSInputManager : MonoBehaviour
{
    /// <summary>
    /// Held state: true for as long as the control is pressed.
    /// </summary>
    public static bool buttonA;
    public static bool buttonB;
    public static bool buttonX;
    public static bool buttonY;
    public static bool padUp;
    public static bool padDown;
    public static bool padLeft;
    public static bool padRight;

    /// <summary>
    /// Edge state: true only in the frame the press began.
    /// </summary>
    public static bool buttonADown;
    public static bool buttonBDown;
    public static bool buttonXDown;
    public static bool buttonYDown;
    public static bool padUpDown;
    public static bool padDownDown;
    public static bool padLeftDown;
    public static bool padRightDown;

    /// <summary>
    /// Stick axes, zeroed inside the dead zone applied in Update.
    /// </summary>
    public static float leftStickX;
    public static float leftStickY;
    public static float rightStickX;
    public static float rightStickY;

    public static bool leftTopShoulder;
    public static bool rightTopShoulder;
    public static bool leftTopShoulderDown;
    public static bool rightTopShoulderDown;

    /// <summary>
    /// Analog trigger values, copied without a dead zone.
    /// </summary>
    public static float leftTrigger;
    public static float rightTrigger;

    public static bool startButton;
    public static bool startButtonDown;
    public static bool selectButton;
    public static bool selectButtonDown;

    private Gamepad pad;

    void Start()
    {
        // This check runs once at startup. A gamepad connected later is picked up by Update, which
        // also sets gamepadConnected.
        if (Gamepad.current == null)
        {
            Debug.Log("VOS Gamepad not connected");
            return;
        }
        if (Application.platform == RuntimePlatform.VisionOS)
        {
            PlayIntroSound.gamepadConnected = true;
            Debug.Log("VOS Gamepad connected");
        }

    }

    void Update()
    {
        // Gamepad.current is read again every frame, so input follows whichever gamepad the Input
        // System currently treats as current.
        Gamepad pad = Gamepad.current;
        if (pad == null)
        {
            return;
        }

        // On visionOS the connected flag is set every frame a gamepad is present and is never
        // cleared here.
        if (Application.platform == RuntimePlatform.VisionOS) PlayIntroSound.gamepadConnected = true;

        padUp = pad.dpad.up.isPressed;
        padDown = pad.dpad.down.isPressed;
        padLeft = pad.dpad.left.isPressed;
        padRight = pad.dpad.right.isPressed;
        
        padUpDown = pad.dpad.up.wasPressedThisFrame;
        padDownDown = pad.dpad.down.wasPressedThisFrame;
        padLeftDown = pad.dpad.left.wasPressedThisFrame;
        padRightDown = pad.dpad.right.wasPressedThisFrame;
        
        buttonA = pad.buttonSouth.isPressed;
        buttonB = pad.buttonEast.isPressed;
        buttonX = pad.buttonWest.isPressed;
        buttonY = pad.buttonNorth.isPressed;

        buttonADown = pad.buttonSouth.wasPressedThisFrame;
        buttonBDown = pad.buttonEast.wasPressedThisFrame;
        buttonXDown = pad.buttonWest.wasPressedThisFrame;
        buttonYDown = pad.buttonNorth.wasPressedThisFrame;

        Vector2 leftStick = pad.leftStick.ReadValue();
        // The dead zone covers both axes of a stick: if either axis exceeds 0.15 in magnitude,
        // both pass through. Example: (0.10, 0.20) is reported as is, while (0.10, 0.12) becomes
        // (0, 0).
        if (Mathf.Abs(leftStick.x) > 0.15f || Mathf.Abs(leftStick.y) > 0.15f)
        {
            leftStickX = leftStick.x;
            leftStickY = leftStick.y;
        }
        else
        {
            leftStickX = 0;
            leftStickY = 0;
        }

        Vector2 rightStick = pad.rightStick.ReadValue();
        if (Mathf.Abs(rightStick.x) > 0.15f || Mathf.Abs(rightStick.y) > 0.15f)
        {
            rightStickX = rightStick.x;
            rightStickY = rightStick.y;
        }
        else
        {
            rightStickX = 0;
            rightStickY = 0;
        }

        leftTopShoulder = pad.leftShoulder.isPressed;
        rightTopShoulder = pad.rightShoulder.isPressed;

        leftTopShoulderDown = pad.leftShoulder.wasPressedThisFrame;
        rightTopShoulderDown = pad.rightShoulder.wasPressedThisFrame;

        leftTrigger = pad.leftTrigger.ReadValue();
        rightTrigger = pad.rightTrigger.ReadValue();

        startButton = pad.startButton.isPressed;
        startButtonDown = pad.startButton.wasPressedThisFrame;

        selectButton = pad.selectButton.isPressed;
        selectButtonDown = pad.selectButton.wasPressedThisFrame;
    }

    /// <summary>
    /// Looks up a held state by exact, case-sensitive field name. An unknown name, or any player
    /// number other than 1, returns false.
    /// </summary>
    public static bool GetButton(string buttonName, int playerNumber)
    {

        if(playerNumber == 1)
        {
            if(buttonName == "buttonA")
            {
                return buttonA;
            }
            else if(buttonName == "buttonB")
            {
                return buttonB;
            }
            else if(buttonName == "buttonX")
            {
                return buttonX;
            }
            else if(buttonName == "buttonY")
            {
                return buttonY;
            }
            else if(buttonName == "padUp")
            {
                return padUp;
            }
            else if(buttonName == "padDown")
            {
                return padDown;
            }
            else if(buttonName == "padLeft")
            {
                return padLeft;
            }
            else if(buttonName == "padRight")
            {
                return padRight;
            }
            else if(buttonName == "leftTopShoulder")
            {
                return leftTopShoulder;
            }
            else if(buttonName == "rightTopShoulder")
            {
                return rightTopShoulder;
            }
            else if(buttonName == "startButton")
            {
                return startButton;
            }
            else if(buttonName == "selectButton")
            {
                return selectButton;
            }
            
        }

        return false;

    }

    /// <summary>
    /// Works like GetButton for the one-frame press fields. A caller whose Update runs before this
    /// component's Update in the same frame sees the previous frame's values, so script execution
    /// order matters here.
    /// </summary>
    public static bool GetButtonDown(string buttonName, int playerNumber)
    {

        if(playerNumber == 1)
        {
            if(buttonName == "buttonA")
            {
                return buttonADown;
            }
            else if(buttonName == "buttonB")
            {
                return buttonBDown;
            }
            else if(buttonName == "buttonX")
            {
                return buttonXDown;
            }
            else if(buttonName == "buttonY")
            {
                return buttonYDown;
            }
            else if(buttonName == "padUp")
            {
                return padUpDown;
            }
            else if(buttonName == "padDown")
            {
                return padDownDown;
            }
            else if(buttonName == "padLeft")
            {
                return padLeftDown;
            }
            else if(buttonName == "padRight")
            {
                return padRightDown;
            }
            else if(buttonName == "leftTopShoulder")
            {
                return leftTopShoulderDown;
            }
            else if(buttonName == "rightTopShoulder")
            {
                return rightTopShoulderDown;
            }
            else if(buttonName == "startButton")
            {
                return startButtonDown;
            }
            else if(buttonName == "selectButton")
            {
                return selectButtonDown;
            }
            
        }

        return false;

    }

    /// <summary>
    /// Axis lookup by exact name. The trigger values are also available here, and an unknown axis
    /// name returns 0 as well.
    /// </summary>
    public static float GetAxis(string axisName, int playerNumber)
    {
        if(playerNumber == 1)
        {
            if (axisName == "leftStickX")
            {
                return leftStickX;
            }
            else if (axisName == "leftStickY")
            {
                return leftStickY;
            }
            else if (axisName == "rightStickX")
            {
                return rightStickX;
            }
            else if (axisName == "rightStickY")
            {
                return rightStickY;
            }
            else if (axisName == "leftTrigger")
            {
                return leftTrigger;
            }
            else if (axisName == "rightTrigger")
            {
                return rightTrigger;
            }
        }

        return 0f; // Default value for invalid player numbers
    }
}
