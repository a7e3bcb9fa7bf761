namespace MeltaNix {
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Shows the meshes of a zombie for the levels of detail the device supports and keeps them in
	/// zombie.skinnedMesh, which Despawn hides and clears.
	/// </summary>
	public class ZombieModelManager : Singleton<ZombieModelManager> {
		public void ActivateModel(ZombieType type, MeshDetailLevel detail, ZombieBase zombie) {
			List<GameObject> meshes = new List<GameObject>();
			foreach (LodLevel lod in GameController.supportedLODs) {
				Transform mesh = zombie.transform.FindChild(Singleton<ZombieMeshConfig>.instance.GetMeshName(type, lod, detail));
				if (mesh != null) {
					mesh.gameObject.SetActive(true);
					meshes.Add(mesh.gameObject);
				}
			}
			zombie.skinnedMesh = meshes.ToArray();
		}
	}
}
