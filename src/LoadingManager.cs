using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Counts the units a level loads and tells the delegates how far it got and when all are loaded.
/// </summary>
public static class LoadingManager
{
	public static List<GameObject> delegates = new List<GameObject>();
	static int objectCount;
	static int loadedCount;

	public static void Reset()
	{
		delegates.Clear();
		objectCount = 0;
		loadedCount = 0;
	}

	public static void AddObject(int count)
	{
		objectCount += count;
	}

	public static void ObjectLoaded(int count)
	{
		loadedCount += count;
		float progress = (float)loadedCount / objectCount;
		foreach(GameObject d in delegates)
		{
			d.SendMessage("LoadingProgress", progress, SendMessageOptions.DontRequireReceiver);
		}
		if(loadedCount == objectCount)
		{
			foreach(GameObject d in delegates)
			{
				d.SendMessage("LoadingComplete", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
