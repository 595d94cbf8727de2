// The game's own class: the machine's network hardware addresses.
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;

public static class MacFinder
{
	// Each MAC address as upper-case hex without separators (e.g. "0A1B2C3D4E5F"); empty if none can be read.
	public static string[] GetMacAddress()
	{
		List<string> macs = new List<string>();
		try
		{
			foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
			{
				if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
				{
					continue;
				}
				string mac = nic.GetPhysicalAddress().ToString().ToUpperInvariant();
				if (mac.Length > 0 && mac.Trim('0').Length > 0 && !macs.Contains(mac))
				{
					macs.Add(mac);
				}
			}
		}
		catch (Exception)
		{
		}
		return macs.ToArray();
	}
}
