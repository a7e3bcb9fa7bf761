/*
 * Emit fires a fixed burst from its four systems in turn: 1, 2, 5 and 1 particles.
 */
using UnityEngine;

public class MuzzleEffects : EffectBase {

	public UnityEngine.ParticleSystem sflash;

	public UnityEngine.ParticleSystem smoke;

	public UnityEngine.ParticleSystem spawn;

	public UnityEngine.ParticleSystem spawn_wall;

	public override void Emit()
	{
		sflash.Emit(1);
		smoke.Emit(2);
		spawn.Emit(5);
		spawn_wall.Emit(1);
		return;
	}
}
