/*
 * Holds one song's inspector-set data as read-only properties: the display names, the scene to
 * load, the audio clip, and one Soundsnap resource path per difficulty. LevelManager picks one of
 * those paths by the current difficulty.
 */
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Serializable class containing song data
    /// (SerializeField)
    /// </summary>
    [System.Serializable]
    public class SongData
    {
        [SerializeField]
        private string songName;

        [SerializeField]
        private string artistName;

        [SerializeField]
        private string levelactive;

        /// <summary>
        /// Passed to Application.LoadLevel, so it must name a scene included in the build.
        /// </summary>
        [SerializeField]
        private string levelSceneName;

        [SerializeField]
        private AudioClip sound;
        
        /// <summary>
        /// Returned for EASY, as the medium and hard paths are for their difficulties. An empty or
        /// wrong path reaches REGISTER_SOUNDSNAP_SONG unchecked.
        /// </summary>
        [SerializeField]
        private string easyResource;
        
        [SerializeField]
        private string mediumResource;
        
        [SerializeField]
        private string hardResource;

        public string SongName
        {
            get { return songName; }
        }

        public string ArtistName
        {
            get { return artistName; }
        }

        public string LevelActive
        {
            get { return levelactive; }
        }

        public AudioClip Sound
        {
            get { return sound; }
        }

        public string LevelSceneName
        {
            get { return levelSceneName; }
        }

        public string EasyResource
        {
            get { return easyResource; }
        }
        
        public string MediumResource
        {
            get { return mediumResource; }
        }
        
        public string HardResource
        {
            get { return hardResource; }
        }
    }
}
