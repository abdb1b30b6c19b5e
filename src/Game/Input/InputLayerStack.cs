using System.Collections.Generic;

using UnityEngine;

using Common.Query;
using Common.Signal;

namespace Game
{
	/// <summary>
	/// Keeps the pushed input layer names and answers "GetTopInputLayer" with the last one still
	/// on the stack, or null when it is empty.
	/// </summary>
	public class InputLayerStack : MonoBehaviour
	{
		private readonly List<string> layers = new List<string>();

		private void Awake()
		{
			GameSignals.PUSH_INPUT_LAYER.AddListener(PushLayer);
			GameSignals.POP_INPUT_LAYER.AddListener(PopLayer);

			QuerySystem.RegisterResolver("GetTopInputLayer", delegate(IQueryRequest request, IMutableQueryResult result)
			{
				result.Set(layers.Count > 0 ? layers[layers.Count - 1] : null);
			});
		}

		private void OnDestroy()
		{
			GameSignals.PUSH_INPUT_LAYER.RemoveListener(PushLayer);
			GameSignals.POP_INPUT_LAYER.RemoveListener(PopLayer);

			QuerySystem.RemoveResolver("GetTopInputLayer");
		}

		private void PushLayer(ISignalParameters parameters)
		{
			string layerName = (string)parameters.GetParameter("InputLayerName");
			Assertion.AssertNotEmpty(layerName);
			layers.Add(layerName);
		}

		/// <summary>
		/// Removes the topmost entry of that name, wherever it is, so a layer under it stays.
		/// </summary>
		private void PopLayer(ISignalParameters parameters)
		{
			string layerName = (string)parameters.GetParameter("InputLayerName");
			int index = layers.LastIndexOf(layerName);
			if(index < 0)
			{
				Debug.LogWarning("Popping input layer not on the stack: " + layerName);
				return;
			}

			layers.RemoveAt(index);
		}
	}
}
