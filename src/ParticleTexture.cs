using UnityEngine;

public class ParticleTexture : MonoBehaviour {
	
	public ParticleSystem particle;
	
	/// <summary>
	/// Replaces texture slot 0 on the particle renderer's material.
	/// </summary>
	public void Init(Texture2D tex){
		particle.renderer.material.SetTexture(0,tex);
	}
}
