/*
 * Wraps a rewarded-video ad SDK: it starts a session, caches a video, tracks whether one is
 * downloaded, and turns a gratified view into remnants sent through SAVE_ACQUIRED_REMNANTS. Awake
 * sets the static Instance and subscribes to the SDK's events, which OnDestroy removes before
 * ending the session. Game-over and the store each request a video after setting a flag.
 * onVideoGratified reads that flag to choose which free-gems signal to disable and which date or
 * counter to save. A trigger countdown in TriggerVideoAd decides when ShowVideoOffer turns on, and
 * CheckLastPokktDate restores the per-day quota of game-over videos.
 */
using UnityEngine;
using System.Collections;
using Common.Signal;
using Game;

public class PokktIntegration : MonoBehaviour {

	private const int TRIGGER_MAX_COUNT = 5;

	private const string STORED_REMNANT = "StoredRemnant_";

	private const string LAST_DATE_PLAYED = "LastDatePlayed";

	private const int AD_COUNTER = 5;

	private const int MAX_VID_COUNT = 5;
	
	/// <summary>
	/// Instance is set in Awake, so callers such as TimedVisibility.OnEnable depend on this Awake
	/// having run.
	/// </summary>
	public static PokktIntegration Instance {
		get {
			return _instance;
		}
	}
	
	
	private static PokktIntegration _instance;
	
	private string _lastDatePlayed = string.Empty;
	
	private bool _isVideoDownloaded;
	
	/// <summary>
	/// This is refilled to AD_COUNTER when a new day starts. TriggerVideoAd counts down only while
	/// it is positive.
	/// </summary>
	private int _addShownCounter = AD_COUNTER;
	
	private int _triggerCounter = AD_COUNTER;

	private bool _showVideoOffer;

	/// <summary>
	/// The offer shows only when a video is downloaded and the countdown has run out. Closing,
	/// skipping, completing, displaying or a failed download clears the downloaded flag.
	/// </summary>
	public bool ShowVideoOffer {
		get 
		{
			if (!_isVideoDownloaded)
				return false;
			return _showVideoOffer;
		}
	}

	private Pokkt.PokktConfig pokktConfig;

	/// <summary>
	/// This holds the game-over videos left and is saved as VID_WATCH_COUNTER after each gratified
	/// one.
	/// </summary>
	private int _vidWatchCounter = 0;

	/// <summary>
	/// Each gratified video adds this amount to each of the four remnant slots.
	/// </summary>
	private int pokktReward = 20;

	/// <summary>
	/// These record which path requested the video. onVideoGratified reads them and then clears
	/// both.
	/// </summary>
	private bool _TRIGGER_GAMESTORE;

	private bool _TRIGGER_INGAME;


	private string DMsg = string.Empty;


	private bool DebugNowON = false;
	
	void Awake()
	{
		_instance = this;
		pokktConfig = new Pokkt.PokktConfig ();
		pokktConfig.setIntegrationType (Pokkt.PokktIntegrationType.INTEGRATION_TYPE_ALL);
		pokktConfig.setSecurityKey ("YOUR_POKKT_SECURITY_KEY");
		pokktConfig.setApplicationId ("YOUR_POKKT_APPLICATION_ID");
		
		Pokkt.PokktManager.initPokkt (pokktConfig);

		Pokkt.PokktManager.StartSession (pokktConfig);

		Pokkt.PokktManager.CacheVideoCampaign ();
		
		Pokkt.PokktManager.Dispathcer.VideoClosedEvent += this.onVideoClosed;
		Pokkt.PokktManager.Dispathcer.VideoSkippedEvent += this.onVideoSkipped;
		Pokkt.PokktManager.Dispathcer.VideoCompletedEvent += this.onVideoCompleted;
		Pokkt.PokktManager.Dispathcer.VideoGratifiedEvent += this.onVideoGratified;
		Pokkt.PokktManager.Dispathcer.VideoDisplayedEvent += this.onVideoDisplayed;
		Pokkt.PokktManager.Dispathcer.DownloadCompletedEvent += this.onDownloadCompleted;
		Pokkt.PokktManager.Dispathcer.DownloadFailedEvent += this.onDownloadFailed;
		Pokkt.PokktManager.Dispathcer.CoinResponseEvent += this.onCoinResponseEvent;
		Pokkt.PokktManager.Dispathcer.CoinResponseWithTransIdEvent += this.onCoinResponseWithTransIDEvent;
		Pokkt.PokktManager.Dispathcer.CoinResponseFailedEvent += this.onCoinResponseFailedEvent;
	}

