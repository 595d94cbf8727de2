/*
 * Swaps a Button's normal and selected colors once at startup, depending on the GUISettingss.ps3
 * flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonColorsPAD : MonoBehaviour {

    Button myButton;

	void Start ()
    {
        myButton = this.GetComponent<Button>();
        if (myButton == null) return;

        // ColorBlock is a struct, so the edited copy only takes effect once it is assigned back
        // below.
        ColorBlock myColors = myButton.colors;

        if (GUISettingss.ps3)
        {
            myColors.normalColor = Color.grey;
            myColors.selectedColor = Color.white;
        }
        else
        {
            myColors.normalColor = Color.white;
            myColors.selectedColor = Color.grey;
        }

        myButton.colors = myColors;
    }
}
