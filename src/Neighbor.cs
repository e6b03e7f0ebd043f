using System;

namespace NetworkSimulation
{
	/// <summary>
	/// A neighbor of a link segment: where its packets come from and where they are sent to.
	/// </summary>
	[Serializable()]
	public class Neighbor
	{
		private object incoming_;
		private object outgoing_;

		public void setIncoming(object incoming)
		{
			incoming_ = incoming;
		}

		public void setOutgoing(object outgoing)
		{
			outgoing_ = outgoing;
		}

		public object getIncoming()
		{
			return incoming_;
		}

		public object getOutgoing()
		{
			return outgoing_;
		}

		public bool isEqual(Neighbor n)
		{
			return incoming_ == n.getIncoming() && outgoing_ == n.getOutgoing();
		}
	}
}
