// Stand-in for the Etcetera Android plugin: the email composer, logged; the last subject is kept.
using UnityEngine;

public static class EtceteraAndroid
{
	public static string lastEmailSubject;

	public static void showEmailComposer(string to, string subject, string body, bool isHTML)
	{
		Debug.Log("EtceteraAndroid.showEmailComposer to '" + to + "' subject '" + subject + "' html " + isHTML + ": " + body);
		lastEmailSubject = subject;
	}
}
