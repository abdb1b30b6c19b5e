using System.Collections.Generic;

namespace Common.Signal
{
	/// <summary>
	/// A named event. Parameters stay set until ClearParameters, so a dispatcher clears them
	/// before adding its own.
	/// </summary>
	public class Signal : ISignalParameters
	{
		public delegate void SignalListener(ISignalParameters parameters);

		private readonly string name;
		private readonly List<SignalListener> listeners = new List<SignalListener>();
		private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public Signal(string name)
		{
			this.name = name;
		}

		public string Name
		{
			get { return name; }
		}

		public void AddListener(SignalListener listener)
		{
			listeners.Add(listener);
		}

		public void RemoveListener(SignalListener listener)
		{
			listeners.Remove(listener);
		}

		public void ClearParameters()
		{
			parameters.Clear();
		}

		public void AddParameter(string name, object value)
		{
			parameters[name] = value;
		}

		public object GetParameter(string name)
		{
			object value;
			return parameters.TryGetValue(name, out value) ? value : null;
		}

		public bool HasParameter(string name)
		{
			return parameters.ContainsKey(name);
		}

		/// <summary>
		/// Calls the listeners in the order they were added. A copy is walked, so a listener may
		/// add or remove listeners while it runs.
		/// </summary>
		public void Dispatch()
		{
			foreach(SignalListener listener in listeners.ToArray())
			{
				listener(this);
			}
		}
	}
}
