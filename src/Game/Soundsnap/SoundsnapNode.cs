namespace Soundsnap
{
	/// <summary>
	/// One beat of a chart: its time in seconds from the clip's start and which of the four lanes
	/// (low, mid1, mid2, high) it falls on.
	/// </summary>
	public class SoundsnapNode
	{
		private readonly float time;
		private readonly bool low;
		private readonly bool mid1;
		private readonly bool mid2;
		private readonly bool high;

		public SoundsnapNode(float time, bool low, bool mid1, bool mid2, bool high)
		{
			this.time = time;
			this.low = low;
			this.mid1 = mid1;
			this.mid2 = mid2;
			this.high = high;
		}

		public float Time
		{
			get { return time; }
		}

		public bool Low
		{
			get { return low; }
		}

		public bool Mid1
		{
			get { return mid1; }
		}

		public bool Mid2
		{
			get { return mid2; }
		}

		public bool High
		{
			get { return high; }
		}
	}
}
