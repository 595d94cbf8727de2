/*
 * Keeps a UI toggle and the static paypalProcessor choice in step. The toggle flagged with
 * paypalFlag writes its state to paypalProcessor, and quabeTixCheckout watches that value. The
 * label turns black when the toggle is on and white when it is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleProcessors : MonoBehaviour
{
	public bool paypalFlag;

	public static bool deactivateStripe;

	public static bool deactivatePaypal;

	public static bool paypalProcessor;

	private void Start()
	{
		// Toggles are initialized only when PayPal is already the selected processor.
		if (!paypalProcessor)
		{
			return;
		}
		if (paypalFlag)
		{
			base.gameObject.GetComponent<Toggle>().isOn = true;
		}
		else
		{
			base.gameObject.GetComponent<Toggle>().isOn = false;
		}
	}

	public void OnUpdate()
	{
		if (base.gameObject.GetComponent<Toggle>().isOn)
		{
			base.gameObject.GetComponentInChildren<Text>().color = Color.black;
		}
		else
		{
			base.gameObject.GetComponentInChildren<Text>().color = Color.white;
		}
		if (paypalFlag)
		{
			paypalProcessor = base.gameObject.GetComponent<Toggle>().isOn;
		}
	}
}
