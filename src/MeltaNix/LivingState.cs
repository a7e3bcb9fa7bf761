namespace MeltaNix {
	/// <summary>
	/// Life cycle of a pooled zombie.
	/// </summary>
	public enum LivingState {
		ZOMBIE_NONE,
		ZOMBIE_INIT_PENDING,
		ZOMBIE_INITIALIZING,
		ZOMBIE_INITIALIZED,
		ZOMBIE_LIVING,
		ZOMBIE_DYING,
		ZOMBIE_DESPAWNED
	}
}
