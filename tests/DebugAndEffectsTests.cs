using System.Linq;
using Xunit;
using UnityEngine;
using Host;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	public class DebugAndEffectsTests
	{
		[Fact]
		public void Scratch()
		{
			ToLevelSelect();
			Common.Signal.Signal.SignalListener l = p => Engine.Log.Add("SHOWG at player z " + Find("Player").transform.position.z + " frame " + Time.time);
			GameSignals.SHOW_GUIDELINES.AddListener(l);
			Run("button EasyButton", "wait 7", "signal PauseRequested", "wait 0.1", "signal GamemenuRestartRequested", "wait 4");
			GameSignals.SHOW_GUIDELINES.RemoveListener(l);
			System.IO.File.WriteAllLines("/tmp/h7/log.txt", Engine.Log);
		}
	}
}
