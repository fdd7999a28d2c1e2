// Stand-in for the iOS sharing plugin: sending an email, logged.
using UnityEngine;

public static class iPhoneShareBinding
{
	public static void SendEmail(string subject, string body, bool isHTML)
	{
		Debug.Log("iPhoneShareBinding.SendEmail subject '" + subject + "' html " + isHTML + ": " + body);
	}
}
