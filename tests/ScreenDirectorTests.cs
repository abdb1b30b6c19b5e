using Xunit;
using UnityEngine;
using Common.Query;
using Game;
using Host;
using static Host.SceneKit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class ScreenDirectorTests
	{
		[Fact]
		public void TransitionFadesOverlayInHidesViewDispatchesSignalAndFadesOutWithInputLocked()
		{
			Program.Reset(LocalizationState.WORLD);
			SceneKit scene = new SceneKit();
			scene.Root("TimeReferenceManager").AddComponent<TimeReferenceManager>();
			scene.Root("InputLayerStack").AddComponent<InputLayerStack>();
			GameObject director = scene.Root("ScreenDirector");
			GameObject overlayObject = Child(director, "FadeOverlay");
			overlayObject.AddComponent<MeshRenderer>();
			tk2dSprite overlay = overlayObject.AddComponent<tk2dSprite>();
			Add<ScreenDirector>(director, "fadeOverlay", overlay);
			GameObject view = scene.Root("View");
			scene.Activate();
			int opened = 0;
			Common.Signal.Signal.SignalListener onOpen = parameters => opened++;
			GameSignals.OPEN_TITLE.AddListener(onOpen);
			try
			{
				Program.Wait(0.6f);
				Assert.Equal(0f, overlay.color.a, 2);
				Assert.Null(QuerySystem.Query<string>("GetTopInputLayer"));

				GameSignals.REQUEST_SCREEN_TRANSITION.ClearParameters();
				GameSignals.REQUEST_SCREEN_TRANSITION.AddParameter("Signal", GameSignals.OPEN_TITLE.Name);
				GameSignals.REQUEST_SCREEN_TRANSITION.AddParameter("ViewObject", view);
				GameSignals.REQUEST_SCREEN_TRANSITION.Dispatch();
				Program.Wait(0.1f);
				Assert.Equal("Lock", QuerySystem.Query<string>("GetTopInputLayer"));
				Assert.InRange(overlay.color.a, 0.1f, 0.9f);
				Assert.True(view.activeSelf);
				Assert.Equal(0, opened);

				Program.Wait(0.2f);
				Assert.False(view.activeSelf);
				Assert.Equal(1, opened);
				Assert.Equal("Lock", QuerySystem.Query<string>("GetTopInputLayer"));
				Assert.Equal("OpenTitle", ScreenDirector.currentScreen);

				Program.Wait(0.3f);
				Assert.Equal(0f, overlay.color.a, 2);
				Assert.Null(QuerySystem.Query<string>("GetTopInputLayer"));
				Assert.Equal(1, opened);
			}
			finally
			{
				GameSignals.OPEN_TITLE.RemoveListener(onOpen);
			}
		}
	}
}
