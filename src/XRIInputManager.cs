/*
 * Polls Unity Input System actions every frame on platforms other than visionOS and copies the
 * results into public static fields. Other code can then read controller state through
 * string-keyed static getters without holding a reference to this component. OnEnable subscribes a
 * device-change handler and enables each assigned action, OnDisable undoes both, and Update
 * refreshes the fields. Player 1 reads the unsuffixed action references and player 2 reads the
 * ones ending in Left. Because the fields are static, every enabled instance writes the same
 * values, and the last Update to run in a frame decides them.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class XRIInputManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in the Inspector. Any reference left empty is skipped by the null checks in
    /// OnEnable, OnDisable and Update, so its static field keeps its initial false or zero value.
    /// </summary>
    [SerializeField] private InputActionReference IARbuttonA;
    [SerializeField] private InputActionReference IARbuttonB;
    [SerializeField] private InputActionReference IARtriggerButton;
    [SerializeField] private InputActionReference IARgripButton;
    [SerializeField] private InputActionReference IARthumbstickClick;
    [SerializeField] private InputActionReference IARthumbstick;
    [SerializeField] private InputActionReference IARcontrollerPosition;

    [SerializeField] private InputActionReference IARbuttonALeft;
    [SerializeField] private InputActionReference IARbuttonBLeft;
    [SerializeField] private InputActionReference IARtriggerButtonLeft;
    [SerializeField] private InputActionReference IARgripButtonLeft;
    [SerializeField] private InputActionReference IARthumbstickClickLeft;
    [SerializeField] private InputActionReference IARthumbstickLeft;

    /// <summary>
    /// Each prev field holds InputAction.triggered from the latest Update, meaning the action fired
    /// during that frame, and GetButtonDown returns it. The unprefixed field holds the held state
    /// from IsPressed, which GetButton returns.
    /// </summary>
    public static bool prevButtonA = false;
    public static bool buttonA = false;
    public static bool prevButtonB = false;
    public static bool buttonB = false;
    public static bool prevTriggerButton = false;
    public static bool triggerButton = false;
    public static bool prevGripButton = false;
    public static bool gripButton = false;
    public static bool prevThumbstickClick = false;
    public static bool thumbstickClick = false;
    /// <summary>
    /// Thumbstick values are stored after the 0.1 deadzone in Update. controllerPosition has no
    /// left-hand counterpart.
    /// </summary>
    public static Vector2 thumbstick;
    public static Vector3 controllerPosition;

    public static bool prevButtonALeft = false;
    public static bool buttonALeft = false;
    public static bool prevButtonBLeft = false;
    public static bool buttonBLeft = false;
    public static bool prevTriggerButtonLeft = false;
    public static bool triggerButtonLeft = false;
    public static bool prevGripButtonLeft = false;
    public static bool gripButtonLeft = false;
    public static bool prevThumbstickClickLeft = false;
    public static bool thumbstickClickLeft = false;
    public static Vector2 thumbstickLeft;

    /// <summary>
    /// Stored so OnDisable can remove the same delegate instance it added.
    /// </summary>
    private System.Action<InputDevice, InputDeviceChange> onDeviceChange;

    private void OnEnable()
    {
        // On visionOS the method exits before subscribing or enabling anything. OnDisable and
        // Update use the same check, so subscription and removal stay paired and the static fields
        // are never written there.
        if (Application.platform == RuntimePlatform.VisionOS)
        {
            return;
        }

        // The handler is kept so OnDisable can remove it; each enabled instance has one.
        onDeviceChange =
         (device, change) =>
         {
             // Only InputDeviceChange.Added is handled; removals, reconnections and other changes
             // fall through and are ignored. The flag is set on every device addition, not only on
             // gamepads, and nothing here sets it back to false.
             switch (change)
             {
                 case InputDeviceChange.Added:
                     Debug.Log("XRI Gamepad connected");
                     PlayIntroSound.gamepadConnected = true;
                     break;
             }
         };
        // Subscribing after the lambda is assigned ensures that the delegate OnDisable removes is
        // the same one added here.
        InputSystem.onDeviceChange += onDeviceChange;

        // An action must be enabled before triggered, IsPressed or ReadValue report anything other
        // than defaults.
        if (IARbuttonA) { IARbuttonA.action.Enable(); }
        if (IARbuttonB) { IARbuttonB.action.Enable(); }
        if (IARtriggerButton) { IARtriggerButton.action.Enable(); }
        if (IARgripButton) { IARgripButton.action.Enable(); }
        if (IARthumbstickClick) { IARthumbstickClick.action.Enable(); }
        if (IARthumbstick) { IARthumbstick.action.Enable(); }
        if (IARcontrollerPosition) { IARcontrollerPosition.action.Enable(); }

        if (IARbuttonALeft) { IARbuttonALeft.action.Enable(); }
        if (IARbuttonBLeft) { IARbuttonBLeft.action.Enable(); }
        if (IARtriggerButtonLeft) { IARtriggerButtonLeft.action.Enable(); }
        if (IARgripButtonLeft) { IARgripButtonLeft.action.Enable(); }
        if (IARthumbstickClickLeft) { IARthumbstickClickLeft.action.Enable(); }
        if (IARthumbstickLeft) { IARthumbstickLeft.action.Enable(); }
    }

    private void OnDisable()
    {
        if (Application.platform == RuntimePlatform.VisionOS)
        {
            return;
        }

        // Removal works because onDeviceChange still holds the delegate created in OnEnable.
        InputSystem.onDeviceChange -= onDeviceChange;

        // After disabling, Update is no longer called on this component, so the static fields keep
        // whatever values they held last.
        if (IARbuttonA) { IARbuttonA.action.Disable(); }
        if (IARbuttonB) { IARbuttonB.action.Disable(); }
        if (IARtriggerButton) { IARtriggerButton.action.Disable(); }
        if (IARgripButton) { IARgripButton.action.Disable(); }
        if (IARthumbstickClick) { IARthumbstickClick.action.Disable(); }
        if (IARthumbstick) { IARthumbstick.action.Disable(); }
        if (IARcontrollerPosition) { IARcontrollerPosition.action.Disable(); }

        if (IARbuttonALeft) { IARbuttonALeft.action.Disable(); }
        if (IARbuttonBLeft) { IARbuttonBLeft.action.Disable(); }
        if (IARtriggerButtonLeft) { IARtriggerButtonLeft.action.Disable(); }
        if (IARgripButtonLeft) { IARgripButtonLeft.action.Disable(); }
        if (IARthumbstickClickLeft) { IARthumbstickClickLeft.action.Disable(); }
        if (IARthumbstickLeft) { IARthumbstickLeft.action.Disable(); }
    }

    void Update()
    {
        if (Application.platform == RuntimePlatform.VisionOS)
        {
            return;
        }

        // get whether each button was pressed this frame

        if (IARbuttonA) { prevButtonA = IARbuttonA.action.triggered; }
        if (IARbuttonB) { prevButtonB = IARbuttonB.action.triggered; }
        if (IARtriggerButton) { prevTriggerButton = IARtriggerButton.action.triggered; }
        if (IARgripButton) { prevGripButton = IARgripButton.action.triggered; }
        if (IARthumbstickClick) { prevThumbstickClick = IARthumbstickClick.action.triggered; }

        // The player 2 set follows the same pattern as the right set above, filling the
        // Left-suffixed fields.
        if (IARbuttonALeft) { prevButtonALeft = IARbuttonALeft.action.triggered; }
        if (IARbuttonBLeft) { prevButtonBLeft = IARbuttonBLeft.action.triggered; }
        if (IARtriggerButtonLeft) { prevTriggerButtonLeft = IARtriggerButtonLeft.action.triggered; }
        if (IARgripButtonLeft) { prevGripButtonLeft = IARgripButtonLeft.action.triggered; }
        if (IARthumbstickClickLeft) { prevThumbstickClickLeft = IARthumbstickClickLeft.action.triggered; }

        // Get the current state of the controller buttons

        if (IARbuttonA) { buttonA = IARbuttonA.action.IsPressed(); }
        if (IARbuttonB) { buttonB = IARbuttonB.action.IsPressed(); }
        if (IARtriggerButton) { triggerButton = IARtriggerButton.action.IsPressed(); }
        if (IARgripButton) { gripButton = IARgripButton.action.IsPressed(); }
        if (IARthumbstickClick) { thumbstickClick = IARthumbstickClick.action.IsPressed(); }
        // If IARthumbstick is unassigned, the deadzone check below still runs on the previously
        // stored value.
        if (IARthumbstick) { thumbstick = IARthumbstick.action.ReadValue<Vector2>(); }

        // Deadzone: (0.06, 0.05) has a magnitude of about 0.078, so it becomes zero. (0.08, 0.07)
        // has a magnitude of about 0.106, so it is kept as read and not rescaled.
        if (thumbstick.magnitude < .1)
        {
            thumbstick = Vector2.zero;
        }

        // Read as a Vector3 and returned unchanged by GetPos.
        if (IARcontrollerPosition) { controllerPosition = IARcontrollerPosition.action.ReadValue<Vector3>(); }

        if (IARbuttonALeft) { buttonALeft = IARbuttonALeft.action.IsPressed(); }
        if (IARbuttonBLeft) { buttonBLeft = IARbuttonBLeft.action.IsPressed(); }
        if (IARtriggerButtonLeft) { triggerButtonLeft = IARtriggerButtonLeft.action.IsPressed(); }
        if (IARgripButtonLeft) { gripButtonLeft = IARgripButtonLeft.action.IsPressed(); }
        if (IARthumbstickClickLeft) { thumbstickClickLeft = IARthumbstickClickLeft.action.IsPressed(); }
        if (IARthumbstickLeft) { thumbstickLeft = IARthumbstickLeft.action.ReadValue<Vector2>(); }

        // The same 0.1 deadzone applies to player 2's stick.
        if (thumbstickLeft.magnitude < .1)
        {
            thumbstickLeft = Vector2.zero;
        }
    }

    //get button values
    public static bool GetButton(string buttonName, int playerNumber)
    {
        // Player 1 maps to the right set of fields. Names are compared exactly and
        // case-sensitively, and "stickButton" maps to thumbstickClick. An unknown name for player
        // 1 falls through the player 2 check to return false.
        if (playerNumber == 1)
        {
            if (buttonName == "buttonA")
            {
                return buttonA;
            }
            else if (buttonName == "buttonB")
            {
                return buttonB;
            }
            else if (buttonName == "triggerButton")
            {
                return triggerButton;
            }
            else if (buttonName == "gripButton")
            {
                return gripButton;
            }
            else if (buttonName == "stickButton")
            {
                return thumbstickClick;
            }
        }

        // Player 2 reads the Left-suffixed fields using the same five names.
        if (playerNumber == 2)
        {
            if (buttonName == "buttonA")
            {
                return buttonALeft;
            }
            else if (buttonName == "buttonB")
            {
                return buttonBLeft;
            }
            else if (buttonName == "triggerButton")
            {
                return triggerButtonLeft;
            }
            else if (buttonName == "gripButton")
            {
                return gripButtonLeft;
            }
            else if (buttonName == "stickButton")
            {
                return thumbstickClickLeft;
            }
        }

        // Reached for any player number other than 1 or 2, or for an unrecognized name.
        return false;
    }

    //get button down values
    public static bool GetButtonDown(string buttonName, int playerNumber)
    {
        // Uses the same keys and player mapping as GetButton but returns the triggered values, so
        // it is true only in a frame where Update saw the action fire. Whether a caller sees this
        // frame's value depends on whether its script runs before or after this Update.
        if (playerNumber == 1)
        {
            if (buttonName == "buttonA")
            {
                return prevButtonA;
            }
            else if (buttonName == "buttonB")
            {
                return prevButtonB;
            }
            else if (buttonName == "triggerButton")
            {
                return prevTriggerButton;
            }
            else if (buttonName == "gripButton")
            {
                return prevGripButton;
            }
            else if (buttonName == "stickButton")
            {
                return prevThumbstickClick;
            }
        }

        if (playerNumber == 2)
        {
            if (buttonName == "buttonA")
            {
                return prevButtonALeft;
            }
            else if (buttonName == "buttonB")
            {
                return prevButtonBLeft;
            }
            else if (buttonName == "triggerButton")
            {
                return prevTriggerButtonLeft;
            }
            else if (buttonName == "gripButton")
            {
                return prevGripButtonLeft;
            }
            else if (buttonName == "stickButton")
            {
                return prevThumbstickClickLeft;
            }
        }

        return false;
    }

    //get axis values
    public static float GetAxis(string axisName, int playerNumber)
    {
        // Returns deadzoned components: for example, a stored thumbstick of (0.5, -0.2) gives 0.5
        // for "thumbstickX" and -0.2 for "thumbstickY". Any other name or player number yields 0.
        if (playerNumber == 1)
        {
            if (axisName == "thumbstickX")
            {
                return thumbstick.x;
            }
            else if (axisName == "thumbstickY")
            {
                return thumbstick.y;
            }
        }

        if (playerNumber == 2)
        {
            if (axisName == "thumbstickX")
            {
                return thumbstickLeft.x;
            }
            else if (axisName == "thumbstickY")
            {
                return thumbstickLeft.y;
            }
        }

        return 0;
    }

    //get position values
    public static Vector3 GetPos()
    {
        // Returns the last position Update read. It stays at the zero vector if no position action
        // is assigned or the platform is visionOS.
        return controllerPosition;
    }
}
