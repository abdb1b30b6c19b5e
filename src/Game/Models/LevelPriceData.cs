using UnityEngine;

namespace Game.Models
{
	/// <summary>
	/// Gem prices of one difficulty level of a song, one per remnant type.
	/// </summary>
	[System.Serializable]
	public class LevelPriceData : SongPriceData
	{
		/// <summary>
		/// "easy", "normal" or "hard".
		/// </summary>
		[SerializeField]
		private string difficulty;

		public string Difficulty
		{
			get { return difficulty; }
		}
	}
}
