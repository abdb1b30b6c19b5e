using Common.Time;

/// <summary>
/// Counts the frame time of a named time reference up to a duration.
/// </summary>
public class CountdownTimer
{
	private readonly TimeReference timeReference;
	private float countdownTime;
	private float polledTime;

	public CountdownTimer(float countdownTime, string timeReferenceName)
	{
		timeReference = TimeReferencePool.GetInstance().Get(timeReferenceName);
		Reset(countdownTime);
	}

	public void Reset()
	{
		polledTime = 0.0f;
	}

	public void Reset(float countdownTime)
	{
		this.countdownTime = countdownTime;
		polledTime = 0.0f;
	}

	public void Update()
	{
		polledTime += timeReference.DeltaTime;
	}

	public bool HasElapsed()
	{
		return Comparison.TolerantGreaterThanOrEquals(polledTime, countdownTime);
	}

	public float GetPolledTime()
	{
		return polledTime;
	}

	/// <summary>
	/// Polled time over the duration, at most 1.
	/// </summary>
	public float GetRatio()
	{
		if(countdownTime <= 0.0f || polledTime >= countdownTime)
		{
			return 1.0f;
		}
		return polledTime / countdownTime;
	}
}
