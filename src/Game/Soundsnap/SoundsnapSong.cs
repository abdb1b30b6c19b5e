using System.Collections.Generic;

namespace Soundsnap
{
	/// <summary>
	/// A chart's nodes, always in time order.
	/// </summary>
	public class SoundsnapSong
	{
		private readonly List<SoundsnapNode> nodes = new List<SoundsnapNode>();

		public int Count
		{
			get { return nodes.Count; }
		}

		public SoundsnapNode Get(int index)
		{
			return nodes[index];
		}

		public void Clear()
		{
			nodes.Clear();
		}

		/// <summary>
		/// Inserts after every node not later than it, so nodes of equal time keep their order.
		/// </summary>
		public void Add(SoundsnapNode node)
		{
			int index = nodes.Count;
			while(index > 0 && nodes[index - 1].Time > node.Time)
			{
				index--;
			}
			nodes.Insert(index, node);
		}
	}
}
