using UnityEngine;

public class ParticleTexture : MonoBehaviour {
	
	public ParticleSystem particle;
	
	/// <summary>
	/// Replaces the main texture of the particle renderer's material.
	/// </summary>
	public void Init(Texture2D tex){
		particle.renderer.material.mainTexture = tex;
	}
}
