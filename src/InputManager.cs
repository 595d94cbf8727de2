/*
 * Translates logical controls, named by short codes such as "A", "DPL" or "SLB", plus a player
 * number into reads from Unity's legacy Input class, XRIInputManager or VOSInputManager. SetPad
 * checks the connected joysticks, the platform and the xri/vos flags, then calls a Set…Pad profile
 * that writes the static binding names and flags every query reads. IdentifyIDs runs as a
 * coroutine after SetPad and learns which joystick numbers belong to players 1 and 2. Until it
 * sets iDSet, queries treat player numbers as raw joystick numbers; afterwards 1 and 2 are
 * remapped.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// Every member is static, so the component instance holds no state and any script can call these
/// methods directly; a profile change is seen by all callers at once.
/// </summary>
[System.Serializable]
public class InputManager : MonoBehaviour
{
	// Button and axis names for the active gamepad
	public static string butX;        // X button
	public static string butY;        // Y button
	public static string butA;        // A button
	public static string butB;        // B button

	// Left Stick Axes
	public static string leftStickX;
	public static string leftStickY;
	public static string leftStickPush;

	// Right Stick Axes
	public static string rightStickX;
	public static string rightStickY;
	public static string rightStickPush;

	// DPad Axes
	public static string dPadX; // X axis for the D-pad
	public static string dPadY; // Y axis for the D-pad
	public static string Dleft; // D-pad left button
	public static string Dright; // D-pad right button
	public static string Dup; // D-pad up button
	public static string Ddown; // D-pad down button

	// Shoulder Buttons
	public static string leftTop;     // Top-left shoulder button
	public static string rightTop;    // Top-right shoulder button
	public static string leftTrigger;  // Bottom-left shoulder button
	public static string rightTrigger; // Bottom-right shoulder button
	public static string leftBottom;    // Bottom-left shoulder button
	public static string rightBottom;   // Bottom-right shoulder button

	// Extra Buttons
	public static string extraButt1;
	public static string extraButt2;

	/// <summary>
	/// When true, D-pad directions come from the dPadX/dPadY axes tested against ±0.5; when false,
	/// from the Dleft, Dright, Dup and Ddown buttons.
	/// </summary>
	public static bool analogDpad;
	/// <summary>
	/// When true, SLB and SRB are read from trigger axes instead of the leftBottom/rightBottom
	/// buttons; GetButton explains how one shared axis is split.
	/// </summary>
	public static bool analogTriggers;

	/// <summary>
	/// Label of the active profile; the query methods compare it with "No GamePad" to refuse input
	/// when SetPad found no device and no XRI or VOS mode applies.
	/// </summary>
	public static string gamePadName;

	/// <summary>
	/// SetPad reads this flag, so it has to be set before SetPad runs; when true, joystick
	/// detection is skipped and the XRI profile with XRIInputManager is used.
	/// </summary>
	public static bool xri;
	/// <summary>
	/// Read by SetPad in the same way as xri; when true, the VOS profile is applied and most
	/// queries go to VOSInputManager.
	/// </summary>
	public static bool vos;

	/// <summary>
	/// Each flag swaps which half of its analog D-pad axis counts as left/right (X) or up/down (Y).
	/// </summary>
	public static bool invertedXPad;
	public static bool invertedYPad;

	/// <summary>
	/// Number of names Input.GetJoystickNames returned at the last SetPad; IdentifyIDs uses it to
	/// decide whether to look for one controller or two.
	/// </summary>
	public static int padsQty;

	/// <summary>
	/// Joystick numbers 1 to 8 that IdentifyIDs assigns to player 1 and player 2; 0 means not
	/// found, and a player mapped to 0 gets no input from any query.
	/// </summary>
	public static int ctrlID1;
	public static int ctrlID2;
	/// <summary>
	/// Set by IdentifyIDs once the expected controllers are identified; from then on player numbers
	/// 1 and 2 are replaced by ctrlID1 and ctrlID2 in every query.
	/// </summary>
	public static bool iDSet;

	public static bool SetPad()
	{
		// Cleared first so a previous profile's label does not survive a call in which no profile
		// is applied.
		gamePadName = "";

		string[] padNames = Input.GetJoystickNames();
		padsQty = padNames.Length;

		// Real joysticks are only used when neither XR mode is on; with xri or vos set, the method
		// falls through to the XR profiles even if pads are connected.
		if (padsQty > 0 && xri == false && vos == false)
		{
			// Log the connected gamepad
			Debug.Log("GamePad Controller 1: " + padNames[0]);

			if (padsQty > 1)
			{
				Debug.Log("GamePad Controller 2: " + padNames[1]);
			}

			// A name match on the first joystick wins and returns before the platform defaults
			// below are considered.
			if(padNames[0].Contains("DUALSHOCK 4"))
			{
				SetPS4Pad();
				return true;
			}
			else if(padNames[0].Contains("DualSense Wireless"))
			{
				SetPS5Pad();
				return true;
			}
			
			// Without a recognised name the platform decides: macOS editor or player gets the PS5
			// layout, Windows player XBox, Android Samsung, iOS Moca. On any other platform,
			// including the Windows editor, no profile is applied and gamePadName stays empty, yet
			// true is still returned.
			if (Application.platform == RuntimePlatform.OSXEditor)
			{
				SetPS5Pad();
			}

			if (Application.platform == RuntimePlatform.OSXPlayer)
			{
				 SetPS5Pad();
			}

			if (Application.platform == RuntimePlatform.WindowsPlayer)
			{
				SetXBoxPad();
			}

			if (Application.platform == RuntimePlatform.Android)
			{
				SetSamsungPad();
			}

			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				SetMocaPad();
			}

			return true;
		}

		// Reached when no joystick is reported, or when xri or vos is set.
		Debug.Log("GamePad not Connected");
		gamePadName = "No GamePad";

		// These profiles replace gamePadName, so the "No GamePad" guards no longer block input. If
		// both flags are set, SetVOSPad runs last and overwrites the XRI assignments; the method
		// still returns false.
		if (xri)
		{
			SetXRIPad();
		}

		if (vos)
		{
			SetVOSPad();
		}

		return false;
	}

	// Identify connected gamepads
	public static IEnumerator IdentifyIDs()
	{
		// Polls once per frame, yielding before each scan, across joystick numbers 1 to 8 until
		// one of the listed controls is pressed. While iDSet is false, GetButton uses i as a raw
		// joystick number.
		if (padsQty > 0)
		{
			while (ctrlID1 == 0)
			{
				yield return null;

				// There is no break, so when several joysticks are pressed in the same frame a
				// later, higher number overwrites an earlier one.
				for (int i = 1; i < 9; i++)
				{
					if (GetButton("A", i) || GetButton("X", i) || GetButton("Y", i) || GetButton("B", i) ||
						GetButton("DPL", i) || GetButton("DPR", i) || GetButton("DPU", i) || GetButton("DPD", i) ||
						GetButton("SLT", i) || GetButton("SRT", i) || GetButton("SLB", i) || GetButton("SRB", i) ||
						GetButton("L3", i) || GetButton("R3", i) || GetButton("X1", i) || GetButton("X2", i))
					{
						ctrlID1 = i;

						// With one pad, identification is complete here; with two, iDSet stays
						// false until the second controller is found.
						if (padsQty == 1)
						{
							iDSet = true;
						}
					}
				}
			}
		}

		if (padsQty > 1)
		{
			while (ctrlID2 == 0)
			{
				yield return null;

				for (int i = 1; i < 9; i++)
				{
					// Skips the joystick already claimed by player 1. If that is 8, the index
					// becomes 9 and yield break ends the whole coroutine, so the reset and log at
					// the end never run.
					if (i == ctrlID1)
					{
						i++;
					}

					if (i == 9)
					{
						yield break;
					}

					if (GetButton("A", i) || GetButton("X", i) || GetButton("Y", i) || GetButton("B", i) ||
						GetButton("DPL", i) || GetButton("DPR", i) || GetButton("DPU", i) || GetButton("DPD", i) ||
						GetButton("SLT", i) || GetButton("SRT", i) || GetButton("SLB", i) || GetButton("SRB", i) ||
						GetButton("L3", i) || GetButton("R3", i) || GetButton("X1", i) || GetButton("X2", i))
					{
						ctrlID2 = i;
						iDSet = true;
						// Unlike the first scan, this stops at the first other joystick pressed.
						break;
					}
				}

				// In the "Game" scene without multiplayer, the wait for a second controller is
				// abandoned: 9 is stored only to end the while loop, and iDSet is set so player 1
				// remapping starts.
				if (Application.loadedLevelName == "Game" && GUISettingss.multiplayer == false)
				{
					ctrlID2 = 9;
					iDSet = true;
				}
			}
		}

		// Turns the 9 marker back into 0, so player 2 maps to 0 and every later query for player 2
		// returns false or 0.
		if (ctrlID2 == 9)
		{
			ctrlID2 = 0;
		}

		Debug.Log("Controllers IDs: " + ctrlID1+" & "+ctrlID2);
	}

	// Get axis values from the gamepad
	public static float GetAxis(string axisName, int playerNumber)
	{
		// Unlike the button queries, XRI mode gives 0 for every axis; the XRI profile leaves its
		// stick names empty.
		if (gamePadName == "No GamePad" || xri)
		{
			return 0f;
		}

		// Before identification, the joystick already claimed as player 1 is muted and other
		// numbers pass through as raw joystick numbers. Afterwards 1 and 2 are player slots and
		// any other number still passes through unchanged. The same mapping is repeated in each
		// button query.
		if (iDSet == false && playerNumber == ctrlID1)
		{
			return 0f;
		}
		else if (iDSet == true && playerNumber == 1)
		{
			playerNumber = ctrlID1;
		}
		else if (iDSet == true && playerNumber == 2)
		{
			playerNumber = ctrlID2;
		}

		// A mapped value of 0, such as player 2 after a single-player "Game" identification,
		// yields 0.
		if (playerNumber > 0)
		{
			if (axisName == "LX")
			{
				if (vos)
				{
					return VOSInputManager.GetAxis(leftStickX, playerNumber);
				}
				else
				{
					// Input axes are looked up as the profile name, " - ", then the joystick
					// number. For example, leftStickX "X axis" for joystick 2 becomes "X axis -
					// 2", so one such entry must be defined in the project's input settings for
					// each joystick number used.
					return Input.GetAxis(leftStickX + " - " + playerNumber.ToString());
				}
			}

			if (axisName == "LY")
			{
				if (vos)
				{
					return VOSInputManager.GetAxis(leftStickY, playerNumber);
				}
				else
				{
					// Y axes are negated only on the Input path; the VOS path returns its value
					// unchanged.
					return -Input.GetAxis(leftStickY + " - " + playerNumber.ToString());
				}
			}

			if (axisName == "RX")
			{
				if (vos)
				{
					return VOSInputManager.GetAxis(rightStickX, playerNumber);
				}
				else
				{
					return Input.GetAxis(rightStickX + " - " + playerNumber.ToString());
				}
			}

			if (axisName == "RY")
			{
				if (vos)
				{
					return VOSInputManager.GetAxis(rightStickY, playerNumber);
				}
				else
				{
					return -Input.GetAxis(rightStickY + " - " + playerNumber.ToString());
				}
			}
		}
		else
		{
			return 0f;
		}

		// Any name other than LX, LY, RX or RY gives 0.
		return 0f;
	}

	// Get a button press from the gamepad
	public static bool GetButton(string buttonName, int playerNumber)
	{
		// Unlike GetAxis, XRI and VOS modes pass this guard.
		if (gamePadName == "No GamePad" && xri == false && vos == false)
		{
			return false;
		}

		if (iDSet == false && playerNumber == ctrlID1)
		{
			return false;
		}
		else if (iDSet == true && playerNumber == 1)
		{
			playerNumber = ctrlID1;
		}
		else if (iDSet == true && playerNumber == 2)
		{
			playerNumber = ctrlID2;
		}

		if (playerNumber > 0)
		{
			// A direction is on when its axis passes ±0.5. With invertedXPad false, dPadX = -0.8
			// makes DPL true; with it true, the same value makes DPR true. This branch reads XRI
			// or Input only; the VOS profile sets analogDpad false.
			if (analogDpad)
			{
				float inputValue = 0f;

				if (xri)
				{
					inputValue = XRIInputManager.GetAxis(dPadX, playerNumber);
				}
				else
				{
					inputValue = Input.GetAxis(dPadX + " - " + playerNumber.ToString());
				}

				if (invertedXPad)
				{
					if (buttonName == "DPL") { return inputValue > 0.5f; }
					if (buttonName == "DPR") { return inputValue < -0.5f; }
				}
				else
				{
					if (buttonName == "DPL") { return inputValue < -0.5f; }
					if (buttonName == "DPR") { return inputValue > 0.5f; }
				}

				// Reached for DPU/DPD and for every other name, so the Y axis is read even for
				// face buttons before the checks below run.
				if (xri)
				{
					inputValue = XRIInputManager.GetAxis(dPadY, playerNumber);
				}
				else
				{
					inputValue = Input.GetAxis(dPadY + " - " + playerNumber.ToString());
				}

				if (invertedYPad)
				{
					if (buttonName == "DPU") { return inputValue > 0.5f; }
					if (buttonName == "DPD") { return inputValue < -0.5f; }
				}
				else
				{
					if (buttonName == "DPU") { return inputValue < -0.5f; }
					if (buttonName == "DPD") { return inputValue > 0.5f; }
				}
			}
			else
			{
				// Button D-pad reads VOS or Input. This branch has no XRI path; the XRI profile
				// uses the analog D-pad instead.
				if (buttonName == "DPL")
				{
					if (vos)
					{
						return VOSInputManager.GetButton(Dleft, playerNumber);
					}
					else
					{
						return Input.GetButton(Dleft + " - " + playerNumber.ToString());
					}
				}

				if (buttonName == "DPR") 
				{ 
					if (vos)
					{
						return VOSInputManager.GetButton(Dright, playerNumber);
					}
					else
					{
						return Input.GetButton(Dright + " - " + playerNumber.ToString());
					}
				}

				if (buttonName == "DPU")
				{
					if (vos)
					{
						return VOSInputManager.GetButton(Dup, playerNumber);
					}
					else
					{
						return Input.GetButton(Dup + " - " + playerNumber.ToString());
					}
				}

				if (buttonName == "DPD")
				{
					if (vos)
					{
						return VOSInputManager.GetButton(Ddown, playerNumber);
					}
					else
					{
						return Input.GetButton(Ddown + " - " + playerNumber.ToString());
					}
				}
			}

			// Face, top shoulder and extra buttons go to XRIInputManager when xri is set,
			// otherwise to VOSInputManager when vos is set, otherwise to Input with the
			// per-joystick name.
			if (buttonName == "A")
			{
				if (xri || vos)
				{if (xri)
					{
						return XRIInputManager.GetButton(butA, playerNumber);
					}
					else if (vos)
					{
						return VOSInputManager.GetButton(butA, playerNumber);
					}
				}
				else
				{
					return Input.GetButton(butA + " - " + playerNumber.ToString());
				}
			}

			if (buttonName == "X") 
			{
				if (xri || vos)
				{
					if (xri)
					{
						return XRIInputManager.GetButton(butX, playerNumber);
					}
					else if (vos)
					{
						return VOSInputManager.GetButton(butX, playerNumber);
					}
				}
				else
				{
					return Input.GetButton(butX + " - " + playerNumber.ToString());
				}
			}

			if (buttonName == "Y") 
			{ 
				if (xri || vos)
				{
					if (xri)
					{
						return XRIInputManager.GetButton(butY, playerNumber);
					}
					else if (vos)
					{
						return VOSInputManager.GetButton(butY, playerNumber);
					}
				}
				else
				{
					return Input.GetButton(butY + " - " + playerNumber.ToString());
				}
			}
			if (buttonName == "B") 
			{ 
				if (xri || vos)
				{
					if (xri)
					{
						return XRIInputManager.GetButton(butB, playerNumber);
					}
					else if (vos)
					{
						return VOSInputManager.GetButton(butB, playerNumber);
					}
				}
				else
				{
					return Input.GetButton(butB + " - " + playerNumber.ToString());
				}
			}
			if (buttonName == "SLT")
			{
				if (xri || vos)
				{
					if (xri)
					{
						return XRIInputManager.GetButton(leftTop, playerNumber);
					}
					else if (vos)
					{
						return VOSInputManager.GetButton(leftTop, playerNumber);
					}
				}
				else
				{
					return Input.GetButton(leftTop + " - " + playerNumber.ToString());
				}
			}

			if (buttonName == "SRT") 
			{
				if (xri || vos)
				{
					if (xri)
					{
						return XRIInputManager.GetButton(rightTop, playerNumber);
					}
					else if (vos)
					{
						return VOSInputManager.GetButton(rightTop, playerNumber);
					}
				}
				else
				{
					return Input.GetButton(rightTop + " - " + playerNumber.ToString());
				}
			}

			// VOS reads two separate trigger axes against 0.5. The Input path reads only
			// leftTrigger, one shared axis with left positive and right negative, as the XBox
			// profile names both triggers "3rd axis". A value of 0.8 reports SLB, -0.8 reports
			// SRB, and 0.5 reports neither.
			if (analogTriggers)
			{
				if (vos)
				{
					if (buttonName == "SLB") { return VOSInputManager.GetAxis(leftTrigger, playerNumber) > 0.5f; }
					if (buttonName == "SRB") { return VOSInputManager.GetAxis(rightTrigger, playerNumber) > 0.5f; }
				}
				else
				{
					float inputValue = Input.GetAxis(leftTrigger + " - " + playerNumber.ToString());

					if (buttonName == "SLB") { return inputValue > 0.7f; }
					if (buttonName == "SRB") { return inputValue < -0.7f; }
				}
			}
			else
			{
				// Button triggers read XRI or Input only; the VOS profile sets analogTriggers, so
				// it takes the analog branch above.
				if (buttonName == "SLB") 
				{
					if (xri)
					{
						return XRIInputManager.GetButton(leftBottom, playerNumber);
					}
					else
					{
						return Input.GetButton(leftBottom + " - " + playerNumber.ToString());
					}
				}

				if (buttonName == "SRB") 
				{
					if (xri)
					{
						return XRIInputManager.GetButton(rightBottom, playerNumber);
					}
					else
					{
						return Input.GetButton(rightBottom + " - " + playerNumber.ToString());
					}

				}
			}

			if (buttonName == "X1") 
			{
				if (xri || vos)
				{
					if (xri)
					{
						return XRIInputManager.GetButton(extraButt1, playerNumber);
					}
					else if (vos)
					{
						return VOSInputManager.GetButton(extraButt1, playerNumber);
					}
				}
				else
				{
					return Input.GetButton(extraButt1 + " - " + playerNumber.ToString()); 
				}
			}

			if (buttonName == "X2") 
			{ 
				if (xri || vos)
				{
					if (xri)
					{
						return XRIInputManager.GetButton(extraButt2, playerNumber);
					}
					else if (vos)
					{
						return VOSInputManager.GetButton(extraButt2, playerNumber);
					}
				}
				else
				{
					return Input.GetButton(extraButt2 + " - " + playerNumber.ToString()); 
				}
			}
		}
		else
		{
			return false;
		}

		// Names with no matching branch fall through to false.
		return false;
	}

	/// <summary>
	/// Same guard, player mapping and routing as GetButton, but button-backed controls report only
	/// the frame of the press. The analog D-pad and analog trigger tests are the same threshold
	/// checks as in GetButton, so those return true on every frame the control is held.
	/// </summary>
	public static bool GetButtonDown(string buttonName, int playerNumber)
	{
		if (gamePadName == "No GamePad" && xri == false && vos == false)
		{
			return false;
		}

		if (iDSet == false && playerNumber == ctrlID1)
		{
			return false;
		}
		else if (iDSet == true && playerNumber == 1)
		{
			playerNumber = ctrlID1;
		}
		else if (iDSet == true && playerNumber == 2)
		{
			playerNumber = ctrlID2;
		}

		if (playerNumber > 0)
		{
			if (analogDpad)
			{
				float inputValue = 0f;

				if (xri)
				{
					inputValue = XRIInputManager.GetAxis(dPadX, playerNumber);
				}
				else
				{
					inputValue = Input.GetAxis(dPadX + " - " + playerNumber.ToString());
				}

				if (invertedXPad)
				{
					if (buttonName == "DPL") { return inputValue > 0.5f; }
					if (buttonName == "DPR") { return inputValue < -0.5f; }
				}
				else
				{
					if (buttonName == "DPL") { return inputValue < -0.5f; }
					if (buttonName == "DPR") { return inputValue > 0.5f; }
				}

				if (xri)
				{
					inputValue = XRIInputManager.GetAxis(dPadY, playerNumber);
				}
				else
				{
					inputValue = Input.GetAxis(dPadY + " - " + playerNumber.ToString());
				}

				if (invertedYPad)
				{
					if (buttonName == "DPU") { return inputValue > 0.5f; }
					if (buttonName == "DPD") { return inputValue < -0.5f; }
				}
				else
				{
					if (buttonName == "DPU") { return inputValue < -0.5f; }
					if (buttonName == "DPD") { return inputValue > 0.5f; }
				}
			}
			else
			{
				if (buttonName == "DPL")
				{
					if (vos)
					{
						return VOSInputManager.GetButtonDown(Dleft, playerNumber);
					}
					else
					{
						return Input.GetButtonDown(Dleft + " - " + playerNumber.ToString());
					}
				}

				if (buttonName == "DPR") 
				{ 
					if (vos)
					{
						return VOSInputManager.GetButtonDown(Dright, playerNumber);
					}
					else
					{
						return Input.GetButtonDown(Dright + " - " + playerNumber.ToString());
					}
				}

				if (buttonName == "DPU")
				{
					if (vos)
					{
						return VOSInputManager.GetButtonDown(Dup, playerNumber);
					}
					else
					{
						return Input.GetButtonDown(Dup + " - " + playerNumber.ToString());
					}
				}

				if (buttonName == "DPD") 
				{
					if (vos)
					{
						return VOSInputManager.GetButtonDown(Ddown, playerNumber);
					}
					else
					{
						return Input.GetButtonDown(Ddown + " - " + playerNumber.ToString());
					}
				}
			}

			if (buttonName == "A")
			{
				if (xri || vos)
				{
					if (xri)
					{
						return XRIInputManager.GetButtonDown(butA, playerNumber);
					}
					else if (vos)
					{
						return VOSInputManager.GetButtonDown(butA, playerNumber);
					}
				}
				else
				{
					return Input.GetButtonDown(butA + " - " + playerNumber.ToString());
				}
			}

			if (buttonName == "X") 
			{
				if (xri || vos)
				{
					if (xri)
					{
						return XRIInputManager.GetButtonDown(butX, playerNumber);
					}
					else if (vos)
					{
						return VOSInputManager.GetButtonDown(butX, playerNumber);
					}
				}
				else
				{
					return Input.GetButtonDown(butX + " - " + playerNumber.ToString());
				}
			}

			if (buttonName == "Y") 
			{ 
				if (xri || vos)
				{
					if (xri)
					{
						return XRIInputManager.GetButtonDown(butY, playerNumber);
					}
					else if (vos)
					{
						return VOSInputManager.GetButtonDown(butY, playerNumber);
					}
				}
				else
				{
					return Input.GetButtonDown(butY + " - " + playerNumber.ToString());
				}
			}

			if (buttonName == "B") 
			{ 
				if (xri || vos)
				{
					if (xri)
					{
						return XRIInputManager.GetButtonDown(butB, playerNumber);
					}
					else if (vos)
					{
						return VOSInputManager.GetButtonDown(butB, playerNumber);
					}
				}
				else
				{
					return Input.GetButtonDown(butB + " - " + playerNumber.ToString());
				}
			}

			if (buttonName == "SLT") 
			{ 
				if (xri || vos)
				{
					if (xri)
					{
						return XRIInputManager.GetButtonDown(leftTop, playerNumber);
					}
					else if (vos)
					{
						return VOSInputManager.GetButtonDown(leftTop, playerNumber);
					}
				}
				else
				{
					return Input.GetButtonDown(leftTop + " - " + playerNumber.ToString());
				}
			}

			if (buttonName == "SRT") 
			{ 
				if (xri || vos)
				{
					if (xri)
					{
						return XRIInputManager.GetButtonDown(rightTop, playerNumber);
					}
					else if (vos)
					{
						return VOSInputManager.GetButtonDown(rightTop, playerNumber);
					}
				}
				else
				{
					return Input.GetButtonDown(rightTop + " - " + playerNumber.ToString());
				}
			}

			if (analogTriggers)
			{
				if (vos)
				{
					if (buttonName == "SLB") { return VOSInputManager.GetAxis(leftTrigger, playerNumber) > 0.5f; }
					if (buttonName == "SRB") { return VOSInputManager.GetAxis(rightTrigger, playerNumber) > 0.5f; }
				}
				else
				{
					// Same shared-axis split as in GetButton: above 0.7 is SLB, below -0.7 is SRB.
					float inputValue = Input.GetAxis(leftTrigger + " - " + playerNumber.ToString());

					if (buttonName == "SLB") { return inputValue > 0.7f; }
					if (buttonName == "SRB") { return inputValue < -0.7f; }
				}
			}
			else
			{
				if (buttonName == "SLB") 
				{
					if (xri)
					{
						return XRIInputManager.GetButtonDown(leftBottom, playerNumber);
					}
					else
					{
						return Input.GetButtonDown(leftBottom + " - " + playerNumber.ToString());
					}
				}

				if (buttonName == "SRB") 
				{
					if (xri)
					{
						return XRIInputManager.GetButtonDown(rightBottom, playerNumber);
					}
					else
					{
						return Input.GetButtonDown(rightBottom + " - " + playerNumber.ToString());
					}
				}
			}

			if (buttonName == "X1") 
			{
				if (xri || vos)
				{
					if (xri)
					{
						return XRIInputManager.GetButtonDown(extraButt1, playerNumber);
					}
					else if (vos)
					{
						return VOSInputManager.GetButtonDown(extraButt1, playerNumber);
					}
				}
				else
				{
					return Input.GetButtonDown(extraButt1 + " - " + playerNumber.ToString());
				}
			}

			if (buttonName == "X2") 
			{ 
				if (xri || vos)
				{
					if (xri)
					{
						return XRIInputManager.GetButtonDown(extraButt2, playerNumber);
					}
					else if (vos)
					{
						return VOSInputManager.GetButtonDown(extraButt2, playerNumber);
					}
				}
				else
				{
					return Input.GetButtonDown(extraButt2 + " - " + playerNumber.ToString());
				}
			}
		}
		else
		{
			return false;
		}

		return false;
	}


	/// <summary>
	/// Reads only Unity's Input class, with no XRI or VOS routing, and its guard checks only for
	/// "No GamePad".
	/// </summary>
	public static bool GetButtonUp(string buttonName, int playerNumber)
	{
		if (gamePadName == "No GamePad")
		{
			return false;
		}

		if (iDSet == false && playerNumber == ctrlID1)
		{
			return false;
		}
		else if (iDSet == true && playerNumber == 1)
		{
			playerNumber = ctrlID1;
		}
		else if (iDSet == true && playerNumber == 2)
		{
			playerNumber = ctrlID2;
		}

		if (playerNumber > 0)
		{
			// The analog tests negate GetButton's tests. With invertedXPad false, DPL is true
			// whenever dPadX is above -0.5, including 0 at rest, so they report every frame the
			// direction is not held, not just the release frame.
			if (analogDpad)
			{
				float inputValue = Input.GetAxis(dPadX + " - " + playerNumber.ToString());

				if (invertedXPad)
				{
					if (buttonName == "DPL") { return inputValue < 0.5f; }
					if (buttonName == "DPR") { return inputValue > -0.5f; }
				}
				else
				{
					if (buttonName == "DPL") { return inputValue > -0.5f; }
					if (buttonName == "DPR") { return inputValue < 0.5f; }
				}

				inputValue = Input.GetAxis(dPadY + " - " + playerNumber.ToString());

				if (invertedYPad)
				{
					if (buttonName == "DPU") { return inputValue < 0.5f; }
					if (buttonName == "DPD") { return inputValue > -0.5f; }
				}
				else
				{
					if (buttonName == "DPU") { return inputValue > -0.5f; }
					if (buttonName == "DPD") { return inputValue < 0.5f; }
				}
			}
			else
			{
				if (buttonName == "DPL") { return Input.GetButtonUp(Dleft + " - " + playerNumber.ToString()); }

				if (buttonName == "DPR") { return Input.GetButtonUp(Dright + " - " + playerNumber.ToString()); }

				if (buttonName == "DPU") { return Input.GetButtonUp(Dup + " - " + playerNumber.ToString()); }

				if (buttonName == "DPD") { return Input.GetButtonUp(Ddown + " - " + playerNumber.ToString()); }
			}

			if (buttonName == "A") { return Input.GetButtonUp(butA + " - " + playerNumber.ToString()); }

			if (buttonName == "X") { return Input.GetButtonUp(butX + " - " + playerNumber.ToString()); }

			if (buttonName == "Y") { return Input.GetButtonUp(butY + " - " + playerNumber.ToString()); }

			if (buttonName == "B") { return Input.GetButtonUp(butB + " - " + playerNumber.ToString()); }

			if (buttonName == "SLT") { return Input.GetButtonUp(leftTop + " - " + playerNumber.ToString()); }

			if (buttonName == "SRT") { return Input.GetButtonUp(rightTop + " - " + playerNumber.ToString()); }

			// On the shared leftTrigger axis, SLB is true below 0.7 and SRB above -0.7, so at rest
			// (0) both report true.
			if (analogTriggers)
			{
				float inputValue = Input.GetAxis(leftTrigger + " - " + playerNumber.ToString());

				if (buttonName == "SLB") { return inputValue < 0.7f; }
				if (buttonName == "SRB") { return inputValue > -0.7f; }
			}
			else
			{
				if (buttonName == "SLB") { return Input.GetButtonUp(leftBottom + " - " + playerNumber.ToString()); }

				if (buttonName == "SRB") { return Input.GetButtonUp(rightBottom + " - " + playerNumber.ToString()); }
			}

			if (buttonName == "X1") { return Input.GetButtonUp(extraButt1 + " - " + playerNumber.ToString()); }

			if (buttonName == "X2") { return Input.GetButtonUp(extraButt2 + " - " + playerNumber.ToString()); }
		}
		else
		{
			return false;
		}

		return false;
	}

	/// <summary>
	/// Android profile with an analog D-pad on axes 5 and 6 and button triggers 4 and 5. leftTop
	/// and rightTop are not written, so SLT and SRT keep whatever names an earlier profile set.
	/// </summary>
	public static void SetSamsungPad()
	{
		// Samsung Gamepad button bindings
		Debug.Log("SetSamsungPad");
		gamePadName = "Samsung";

		butX = "joystick button 2";        // X button
		butY = "joystick button 3";        // Y button
		butA = "joystick button 0";        // A button
		butB = "joystick button 1";        // B button

		// Left Stick Axes
		leftStickX = "X axis";
		leftStickY = "Y axis";
		leftStickPush = "joystick button 8";

		// Right Stick Axes
		rightStickX = "3rd axis";
		rightStickY = "4th axis";
		rightStickPush = "joystick button 9";

		// DPad Axes
		analogDpad = true;
		invertedXPad = false;
		invertedYPad = false;
		dPadX = "5th axis"; // X axis for the D-pad
		dPadY = "6th axis"; // Y axis for the D-pad

		// Shoulder Buttons
		analogTriggers = false; 
		leftBottom = "joystick button 4";  // Bottom-left shoulder button
		rightBottom = "joystick button 5"; // Bottom-right shoulder button

		extraButt1 = "joystick button 10";

		extraButt2 = "joystick button 11";
	}

	/// <summary>
	/// Fields not written here, such as leftBottom, rightBottom and the extra buttons, keep their
	/// earlier values.
	/// </summary>
	public static void SetAmazonPAD()
	{
		// Amazon Gamepad button bindings
		Debug.Log("SetAmazonPAD");
		gamePadName = "Amazon";

		butX = "joystick button 2";        // X button
		butY = "joystick button 3";        // Y button
		butA = "joystick button 0";        // A button
		butB = "joystick button 1";        // B button

		// Left Stick Axes
		leftStickX = "X axis";
		leftStickY = "Y axis";
		leftStickPush = "joystick button 8";

		// Right Stick Axes
		rightStickX = "3rd axis";
		rightStickY = "4th axis";
		rightStickPush = "joystick button 9";

		// DPad Axes
		analogDpad = true;
		invertedXPad = false;
		invertedYPad = false;
		dPadX = "5th axis"; // X axis for the D-pad
		dPadY = "6th axis"; // Y axis for the D-pad

		// Shoulder Buttons
		leftTop = "joystick button 4";     // Top-left shoulder button
		rightTop = "joystick button 5";    // Top-right shoulder button
		analogTriggers = false; 
	}

	/// <summary>
	/// Button D-pad profile: analogDpad false makes the queries read Dleft, Dright, Dup and Ddown
	/// instead of the D-pad axes.
	/// </summary>
	public static void SetPS3Pad()
	{
		// Sony Gamepad button bindings
		Debug.Log("SetPS3Pad");
		gamePadName = "PlayStation3";

		butX = "joystick button 15";        // X button
		butY = "joystick button 12";        // Y button
		butA = "joystick button 14";        // A button
		butB = "joystick button 13";        // B button

		// Left Stick Axes
		leftStickX = "X axis";
		leftStickY = "Y axis";
		leftStickPush = "joystick button 1";

		// Right Stick Axes
		rightStickX = "3rd axis";
		rightStickY = "4th axis";
		rightStickPush = "joystick button 2";

		// DPad Axes
		analogDpad = false;
		invertedXPad = false;
		invertedYPad = false;
		Dleft = "joystick button 7";
		Dright = "joystick button 5";
		Dup = "joystick button 4";
		Ddown = "joystick button 6";

		// Shoulder Buttons
		leftTop = "joystick button 10";     // Top-left shoulder button
		rightTop = "joystick button 11";    // Top-right shoulder button
		analogTriggers = false; 
		leftBottom = "joystick button 8";  // Bottom-left shoulder button
		rightBottom = "joystick button 9"; // Bottom-right shoulder button

		extraButt1 = "joystick button 3";

		extraButt2 = "joystick button 0";
	}

	/// <summary>
	/// Stick pushes are set to empty strings; no query method reads leftStickPush or
	/// rightStickPush.
	/// </summary>
	public static void SetPS4Pad()
	{
		// Sony Gamepad button bindings
		Debug.Log("SetPS4Pad");
		gamePadName = "PlayStation4";

		butX = "joystick button 0";        // X button
		butY = "joystick button 3";        // Y button
		butA = "joystick button 1";        // A button
		butB = "joystick button 2";        // B button

		// Left Stick Axes
		leftStickX = "X axis";
		leftStickY = "Y axis";
		leftStickPush = "";

		// Right Stick Axes
		rightStickX = "3rd axis";
		rightStickY = "4th axis";
		rightStickPush = "";

		// DPad Axes
		analogDpad = true;
		invertedXPad = false;
		invertedYPad = false;
		dPadX = "8th axis"; // X axis for the D-pad
		dPadY = "9th axis"; // Y axis for the D-pad

		// Shoulder Buttons
		leftTop = "joystick button 4";     // Top-left shoulder button
		rightTop = "joystick button 5";    // Top-right shoulder button
		analogTriggers = false; 
		leftBottom = "joystick button 6";  // Bottom-left shoulder button
		rightBottom = "joystick button 7"; // Bottom-right shoulder button

		extraButt1 = "joystick button 8";

		extraButt2 = "joystick button 9";
	}

	/// <summary>
	/// Matches SetPS4Pad except that the D-pad uses axes 7 and 8 instead of 8 and 9. It stores the
	/// same "PlayStation4" label, so gamePadName does not tell the two apart.
	/// </summary>
	public static void SetPS5Pad()
	{
		// Sony Gamepad button bindings
		Debug.Log("SetPS5Pad");
		gamePadName = "PlayStation4";

		butX = "joystick button 0";        // X button
		butY = "joystick button 3";        // Y button
		butA = "joystick button 1";        // A button
		butB = "joystick button 2";        // B button

		// Left Stick Axes
		leftStickX = "X axis";
		leftStickY = "Y axis";
		leftStickPush = "";

		// Right Stick Axes
		rightStickX = "3rd axis";
		rightStickY = "4th axis";
		rightStickPush = "";

		// DPad Axes
		analogDpad = true;
		invertedXPad = false;
		invertedYPad = false;
		dPadX = "7th axis"; // X axis for the D-pad
		dPadY = "8th axis"; // Y axis for the D-pad

		// Shoulder Buttons
		leftTop = "joystick button 4";     // Top-left shoulder button
		rightTop = "joystick button 5";    // Top-right shoulder button
		analogTriggers = false; 
		leftBottom = "joystick button 6";  // Bottom-left shoulder button
		rightBottom = "joystick button 7"; // Bottom-right shoulder button

		extraButt1 = "joystick button 8";

		extraButt2 = "joystick button 9";
	}

	/// <summary>
	/// invertedYPad is true, so a positive dPadY reads as DPU. Both triggers name "3rd axis", the
	/// shared axis that GetButton splits by sign.
	/// </summary>
	public static void SetXBoxPad()
	{
		// XBox Gamepad button bindings
		Debug.Log("SetXBoxPad");
		gamePadName = "XBox";

		butX = "joystick button 2";        // X button
		butY = "joystick button 3";        // Y button
		butA = "joystick button 0";        // A button
		butB = "joystick button 1";        // B button

		// Left Stick Axes
		leftStickX = "X axis";
		leftStickY = "Y axis";
		leftStickPush = "joystick button 8";

		// Right Stick Axes
		rightStickX = "4th axis";
		rightStickY = "5th axis";
		rightStickPush = "joystick button 9";

		// DPad Axes
		analogDpad = true;
		invertedXPad = false;
		invertedYPad = true;
		dPadX = "6th axis"; // X axis for the D-pad
		dPadY = "7th axis"; // Y axis for the D-pad

		// Shoulder Buttons
		leftTop = "joystick button 4";     // Top-left shoulder button
		rightTop = "joystick button 5";    // Top-right shoulder button
		analogTriggers = true; 
		leftTrigger = "3rd axis"; 
		rightTrigger = "3rd axis"; 

		extraButt1 = "joystick button 6";

		extraButt2 = "joystick button 7";
	}

	/// <summary>
	/// Inversion flags, analogTriggers and the extra buttons are not written here, so they keep the
	/// values of any earlier profile.
	/// </summary>
	public static void SetMocaPad()
	{
		// Moca Gamepad button bindings
		Debug.Log("SetMocaPad");
		gamePadName = "Moca";

		butX = "joystick button 15";        // X button
		butY = "joystick button 12";        // Y button
		butA = "joystick button 14";        // A button
		butB = "joystick button 13";        // B button

		// Left Stick Axes
		leftStickX = "X axis";
		leftStickY = "Y axis";
		leftStickPush = "joystick button 1";

		// Right Stick Axes
		rightStickX = "3rd axis";
		rightStickY = "4th axis";
		rightStickPush = "joystick button 2";

		// DPad Axes
		analogDpad = false;
		Dleft = "joystick button 7";
		Dright = "joystick button 5";
		Dup = "joystick button 4";
		Ddown = "joystick button 6";

		// Shoulder Buttons
		leftTop = "joystick button 8";     // Top-left shoulder button
		rightTop = "joystick button 9";    // Top-right shoulder button
		leftBottom = "joystick button 10";  // Bottom-left shoulder button
		rightBottom = "joystick button 11"; // Bottom-right shoulder button
	}

	/// <summary>
	/// These names go unchanged to XRIInputManager. Stick names are empty because GetAxis returns 0
	/// in XRI mode, and the D-pad comes from thumbstickX/thumbstickY with Y inverted.
	/// </summary>
	public static void SetXRIPad()
	{
		// XRI controller button bindings
		Debug.Log("SetXRIPad");
		gamePadName = "XRI Controller";

		butX = "gripButton";        // X button
		butY = "buttonB";        // Y button
		butA = "triggerButton";        // A button
		butB = "stickButton";        // B button

		// Left Stick Axes
		leftStickX = "";
		leftStickY = "";
		leftStickPush = "";

		// Right Stick Axes
		rightStickX = "";
		rightStickY = "";
		rightStickPush = "";

		// DPad Axes
		analogDpad = true;
		invertedXPad = false;
		invertedYPad = true;
		dPadX = "thumbstickX"; // X axis for the D-pad
		dPadY = "thumbstickY"; // Y axis for the D-pad

		// Shoulder Buttons
		leftTop = "";     // Top-left shoulder button
		rightTop = "";    // Top-right shoulder button
		analogTriggers = false; 
		leftBottom = "";  // Bottom-left shoulder button
		rightBottom = ""; // Bottom-right shoulder button

		extraButt1 = "buttonA";

		extraButt2 = "";
	}

	/// <summary>
	/// These names go unchanged to VOSInputManager. The D-pad uses named buttons and the triggers
	/// use two separate axes, matching the VOS branches in GetButton and GetButtonDown.
	/// </summary>
	public static void SetVOSPad()
	{
		// VOS controller button bindings
		Debug.Log("SetVOSPad");
		gamePadName = "VOS Controller";

		butX = "buttonX";        // X button
		butY = "buttonY";        // Y button
		butA = "buttonA";        // A button
		butB = "buttonB";        // B button

		// Left Stick Axes
		leftStickX = "leftStickX";
		leftStickY = "leftStickY";
		leftStickPush = "";

		// Right Stick Axes
		rightStickX = "rightStickX";
		rightStickY = "rightStickY";
		rightStickPush = "";

		// DPad Axes
		analogDpad = false;
		Dleft = "padLeft";
		Dright = "padRight";
		Dup = "padUp";
		Ddown = "padDown";
		invertedXPad = false;
		invertedYPad = false;

		// Shoulder Buttons
		leftTop = "leftTopShoulder";     // Top-left shoulder button
		rightTop = "rightTopShoulder";    // Top-right shoulder button
		analogTriggers = true; 
		leftTrigger = "leftTrigger";  // Bottom-left shoulder button
		rightTrigger = "rightTrigger"; // Bottom-right shoulder button

		extraButt1 = "startButton";

		extraButt2 = "selectButton";
	}
}
