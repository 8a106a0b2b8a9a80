/*
 * Static wrappers that forward lock-screen enable and disable requests to native functions bound
 * through DllImport("__Internal").
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class IOSUtility
{
	/// <summary>
	/// "__Internal" resolves against native code linked into the app binary itself.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void U3dEnableLockScreen();
	
	[DllImport("__Internal")]
	private static extern void U3dDisableLockScreen();
	//------------------------分割线-----------------------------
	
	public static void EnableLockScreen()
	{
		U3dEnableLockScreen();
	}
	
	public static void DisableLockScreen()
	{
		U3dDisableLockScreen();
	}
}
