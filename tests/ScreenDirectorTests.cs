/*
 * Checks the timing of a screen transition: the overlay fades in with input locked, then the old
 * view is hidden, then the open signal is sent, and the overlay fades out.
 */
using Xunit;
using UnityEngine;
using Common.Query;
using static Game.Tests.GameRun;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class ScreenDirectorTests
	{
		[Fact]
		public void TransitionFadesOverlayInHidesViewDispatchesSignalAndFadesOutWithInputLocked()
		{
			ToLevelSelect();
			tk2dSprite overlay = Find("FadeOverlay").GetComponent<tk2dSprite>();
			GameObject view = Find("LevelSelectView");
			int opened = 0;
			Common.Signal.Signal.SignalListener onOpen = parameters => opened++;
			GameSignals.OPEN_TITLE.AddListener(onOpen);
			try
			{
				Assert.Equal(0f, overlay.color.a, 2);
				// At 0.1 s the overlay is mid-fade, input is locked, the view is still shown and
				// OPEN_TITLE hasn't been sent.
				Run("signal RequestOpenTitle", "wait 0.1");
				Assert.Equal("Lock", QuerySystem.Query<string>("GetTopInputLayer"));
				Assert.InRange(overlay.color.a, 0.1f, 0.9f);
				Assert.True(view.activeSelf);
				Assert.Equal(0, opened);

				// By 0.3 s the view is hidden and OPEN_TITLE has been sent once, with input still
				// locked.
				Run("wait 0.2");
				Assert.False(view.activeSelf);
				Assert.Equal(1, opened);
				Assert.Equal("Lock", QuerySystem.Query<string>("GetTopInputLayer"));
				Assert.Equal("OpenTitle", ScreenDirector.currentScreen);

				// By 0.6 s the overlay is clear and input passes to the title screen, with no
				// second dispatch.
				Run("wait 0.3");
				Assert.Equal(0f, overlay.color.a, 2);
				Assert.Equal("TitleScreen", QuerySystem.Query<string>("GetTopInputLayer"));
				Assert.Equal(1, opened);
			}
			finally
			{
				// The listener is removed even on failure so that later tests don't add to a stale
				// counter.
				GameSignals.OPEN_TITLE.RemoveListener(onOpen);
			}
		}
	}
}
