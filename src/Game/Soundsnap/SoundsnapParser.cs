using System.Globalization;

using UnityEngine;

namespace Soundsnap
{
	public static class SoundsnapParser
	{
		/// <summary>
		/// Empties the song, then adds one node per non-empty line "time,low,mid1,mid2,high": the
		/// time in seconds from the clip's start (invariant culture), each lane flag 1 or 0.
		/// </summary>
		public static void Parse(TextAsset text, SoundsnapSong song)
		{
			Assertion.AssertNotNull(text);
			Assertion.AssertNotNull(song);

			song.Clear();
			string[] lines = text.text.Split('\n');
			for(int i = 0; i < lines.Length; i++)
			{
				string line = lines[i].Trim();
				if(line.Length == 0)
				{
					continue;
				}

				string[] fields = line.Split(',');
				Assertion.Assert(fields.Length == 5, "Bad Soundsnap line " + (i + 1) + ": " + line);
				song.Add(new SoundsnapNode(float.Parse(fields[0], CultureInfo.InvariantCulture),
					IsSet(fields[1]), IsSet(fields[2]), IsSet(fields[3]), IsSet(fields[4])));
			}
		}

		private static bool IsSet(string flag)
		{
			return flag.Trim() == "1";
		}
	}
}
