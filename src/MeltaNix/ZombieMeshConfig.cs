namespace MeltaNix {
	using System;

	/// <summary>
	/// Names of the mesh children of a zombie prefab ("Type_Lod_Detail") and which levels of detail
	/// the device shows.
	/// </summary>
	public class ZombieMeshConfig : Singleton<ZombieMeshConfig> {
		public string GetMeshName(ZombieType type, LodLevel lod, MeshDetailLevel detail) {
			return type + "_" + lod + "_" + detail;
		}

		public bool SupportLOD(ZombieType type, LodLevel lod) {
			return Array.IndexOf(GameController.supportedLODs, lod) >= 0;
		}
	}
}
