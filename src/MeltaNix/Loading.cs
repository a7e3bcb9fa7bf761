namespace MeltaNix
{
	using System;

	/// <summary>
	/// A scene load split into steps; LoadingManager runs one step a frame.
	/// </summary>
	public abstract class Loading : IDisposable
	{
		protected LoadingManager manager;
		public int numberLoadingSteps;
		public int currentStep = -1;

		public Loading(LoadingManager _manager)
		{
			manager = _manager;
		}

		public virtual void Update(int step)
		{
			currentStep = step;
		}

		public void Dispose()
		{
			manager = null;
		}
	}
}
