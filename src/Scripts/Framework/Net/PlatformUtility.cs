/*
 * Gives device identifiers: the first non-loopback interface's MAC as separator-free hex, or empty
 * if none, and a new 32-digit hyphen-free GUID.
 */
using System.Net.NetworkInformation;

public class PlatformUtility
{
	public static string GetMacAddress()
	{
		foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
		{
			string mac = nic.GetPhysicalAddress().ToString();
			if (nic.NetworkInterfaceType != NetworkInterfaceType.Loopback && mac.Length > 0)
				return mac;
		}
		return string.Empty;
	}

	public static string GenerateGUID()
	{
		return System.Guid.NewGuid().ToString("N");
	}
}
