/*
 * Turns a layer name into a push or pop signal for the input layer stack. Each signal's parameters
 * are cleared first, so only "InputLayerName" goes out.
 */
using Common.Signal;

namespace Game
{
	public static class InputLayerUtils
	{
		public static void PushInputLayer(string layerName)
		{
			DispatchLayer(GameSignals.PUSH_INPUT_LAYER, layerName);
		}

		public static void PopInputLayer(string layerName)
		{
			DispatchLayer(GameSignals.POP_INPUT_LAYER, layerName);
		}

		private static void DispatchLayer(Signal signal, string layerName)
		{
			signal.ClearParameters();
			signal.AddParameter("InputLayerName", layerName);
			signal.Dispatch();
		}
	}
}
