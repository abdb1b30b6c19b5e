using UnityEngine;

using Common.Query;

namespace Game
{
	/// <summary>
	/// Calls its input process each frame while its layer is on top of the input layer stack.
	/// </summary>
	public class InputProcessor : MonoBehaviour
	{
		public delegate void InputProcess();

		[SerializeField]
		private string layerName;

		[SerializeField]
		private Camera referenceCamera;

		private InputProcess process;

		public Camera ReferenceCamera
		{
			get { return referenceCamera; }
		}

		private void Awake()
		{
			Assertion.AssertNotEmpty(layerName);
		}

		public void SetInputProcess(InputProcess process)
		{
			this.process = process;
		}

		private void Update()
		{
			if(process == null)
			{
				return;
			}

			if(layerName == QuerySystem.Query<string>("GetTopInputLayer"))
			{
				process();
			}
		}
	}
}
