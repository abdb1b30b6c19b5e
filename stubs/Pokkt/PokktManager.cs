// Stand-in for the Pokkt video-ad kit: caches and plays a video campaign, its callbacks arriving one a frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pokkt
{
	/// <summary>
	/// Calls queue the kit's callbacks; a hidden object made by initPokkt (or when first needed)
	/// raises one a frame. No coins are ever pending, since nothing here pays out.
	/// </summary>
	public static class PokktManager
	{
		/// <summary>
		/// What the stand-in's one campaign pays when watched through, as its gratification message.
		/// </summary>
		private const int CAMPAIGN_POINTS = 20;

		private static readonly Queue<Action> s_callbacks = new Queue<Action>();
		private static PokktDispatcher s_dispatcher = new PokktDispatcher();
		private static PokktCallbackRunner s_runner;
		private static bool s_cached;
		private static bool s_downloading;

		public static PokktDispatcher Dispathcer
		{
			get { return s_dispatcher; }
		}

		/// <summary>
		/// Starts the kit afresh: a new dispatcher, nothing cached, nothing queued.
		/// </summary>
		public static void initPokkt(PokktConfig config)
		{
			s_dispatcher = new PokktDispatcher();
			s_callbacks.Clear();
			s_cached = false;
			s_downloading = false;
			if (s_runner != null)
			{
				UnityEngine.Object.Destroy(s_runner.gameObject);
				s_runner = null;
			}
			EnsureRunner();
			Debug.Log("Pokkt: initialised for application " + config.ApplicationId);
		}

		public static void StartSession(PokktConfig config)
		{
			Debug.Log("Pokkt: session started");
		}

		public static void EndSession()
		{
			Debug.Log("Pokkt: session ended");
		}

		public static void CacheVideoCampaign()
		{
			if (s_cached || s_downloading)
			{
				return;
			}
			s_downloading = true;
			Enqueue(() =>
			{
				s_downloading = false;
				s_cached = true;
				s_dispatcher.Raise(nameof(PokktDispatcher.DownloadCompletedEvent), "Video campaign cached");
			});
		}

		/// <summary>
		/// Plays the cached video through (displayed, completed, gratified, closed), then caches the
		/// next campaign; with none cached the download fails.
		/// </summary>
		public static void GetVideo(PokktConfig config)
		{
			if (!s_cached)
			{
				Enqueue(() => s_dispatcher.Raise(nameof(PokktDispatcher.DownloadFailedEvent), "No video campaign cached"));
				return;
			}
			s_cached = false;
			Enqueue(() => s_dispatcher.Raise(nameof(PokktDispatcher.VideoDisplayedEvent), "Video displayed"));
			Enqueue(() => s_dispatcher.Raise(nameof(PokktDispatcher.VideoCompletedEvent), "Video completed"));
			Enqueue(() => s_dispatcher.Raise(nameof(PokktDispatcher.VideoGratifiedEvent), CAMPAIGN_POINTS.ToString()));
			Enqueue(() =>
			{
				s_dispatcher.Raise(nameof(PokktDispatcher.VideoClosedEvent), "Video closed");
				CacheVideoCampaign();
			});
		}

		public static void GetPendingCoins()
		{
			Enqueue(() => s_dispatcher.Raise(nameof(PokktDispatcher.CoinResponseEvent), "0"));
		}

		/// <summary>
		/// Raises the oldest queued callback; the runner calls this once a frame.
		/// </summary>
		internal static void RaiseNext()
		{
			if (s_callbacks.Count > 0)
			{
				s_callbacks.Dequeue()();
			}
		}

		private static void Enqueue(Action callback)
		{
			EnsureRunner();
			s_callbacks.Enqueue(callback);
		}

		private static void EnsureRunner()
		{
			if (s_runner == null)
			{
				GameObject holder = new GameObject("PokktManager");
				UnityEngine.Object.DontDestroyOnLoad(holder);
				s_runner = holder.AddComponent<PokktCallbackRunner>();
			}
		}
	}
}
