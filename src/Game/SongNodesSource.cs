/*
 * On REGISTER_SOUNDSNAP_SONG, loads a song's node data from a Resources text asset, parses it into
 * one reused SoundsnapSong exposed through Song, and dispatches SONG_NODES_PARSED.
 */
using UnityEngine;

using Common.Signal;

using Soundsnap;

namespace Game
{
	public class SongNodesSource : MonoBehaviour
	{
		private string loadedLevelResource;  // remembers
		private SoundsnapSong song;
		
		private void Awake()
		{
			GameSignals.REGISTER_SOUNDSNAP_SONG.AddListener(ParseSoundsnapSong);
		}
		
		private void OnDestroy()
		{
			GameSignals.REGISTER_SOUNDSNAP_SONG.RemoveListener(ParseSoundsnapSong);
		}
		
		private void ParseSoundsnapSong(ISignalParameters parameters)
		{
			string resLocation = (string)parameters.GetParameter("ResourceLocation");
			
			// checks if a new resource or not
			if(loadedLevelResource != null && loadedLevelResource.Equals(resLocation))
			{
				GameSignals.SONG_NODES_PARSED.Dispatch();
				return;
			}
			
			TextAsset text = (TextAsset)Resources.Load(resLocation);
			
			if(song == null)
			{
				// The song object is created once and handed to the parser on every later load.
				song = new SoundsnapSong();
			}
			
			SoundsnapParser.Parse(text, song);
			GameSignals.SONG_NODES_PARSED.Dispatch();
		}
		
		public SoundsnapSong Song
		{
			get { return song; }
		}
	}
}
