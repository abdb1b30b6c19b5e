namespace Common.Time
{
	/// <summary>
	/// A named clock with its own scale over the engine's unscaled frame time.
	/// </summary>
	public class TimeReference
	{
		private float timeScale = 1.0f;

		public bool AffectsGlobalTimeScale { get; set; }

		/// <summary>
		/// When AffectsGlobalTimeScale is set, the scale is also written to the engine's time scale.
		/// </summary>
		public float TimeScale
		{
			get { return timeScale; }
			set
			{
				timeScale = value;
				if(AffectsGlobalTimeScale)
				{
					UnityEngine.Time.timeScale = value;
				}
			}
		}

		public float DeltaTime
		{
			get { return UnityEngine.Time.unscaledDeltaTime * timeScale; }
		}

		internal void Reset()
		{
			AffectsGlobalTimeScale = false;
			timeScale = 1.0f;
		}
	}
}
