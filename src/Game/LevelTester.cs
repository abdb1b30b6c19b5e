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
            // Dispatch one frame later, once the additive scenes exist and LevelManager has
            // subscribed to LOAD_LEVEL.
            yield return null;

            GameSignals.LOAD_LEVEL.Dispatch();
        }
    }
}