	private IEnumerator CheckLastPokktDate()
	{
		yield return null;

		// A store video watched within the last day keeps the store's free-gems option disabled at
		// launch.
		if (!PlayerPrefs.GetString ("LAST_POKKT_WATCH_STORE").Equals(string.Empty)) 
		{
			if (System.DateTime.Parse (PlayerPrefs.GetString ("LAST_POKKT_WATCH_STORE")).AddDays (1) > System.DateTime.Now)
			{
				GameSignals.DISABLE_FREE_GEMS_IAP.ClearParameters ();
				GameSignals.DISABLE_FREE_GEMS_IAP.Dispatch ();
			}
		}

		// A saved count of 0 is skipped here, so it is treated like no saved value.
		if (PlayerPrefs.GetInt("VID_WATCH_COUNTER") > 0) 
		{
			_vidWatchCounter = PlayerPrefs.GetInt("VID_WATCH_COUNTER");
		}

		// A game-over cap reached within 24 hours leaves 0 videos. Otherwise a saved count carries
		// over, and with none saved the count fills to 5.
		if (!PlayerPrefs.GetString ("LAST_POKKT_WATCH_INGAME").Equals(string.Empty)) 
		{
			if (System.DateTime.Parse (PlayerPrefs.GetString ("LAST_POKKT_WATCH_INGAME")).AddDays (1) > System.DateTime.Now)
			{
				_vidWatchCounter = 0;
				yield break;
			}
		}

		if (_vidWatchCounter <= 0)
		{
			_vidWatchCounter = MAX_VID_COUNT;
		}
	}
	// Use this for initialization
	void Start () {
		// With _addShownCounter positive, the fifth TriggerVideoAd call brings this to 0 and turns
		// the offer on.
		_triggerCounter = TRIGGER_MAX_COUNT;
		_lastDatePlayed = PlayerPrefs.GetString (LAST_DATE_PLAYED, string.Empty);

		GameSignals.LEVEL_COMPLETED.AddListener (CheckPokktVidCount);
		GameSignals.SONG_READY_ENDED.AddListener (DebugEnableLines);

		StartCoroutine (CheckLastPokktDate());
	}

	void OnDestroy()
	{
		GameSignals.LEVEL_COMPLETED.RemoveListener (CheckPokktVidCount);
		GameSignals.SONG_READY_ENDED.RemoveListener (DebugEnableLines);
		Pokkt.PokktManager.Dispathcer.VideoClosedEvent -= this.onVideoClosed;
		Pokkt.PokktManager.Dispathcer.VideoSkippedEvent -= this.onVideoSkipped;
		Pokkt.PokktManager.Dispathcer.VideoCompletedEvent -= this.onVideoCompleted;
		Pokkt.PokktManager.Dispathcer.VideoGratifiedEvent -= this.onVideoGratified;
		Pokkt.PokktManager.Dispathcer.VideoDisplayedEvent -= this.onVideoDisplayed;
		Pokkt.PokktManager.Dispathcer.DownloadCompletedEvent -= this.onDownloadCompleted;
		Pokkt.PokktManager.Dispathcer.DownloadFailedEvent -= this.onDownloadFailed;
		Pokkt.PokktManager.Dispathcer.CoinResponseEvent -= this.onCoinResponseEvent;
		Pokkt.PokktManager.Dispathcer.CoinResponseWithTransIdEvent -= this.onCoinResponseWithTransIDEvent;
		Pokkt.PokktManager.Dispathcer.CoinResponseFailedEvent -= this.onCoinResponseFailedEvent;
		Pokkt.PokktManager.EndSession ();
	}

	private void DebugEnableLines(ISignalParameters parameters)
	{
		DebugNowON = true;
	}

	private void CheckPokktVidCount(ISignalParameters parameters)
	{
		DebugNowON = false;
		// On level completion, the game-over free-gems option is enabled while videos remain and
		// disabled otherwise.
		if (_vidWatchCounter > 0) {
			GameSignals.ENABLE_FREE_GEMS_INGAME.Dispatch ();
		} else {
			GameSignals.DISABLE_FREE_GEMS_INGAME.Dispatch ();
		}
	}

	public string GetDebugString()
	{
		// This produces, for example, "T: 3 V: 5 DL: True".
		return "T: " + _triggerCounter + " " + "V: " + _addShownCounter + " DL: " + _isVideoDownloaded.ToString();
	}

	public void TriggerVideoAd()
	{
		// With no stored date, the span is measured from DateTime.MinValue, so the first call
		// always counts as a new day.
		if (DaysSinceLastPlay() > 0) 
		{
			_addShownCounter = AD_COUNTER;
			SetLastPlayedNow();
		}
		
		if (_addShownCounter > 0) 
		{
			// _showVideoOffer is only ever set to true in this class, so once reached the offer
			// stays on whenever a video is downloaded.
			_triggerCounter--;
			
			if (_triggerCounter <= 0)
			{
				_showVideoOffer = true;
			}
		}
	}
	
	private System.DateTime GetLastDatePlayed()
	{
		if (_lastDatePlayed == string.Empty)
		{
			return System.DateTime.MinValue;
		}
		
		// The string holds a DateTime.ToBinary value written by SetLastPlayedNow.
		return System.DateTime.FromBinary(System.Convert.ToInt64(_lastDatePlayed));
	}
	
