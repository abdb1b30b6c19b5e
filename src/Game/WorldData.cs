/*
 * Groups a named set of songs for the inspector and exposes their count and access by index.
 */
using UnityEngine;

namespace Game
{
    [System.Serializable]
    public class WorldData
    {
        [SerializeField]
        private string name;

        [SerializeField]
        private SongData[] songs;

        /// <summary>
        /// The index must be in the range 0 to SongCount - 1, or the array access throws.
        /// </summary>
        public SongData Get (int index)
        {
            return songs[index];
        }

        public string Name
        {
            get { return name; }
        }

        public int SongCount
        {
            get { return songs.Length; }
        }
    }
}
