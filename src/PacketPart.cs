using System;
using System.Collections.Generic;
using System.Drawing;

namespace NetworkSimulation
{
	/// <summary>
	/// The part of one or more data packets on the wire; corrupted after a collision.
	/// </summary>
	[Serializable()]
	public class PacketPart
	{
		private Color color_;
		private bool corrupted_;
		protected List<Packet> packets_ = new List<Packet>();

		public PacketPart(Color color, Packet p) : this(color, false)
		{
			packets_.Add(p);
		}

		protected PacketPart(Color color, bool corrupted)
		{
			color_ = color;
			corrupted_ = corrupted;
		}

		public virtual PacketPart clone()
		{
			PacketPart c = new PacketPart(color_, corrupted_);
			c.packets_.AddRange(packets_);
			return c;
		}

		/// <summary>
		/// Marks this part corrupted by pp, whose packets it now carries too.
		/// </summary>
		public virtual void corrupt(PacketPart pp)
		{
			corrupted_ = true;
			packets_.AddRange(pp.packets_);
		}

		public override string ToString()
		{
			return string.Join(",", packets_) + (corrupted_ ? " corrupted" : "") + " (" + color_.Name + ")";
		}
	}
}
