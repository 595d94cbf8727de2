/*
 * Toggles this dialog panel between an info message and an internet-error message, hiding the info
 * button while the panel is open.
 */
using UnityEngine;

public class DialogsStore : MonoBehaviour
{

    public GameObject internetMsg;
    public UnityEngine.UI.Text internetText;
    public GameObject infoMsg;
    public GameObject infoButton;

    void Start()
    {
        internetText.text = LanguageManager.GetText("InternetError");
    }


    public void ShowHideMe()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
            if (infoButton)
                infoButton.SetActive(true);
            // Closing resets the panel to its info view, so a later toggle-open shows the info
            // message, not a leftover internet error.
            infoMsg.SetActive(true);
            if (internetMsg)
                internetMsg.SetActive(false);
        }
        else
        {    
            gameObject.SetActive(true);
            if (infoButton)
                infoButton.SetActive(false);
        }
    }


    /// <summary>
    /// Opens the panel straight into the error view, swapping the info message out.
    /// </summary>
    public void ShowInternetMsg()
    {
        gameObject.SetActive(true);
        if (infoButton)
            infoButton.SetActive(false);
        infoMsg.SetActive(false);
        if (internetMsg)
            internetMsg.SetActive(true);    
    }

}
