// The game's own class: purchase and licence state, and the licence server's addresses.
using System;
using UnityEngine;

public class UIAbout : MonoBehaviour
{
	// Licence server (answered by the web stand-in from stubs/server/motorbike.server/, which holds no licence answers).
	public static string thepaddress = "http://motorbike.server/Motorbike/Licence/CheckPayPerPlay.php";
	public static string theppaddress = "http://motorbike.server/Motorbike/Licence/ChargePayPerPlay.php";
	public static string thesaddress = "http://motorbike.server/Motorbike/Licence/CheckSubscription.php";
	public static string themaddress = "http://motorbike.server/Motorbike/Licence/CheckMachine.php";

	public static bool unlocked = false;
	public static int koins = 0;
	public static bool coincharged = false;
	public static AppStore appStore = AppStore.Mobile;
	public static bool unibill = false;
	public static string orderID = "";
	public static int boughtItem = 0;
	public static string expiration = "";
	public static string messageString = "";
	public static bool updateInterface = false;

	// The licence code is derived with a secret that is not part of this project, so no code is made here:
	// each call returns a fresh random value, never null or empty, so no entered or stored code can equal it.
	public static string generatePassword(string email, string product)
	{
		return "no-licence-secret-" + Guid.NewGuid().ToString("N");
	}

	// Registers a purchase with the licence server before it is confirmed; the server stand-in has no registration, so it only logs.
	public void PrePurchaseRegistration(string email, string product)
	{
		Debug.Log("PrePurchaseRegistration: " + product + " for " + email + " (" + orderID + ") not registered: no licence server");
		updateInterface = true;
	}
}
