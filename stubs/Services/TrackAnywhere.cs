// Stand-in for the TrackAnywhere analytics service: events, logged and kept in order.
using System.Collections.Generic;
using UnityEngine;

public static class TrackAnywhere
{
	public static List<(int eventId, int value)> events = new List<(int eventId, int value)>();

	public static void RegisterEvent(int eventId, int value)
	{
		Debug.Log("TrackAnywhere.RegisterEvent " + eventId + " value " + value);
		events.Add((eventId, value));
	}
}
