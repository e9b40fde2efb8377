using UnityEngine;

/// <summary>
/// One kind of object a spawner level spawns from a pool: up to maxCount alive at once, one every
/// spawnDelay frames, spawnDistance to the left or right of the camera at height y. Each spawned
/// object keeps this as its spawnerObject and gives its slot back when it goes.
/// </summary>
[System.Serializable]
public class DORDANOR_SpawnerObject
{
	public GameObject prefab;
	public string poolName = "Critters";
	public int maxCount = 3;
	public float spawnDelay = 60;
	public float y;
	public float spawnDistance = 400;
	public bool isBullet;

	[System.NonSerialized]
	public int currentSpawnCount;
	[System.NonSerialized]
	public float timer;
}
