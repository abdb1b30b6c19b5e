/*
 * Holds one price entry set in the inspector, found by song name and artist together. Its four gem
 * counts line up with stored remnant indexes 0 to 3, and an unset entry costs nothing.
 */
using UnityEngine;

namespace Game.Models
{
	/// <summary>
	/// Gem prices of a song, one per remnant type.
	/// </summary>
	[System.Serializable]
	public class SongPriceData
	{
		[SerializeField]
		private string songName;

		[SerializeField]
		private string artist;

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
