using System;
using System.Collections;

namespace NetworkSimulation
{
	/// <summary>
	/// The state of a FullDuplexLinkSegment: its held packets and its first neighbor.
	/// </summary>
	[Serializable()]
	public class FullDuplexLinkState : LinkState
	{
		private FullDuplexLinkSegment segment_;
		private Hashtable data_;
		private Neighbor neighbor_;

		public FullDuplexLinkState(FullDuplexLinkSegment segment)
		{
			segment_ = segment;
		}

		public void setData(Hashtable data)
		{
			data_ = data;
			stateChanged();
		}

		public void setNeighbor(Neighbor neighbor)
		{
			neighbor_ = neighbor;
			stateChanged();
		}
	}
}
