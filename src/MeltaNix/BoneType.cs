namespace MeltaNix {
	/// <summary>
	/// Bone layout of a ragdoll.
	/// </summary>
	public enum BoneType {
		HumanBone
	}
}
