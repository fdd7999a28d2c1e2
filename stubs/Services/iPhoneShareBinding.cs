// Stand-in for the iOS sharing plugin: sending an email, logged; the last subject is kept.
using UnityEngine;

public static class iPhoneShareBinding
{
	public static string lastEmailSubject;

	public static void SendEmail(string subject, string body, bool isHTML)
	{
		Debug.Log("iPhoneShareBinding.SendEmail subject '" + subject + "' html " + isHTML + ": " + body);
		lastEmailSubject = subject;
	}
}
