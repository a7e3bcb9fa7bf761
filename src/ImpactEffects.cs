/*
 * Emit fires one impact burst: 1 particle each from bulletHole and sflash, then 5, 5 and 7 from
 * the spawm systems, and it plays smoke instead of emitting a fixed count.
 */
using UnityEngine;

public class ImpactEffects : EffectBase {

	public ParticleSystem bulletHole;

	public ParticleSystem sflash;

	public ParticleSystem smoke;

	public ParticleSystem spawm;

	public ParticleSystem spawm_b;

	public ParticleSystem spawm_c;

	public override void Emit()
	{
		bulletHole.Emit(1);
		sflash.Emit(1);
		smoke.Play();
		spawm.Emit(5);
		spawm_b.Emit(5);
		spawm_c.Emit(7);
		return;
	}
}
