/*
 * Registers the WorldTime and SystemTime references in the shared TimeReferencePool and drives
 * WorldTime's scale. PAUSE_WORLD sets it to zero, RESUME_WORLD restores worldTimeScale, and
 * SetWorldTimeScale changes both.
 */
using UnityEngine;
using Common.Time;

public class TimeReferenceManager : MonoBehaviour
{
	public const string WORLD_TIME					= "WorldTime";
	public const string SYSTEM_TIME					= "SystemTime";
	
	private TimeReferencePool pool;
	[SerializeField]
	private float worldTimeScale;
	[SerializeField]
	private float defaultTimeScale = 1.0f;
	
	private TimeReference worldTimeReference;
	
	
	private void Awake()
	{
		// The serialized worldTimeScale is overwritten here by defaultTimeScale, so only
		// defaultTimeScale sets the starting scale.
		worldTimeScale = defaultTimeScale;
		pool = TimeReferencePool.GetInstance();
		
		worldTimeReference = pool.Add(WORLD_TIME);
		worldTimeReference.AffectsGlobalTimeScale = true;
		worldTimeReference.TimeScale = worldTimeScale;
		
		pool.Add(SYSTEM_TIME);
		
		
		Game.GameSignals.PAUSE_WORLD.AddListener(PauseWorld);
		Game.GameSignals.RESUME_WORLD.AddListener(ResumeWorld);
	}
	
	
	private void OnDestroy()
	{
		Game.GameSignals.PAUSE_WORLD.RemoveListener(PauseWorld);
		Game.GameSignals.RESUME_WORLD.RemoveListener(ResumeWorld);
	}

	
	private void PauseWorld(Common.Signal.ISignalParameters parameters)
	{
		// worldTimeScale is left unchanged so ResumeWorld can restore it; calling
		// SetWorldTimeScale while paused applies the new scale at once.
		worldTimeReference.TimeScale = 0.0f;
	}
	
	
	private void ResumeWorld(Common.Signal.ISignalParameters parameters)
	{
		worldTimeReference.TimeScale = worldTimeScale;
	}
	
	
	public void SetWorldTimeScale(float timeScale)
	{
		worldTimeScale = timeScale;
		worldTimeReference.TimeScale = worldTimeScale;
	}
	
	
	public float WorldTimeScale
	{
		get { return worldTimeScale; }
	}
}
