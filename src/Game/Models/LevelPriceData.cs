using UnityEngine;

namespace Game.Models
{
	/// <summary>
	/// Gem prices of one difficulty level of a song, one per remnant type.
	/// </summary>
	[System.Serializable]
	public class LevelPriceData
	{
		[SerializeField]
		private string songName;

		[SerializeField]
		private string artist;

		/// <summary>
		/// "easy", "normal" or "hard".
		/// </summary>
		[SerializeField]
		private string difficulty;

		[SerializeField]
		private int low;

		[SerializeField]
		private int mid1;

		[SerializeField]
		private int mid2;

		[SerializeField]
		private int high;

		public string SongName
		{
			get { return songName; }
		}

		public string Artist
		{
			get { return artist; }
		}

		public string Difficulty
		{
			get { return difficulty; }
		}

		public int Low
		{
			get { return low; }
		}

		public int Mid1
		{
			get { return mid1; }
		}

		public int Mid2
		{
			get { return mid2; }
		}

		public int High
		{
			get { return high; }
		}
	}
}
