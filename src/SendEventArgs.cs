using System;

namespace NetworkSimulation
{
	/// <summary>
	/// A packet part sent at a timestamp to one receiving component.
	/// </summary>
	public class SendEventArgs : EventArgs
	{
		public PacketPart pp_;
		public long timestamp_;
		public ReceivingComponent toitem_;

		public SendEventArgs(PacketPart pp, long timestamp, ReceivingComponent toitem)
		{
			pp_ = pp;
			timestamp_ = timestamp;
			toitem_ = toitem;
		}
	}
}
