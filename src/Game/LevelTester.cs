using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Debug class to init levels easily
    /// </summary>
    public class LevelTester : MonoBehaviour
    {
        void Awake ()
        {
            // Loads the system, environment, player, spawn and LevelManager scenes additively, so
            // a level can run without the menu flow.
            Application.LoadLevelAdditive("System");
            Application.LoadLevelAdditive("EnvironmentGenerator");
            Application.LoadLevelAdditive("Player");
            Application.LoadLevelAdditive("SpawnObjects");
            Application.LoadLevelAdditive("LevelManager");

            StartCoroutine(OpenLevel());
        }

        IEnumerator OpenLevel ()
        {
            // Dispatch two frames later: the additive scenes exist after one, and the player's
            // movement prepares its state machine one frame after waking.
            yield return null;
            yield return null;

            GameSignals.LOAD_LEVEL.Dispatch();
        }
    }
}
