// Stand-in for the Pokkt video-ad kit's event dispatcher: the kit's ten callbacks, each with its message.
using System;

namespace Pokkt
{
	public class PokktDispatcher
	{
		public event Action<string> VideoClosedEvent;
		public event Action<string> VideoSkippedEvent;
		public event Action<string> VideoCompletedEvent;
		public event Action<string> VideoGratifiedEvent;
		public event Action<string> VideoDisplayedEvent;
		public event Action<string> DownloadCompletedEvent;
		public event Action<string> DownloadFailedEvent;
		public event Action<string> CoinResponseEvent;
		public event Action<string> CoinResponseWithTransIdEvent;
		public event Action<string> CoinResponseFailedEvent;

		/// <summary>
		/// Raises the event of that name (nameof one of the events above).
		/// </summary>
		internal void Raise(string eventName, string message)
		{
			Action<string> handlers = eventName switch
			{
				nameof(VideoClosedEvent) => VideoClosedEvent,
				nameof(VideoSkippedEvent) => VideoSkippedEvent,
				nameof(VideoCompletedEvent) => VideoCompletedEvent,
				nameof(VideoGratifiedEvent) => VideoGratifiedEvent,
				nameof(VideoDisplayedEvent) => VideoDisplayedEvent,
				nameof(DownloadCompletedEvent) => DownloadCompletedEvent,
				nameof(DownloadFailedEvent) => DownloadFailedEvent,
				nameof(CoinResponseEvent) => CoinResponseEvent,
				nameof(CoinResponseWithTransIdEvent) => CoinResponseWithTransIdEvent,
				nameof(CoinResponseFailedEvent) => CoinResponseFailedEvent,
				_ => throw new ArgumentException("No Pokkt event " + eventName)
			};
			if (handlers != null)
			{
				handlers(message);
			}
		}
	}
}
