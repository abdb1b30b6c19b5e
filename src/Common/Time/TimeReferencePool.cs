using System.Collections.Generic;

namespace Common.Time
{
	public class TimeReferencePool
	{
		private static TimeReferencePool instance;

		private readonly Dictionary<string, TimeReference> references = new Dictionary<string, TimeReference>();

		public static TimeReferencePool GetInstance()
		{
			if(instance == null)
			{
				instance = new TimeReferencePool();
			}
			return instance;
		}

		/// <summary>
		/// Adding a name that exists replaces its settings with fresh ones. The object is kept, so
		/// timers that already hold it follow the new settings.
		/// </summary>
		public TimeReference Add(string name)
		{
			Assertion.AssertNotEmpty(name);
			TimeReference reference;
			if(references.TryGetValue(name, out reference))
			{
				reference.Reset();
			}
			else
			{
				reference = new TimeReference();
				references[name] = reference;
			}
			return reference;
		}

		public TimeReference Get(string name)
		{
			TimeReference reference;
			return references.TryGetValue(name, out reference) ? reference : null;
		}
	}
}
