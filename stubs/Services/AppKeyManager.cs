// Stand-in for the AppKey purchase check: it stays in force. Not supported and no key held, unless a
// test sets the public fields itself; the wizard only logs and grants nothing.
using System.Collections.Generic;
using UnityEngine;

public static class AppKeyManager
{
	public static bool supported;
	public static List<string> heldKeys = new List<string>();

	public static bool IsAppKeySupported()
	{
		return supported;
	}

	public static void CheckAppKeyWithWizard(string carName)
	{
		Debug.Log("AppKeyManager.CheckAppKeyWithWizard " + carName + ": no key granted");
	}

	public static bool IsAppKeyHeld(string carName)
	{
		return heldKeys.Contains(carName);
	}
}
