namespace MeltaNix {
	/// <summary>
	/// Hit parts of a zombie, one bit each; misspart combines them.
	/// </summary>
	[System.Flags]
	public enum BodyPart {
		None = 0,
		Head = 1,
		BodyUpper = 2,
		BodyBelow = 4,
		LeftArmUpper = 8,
		LeftArmBelow = 16,
		RightArmUpper = 32,
		RightArmBelow = 64,
		LeftLegUpper = 128,
		LeftLegBelow = 256,
		RightLegUpper = 512,
		RightLegBelow = 1024,
		Shield = 2048,
		Hat = 4096
	}
}
