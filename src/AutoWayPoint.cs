using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A pedestrian waypoint; connected are the waypoints a walker may go on to from here.
/// </summary>
public class AutoWayPoint : MonoBehaviour
{
	public List<AutoWayPoint> connected = new List<AutoWayPoint>();
	static List<AutoWayPoint> enabledWaypoints = new List<AutoWayPoint>();

	void OnEnable()
	{
		enabledWaypoints.Add(this);
	}

	void OnDisable()
	{
		enabledWaypoints.Remove(this);
	}

	public static AutoWayPoint FindClosest(Vector3 position)
	{
		AutoWayPoint closest = null;
		float closestDistance = 0;
		foreach(AutoWayPoint waypoint in enabledWaypoints)
		{
			float distance = Vector3.Distance(waypoint.transform.position, position);
			if(closest == null || distance < closestDistance)
			{
				closest = waypoint;
				closestDistance = distance;
			}
		}
		return closest;
	}
}
