// Stand-in for the PoolManager asset: named spawn pools that reuse despawned instances.
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
	public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
}

public class SpawnPoolsDict
{
	readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

	/// <summary>The pool of that name; made (as a SpawnPool GameObject) on first use.</summary>
	public SpawnPool this[string name]
	{
		get
		{
			SpawnPool pool;
			if (!pools.TryGetValue(name, out pool) || pool == null)
			{
				pool = new GameObject(name).AddComponent<SpawnPool>();
				pools[name] = pool;
			}
			return pool;
		}
	}
}

public class SpawnPool : MonoBehaviour
{
	readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
	readonly List<Transform> spawned = new List<Transform>();
	readonly List<Transform> despawned = new List<Transform>();

	public Transform Spawn(Transform prefab)
	{
		despawned.RemoveAll(t => t == null);
		Transform inst = despawned.Find(t => prefabOf[t] == prefab);
		if (inst != null)
		{
			// A reused instance starts where the prefab is, as a new one does.
			despawned.Remove(inst);
			inst.position = prefab.position;
			inst.rotation = prefab.rotation;
		}
		else
		{
			inst = ((GameObject)Object.Instantiate(prefab.gameObject)).transform;
			inst.parent = transform;
			prefabOf[inst] = prefab;
		}
		spawned.Add(inst);
		inst.gameObject.SetActive(true);
		return inst;
	}

	/// <summary>Plays the effect at the point.</summary>
	public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot)
	{
		Transform inst = Spawn(prefab.transform);
		inst.position = pos;
		inst.rotation = rot;
		ParticleSystem ps = inst.GetComponent<ParticleSystem>();
		ps.Play();
		return ps;
	}

	/// <summary>Deactivates the instance and keeps it for reuse; toPool puts it back under the pool.</summary>
	public void Despawn(Transform inst, bool toPool)
	{
		if (!spawned.Remove(inst)) return;
		despawned.Add(inst);
		if (toPool) inst.parent = transform;
		inst.gameObject.SetActive(false);
	}

	public void ClearAll()
	{
		foreach (Transform t in spawned.ToArray())
		{
			if (t != null) Despawn(t, false);
		}
		spawned.Clear();
	}
}
