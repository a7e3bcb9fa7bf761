namespace MeltaNix {
	/// <summary>
	/// Attack moves: 1 and 2 use the left hand, 3 and 4 the right.
	/// </summary>
	public enum AttackType {
		None = 0,
		LeftHandDown = 1,
		LeftHandUp = 2,
		RightHandDown = 3,
		RightHandUp = 4,
		Head = 5
	}
}
