/*
 * From Start onward, spawns the prefab from the pool named poolName at this object's current
 * position and rotation, then again every spawnInterval seconds. A pool with that name must
 * already exist in PoolManager.Pools.
 */
using UnityEngine;
using System.Collections;

public class PooledParticleSpawner : MonoBehaviour {

	public string poolName;
	public ParticleSystem prefab;
	public float spawnInterval = 1f;

	IEnumerator ParticleSpawner() {
        while (true)
        {
            PoolManager.Pools[poolName].Spawn(prefab, transform.position, transform.rotation);
			yield return new WaitForSeconds(spawnInterval);
		}
	}

	void Start () {
		StartCoroutine(ParticleSpawner());
	}
}