	private int DaysSinceLastPlay()
	{
		System.DateTime lastDateTime = GetLastDatePlayed();
		System.TimeSpan result = System.DateTime.Now.Subtract(lastDateTime);
		// Days truncates, so 23 hours gives 0 and 25 hours gives 1.
		return result.Days;
	}

	private void SetLastPlayedNow()
	{
		_lastDatePlayed = System.DateTime.Now.ToBinary().ToString();
		PlayerPrefs.SetString(LAST_DATE_PLAYED, _lastDatePlayed);
	}

	public void PlayVideoFromGameOver()
	{
		_TRIGGER_INGAME = true;
		Pokkt.PokktManager.GetVideo (pokktConfig);
	}

	public void PlayVideoFromIAP()
	{
		_TRIGGER_GAMESTORE = true;
		Pokkt.PokktManager.GetVideo (pokktConfig);
	}

	private void onVideoClosed(string message)
	{
		_isVideoDownloaded = false;
		Debug.Log ("POKKT: Video Closed");
	}

	private void onVideoSkipped(string message)
	{
		_isVideoDownloaded = false;
		Debug.Log ("POKKT: Video Skipped");
	}

	private void onVideoCompleted(string message)
	{
		_isVideoDownloaded = false;
		Debug.Log ("POKKT: Video Completed");
	}

	private void onVideoDisplayed(string message)
	{
		_isVideoDownloaded = false;
		Debug.Log ("POKKT: Video Displayed");
	}
	private void onDownloadCompleted(string message)
	{
		_isVideoDownloaded = true;
		Debug.Log ("POKKT: Video Download Complete");
	}
	private void onDownloadFailed(string message)
	{
		_isVideoDownloaded = false;
		Debug.Log ("POKKT: Video Download Failed");
	}
	private void onCoinResponseEvent(string message)
	{
		if (message != null) 
		{
			// The message is parsed as a plain integer amount.
			AddRemnants(int.Parse(message));
			Debug.Log ("POKKT: Coin received " + message);
		}
	}

	private void onVideoGratified(string message)
	{
		if (_TRIGGER_GAMESTORE) 
		{
			GameSignals.DISABLE_FREE_GEMS_IAP.ClearParameters ();
			GameSignals.DISABLE_FREE_GEMS_IAP.Dispatch ();
			PlayerPrefs.SetString("LAST_POKKT_WATCH_STORE", System.DateTime.Now.ToString());

			DMsg = "GamseStore";
		} 
		else if (_TRIGGER_INGAME) 
		{
			// For example, a count of 1 drops to 0 here, so the cap date is stored below and
			// CheckLastPokktDate keeps the count at 0 for a day.
			_vidWatchCounter--;
			DMsg = "Ingame" + _vidWatchCounter;
			PlayerPrefs.SetInt("VID_WATCH_COUNTER", _vidWatchCounter);
			GameSignals.DISABLE_FREE_GEMS_INGAME.ClearParameters();
			GameSignals.DISABLE_FREE_GEMS_INGAME.Dispatch();
			GameSignals.ON_POKKET_DONE.Dispatch();

			if (_vidWatchCounter <= 0)
			{
				PlayerPrefs.SetString("LAST_POKKT_WATCH_INGAME", System.DateTime.Now.ToString());
			}
		}

		// One Save persists the store date, the counter and the cap date written above.
		PlayerPrefs.Save ();

		_TRIGGER_INGAME = false;
		_TRIGGER_GAMESTORE = false;

		// This reward is given for every gratified video, whichever path or none requested it.
		AddRemnants (pokktReward);

		Debug.Log ("POKKT: Coin received after watching video " + message);
	}

	private void onCoinResponseFailedEvent(string message)
	{
		Debug.LogWarning ("POKKT: Response Failed");
	}

	private void onCoinResponseWithTransIDEvent(string message)
	{
		if (message != null) 
		{
			// Splitting on commas and spaces turns "50, tx1" into ["50","tx1"], and the first part
			// is the amount.
			string[] coinIdParts = message.Split (new char[] { ',', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
			AddRemnants(int.Parse(coinIdParts[0]));
			Debug.Log ("POKKT: onCoinResponseWithTransIDEvent " + coinIdParts[0] + " | " + coinIdParts[1]);
		}
	}

	private void AddRemnants(int value)
	{
		// All four slots get the same value, so 20 gives {20,20,20,20}.
		int[] remnants = new int[4];
		for (int i = 0; i < 4; i++)
			remnants [i] = value;
		
		// Clearing first keeps parameters from an earlier dispatch off this signal.
		GameSignals.SAVE_ACQUIRED_REMNANTS.ClearParameters();
		GameSignals.SAVE_ACQUIRED_REMNANTS.AddParameter("ScoreArray", remnants);
		GameSignals.SAVE_ACQUIRED_REMNANTS.Dispatch();
	}
}
