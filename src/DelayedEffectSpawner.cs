/*
 * Spawns one copy of the Effect prefab after a delay, at this object's position and rotation and
 * parented to it; with random play on, the delay is first redrawn from the range.
 */
using UnityEngine;
using FendaRel;
using System.Collections;
using MeltaNix;

public class DelayedEffectSpawner : MonoBehaviour
{
	public GameObject Effect;
	public float DelayPlay;
	public bool RandomPlay;
	public float RandomFrom;
	public float RandlomTo;
	
	public IEnumerator playEffect()
	{
		yield return new WaitForSeconds(DelayPlay);
		GameObject copyEf = (GameObject)MonoBehaviour.Instantiate(Effect);
		copyEf.transform.position = this.transform.position;
		copyEf.transform.rotation = this.transform.rotation;
		copyEf.transform.parent = this.transform;
	}
	// Use this for initialization
	void Start ()
    {
        if (RandomPlay)
        {
            // Overwrites the inspector DelayPlay, so the range replaces it rather than adding to
            // it.
            DelayPlay = Random.Range(RandomFrom, RandlomTo);
            StartCoroutine(playEffect());
        }
        else
        {
            StartCoroutine(playEffect());
        }
	}
}
