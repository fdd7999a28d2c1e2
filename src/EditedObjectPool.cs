using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps count inactive clones of prefab as its children and hands them out in turn, so when all
/// are out the oldest one comes back.
/// </summary>
public class EditedObjectPool : MonoBehaviour
{
	public GameObject prefab;
	public int count;
	public List<GameObject> instances = new List<GameObject>();
	private int next;

	void Awake()
	{
		MakeInstances();
	}

	void MakeInstances()
	{
		if(!prefab || instances.Count > 0)
		{
			return;
		}
		for(int i = 0; i < count; i++)
		{
			GameObject instance = Object.Instantiate(prefab) as GameObject;
			instance.SetActive(false);
			instance.transform.parent = transform;
			instances.Add(instance);
		}
	}

	public GameObject Instantiate()
	{
		GameObject instance = Next();
		instance.SetActive(true);
		return instance;
	}

	public GameObject Instantiate(Vector3 position, Quaternion rotation)
	{
		GameObject instance = Next();
		instance.transform.position = position;
		instance.transform.rotation = rotation;
		instance.SetActive(true);
		return instance;
	}

	public void DisableAll()
	{
		MakeInstances();
		foreach(GameObject instance in instances)
		{
			instance.SetActive(false);
		}
	}

	// Deactivated, so that activating it runs its OnEnable again.
	GameObject Next()
	{
		MakeInstances();
		GameObject instance = instances[next];
		next = (next + 1) % instances.Count;
		instance.SetActive(false);
		return instance;
	}
}
