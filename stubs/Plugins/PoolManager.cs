// Stand-in for the PoolManager plugin: named pools that reuse despawned copies of a prefab.
// PoolManager is declared in the global namespace, as the scripts call it unqualified; its pools
// live in PathologicalGames, which one script names. Not the plugin; see README.
using System.Collections.Generic;
using UnityEngine;

public class PoolManager
{
	public static readonly PathologicalGames.SpawnPoolsDict Pools = new PathologicalGames.SpawnPoolsDict();
}

namespace PathologicalGames
{
	public class SpawnPoolsDict
	{
		Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		/// <summary>A pool exists once named; a scene load clears it with its objects.</summary>
		public SpawnPool this[string key]
		{
			get
			{
				SpawnPool p;
				if (!pools.TryGetValue(key, out p) || p == null)
				{
					p = new GameObject(key + "Pool").AddComponent<SpawnPool>();
					p.poolName = key;
					pools[key] = p;
				}
				return p;
			}
		}
	}

	public class SpawnPool : MonoBehaviour
	{
		public string poolName;
		Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
		List<Transform> despawned = new List<Transform>();
		public List<Transform> spawned = new List<Transform>();

		public Transform Spawn(Transform prefab) { return Spawn(prefab, prefab.position, prefab.rotation); }

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			despawned.RemoveAll(t => t == null);
			Transform inst = despawned.Find(t => prefabOf[t] == prefab);
			if (inst != null) despawned.Remove(inst);
			else
			{
				inst = (Transform)Instantiate(prefab);
				inst.gameObject.SetActive(false);
				inst.parent = transform;
				prefabOf[inst] = prefab;
			}
			inst.position = pos;
			inst.rotation = rot;
			spawned.Add(inst);
			inst.gameObject.SetActive(true);
			inst.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
			return inst;
		}

		public void Despawn(Transform instance)
		{
			if (!spawned.Remove(instance)) return;
			instance.gameObject.SendMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
			instance.gameObject.SetActive(false);
			despawned.Add(instance);
		}
	}
}
