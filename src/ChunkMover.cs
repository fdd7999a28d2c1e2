// Generates new chunks for the endless level. This can be integrated with an enemy/pickup spawning system to generate enemies/pickups.
using UnityEngine;

/// <summary>
/// Chunks form a grid of ChunkCountWidth columns by ChunkCount rows spaced ChunkLength apart in z;
/// StartGame sets startX and nextZ, which Update relies on.
/// </summary>
public class ChunkMover : MonoBehaviour
{
	public EditedObjectPool ChunkPool;
	public int ChunkLength;
	public int ChunkWidth;
	public  int ChunkCount;
	public int ChunkCountWidth;
	public Transform PlayerTransform;
	public float chunkY;
	private float offsetX;
	public ObstacleSpawner obstacleSpawner;
	private float startX;
	private int nextZ;
	public bool autoInitialize;
	
	public void Start()
	{
		offsetX = transform.position.x;

		if(autoInitialize)
			StartGame();
	}

	public void StartGame()
	{
		// Centers the columns on the spawner's x: with 3 columns 10 wide, startX is -10, giving x
		// offsets -10, 0 and 10.
		startX = (ChunkCountWidth - 1) * ChunkWidth / 2f;
		startX *= -1;
		// Clear the object pool.
		ChunkPool.DisableAll();
		// Spawn the pre-defined number of chunks.
		SpawnInitialChunks();
		// On the first call nextZ is still 0 while the initial rows spawn, so they start at z 0.
		nextZ = ChunkLength;
	}

	
	void Update ()
	{
		// At most one row is added per frame: with ChunkLength 20 and ChunkCount 5, the initial
		// rows sit at z 0 to 80, so passing z 20 adds a row at 100 and moves nextZ to 40.
		if (PlayerTransform.position.z > nextZ)
		{
			if(obstacleSpawner) {
				for(int iz = 0; iz < ChunkCountWidth; iz++) {
					obstacleSpawner.Spawn(ChunkPool.Instantiate(new Vector3(startX + iz*ChunkWidth + offsetX, chunkY, nextZ + ChunkLength*(ChunkCount-1)),Quaternion.identity));
				}
			} else {
				for(int iz = 0; iz < ChunkCountWidth; iz++)
					ChunkPool.Instantiate(new Vector3(startX + iz*ChunkWidth + offsetX, chunkY, nextZ + ChunkLength*(ChunkCount-1)),Quaternion.identity);
			}
			nextZ += ChunkLength;
		}
	}
	
	void SpawnInitialChunks()
	{
		for (int i = 0; i < ChunkCount; i++)
		{
			for(int iz = 0; iz < ChunkCountWidth; iz++) {
				if(obstacleSpawner) {
					obstacleSpawner.Spawn(ChunkPool.Instantiate(new Vector3(startX + iz * ChunkWidth + offsetX, chunkY, nextZ + (ChunkLength*i)),Quaternion.identity));
				} else {
					ChunkPool.Instantiate(new Vector3(startX + iz * ChunkWidth + offsetX, chunkY, nextZ + (ChunkLength*i)),Quaternion.identity);
				}
			}
		}
	}
}
