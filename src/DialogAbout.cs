/*
 * Shows and hides a dialog that has a title and a message, while keeping the shown flag in step.
 * Hiding also clears UIAbout.messageString and raises UIAbout.updateInterface.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogAbout : MonoBehaviour
{
	public Text title;

	public Text message;

	public bool shown;

	public void ShowMe()
	{
		base.gameObject.SetActive(true);
		shown = true;
	}

	public void HideMe()
	{
		UIAbout.messageString = "";
		base.gameObject.SetActive(false);
		shown = false;
		UIAbout.updateInterface = true;
	}

	public void SetTitle(string text)
	{
		title.gameObject.SetActive(true);
		title.text = text;
	}

	public void SetText(string text)
	{
		message.text = text;
	}
}
