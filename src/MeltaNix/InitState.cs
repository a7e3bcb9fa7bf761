namespace MeltaNix {
	/// <summary>
	/// The steps of a zombie's initialisation, one a frame, in order.
	/// </summary>
	public enum InitState {
		INIT_STEP_BASE_1,
		INIT_STEP_BASE_2,
		INIT_STEP_BASE_3,
		INIT_STEP_BASE_4,
		INIT_STEP_SUB_1,
		INIT_STEP_SUB_2,
		INIT_STEP_SUB_3,
		INIT_END
	}
}
