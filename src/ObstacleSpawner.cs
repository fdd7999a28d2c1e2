using UnityEngine;
using System.Collections;

/// <summary>
/// Puts an obstacle from a randomly picked pool on some of the new road chunks.
/// </summary>
public class ObstacleSpawner : MonoBehaviour
{
	public EditedObjectPool[] obstaclePools;
	public float spawnChance;

	// One loading unit per pool.
	public void AddLoadObjects()
	{
		LoadingManager.AddObject(obstaclePools.Length);
	}

	public IEnumerator LoadObstacleThread()
	{
		foreach(EditedObjectPool pool in obstaclePools)
		{
			pool.DisableAll();
			LoadingManager.ObjectLoaded(1);
			yield return null;
		}
	}

	public void Spawn(GameObject chunk)
	{
		if(Random.value < spawnChance)
		{
			EditedObjectPool pool = obstaclePools[Random.Range(0, obstaclePools.Length)];
			pool.Instantiate(chunk.transform.position, chunk.transform.rotation);
		}
	}
}
