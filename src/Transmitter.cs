using System;

namespace NetworkSimulation
{
	/// <summary>
	/// The sending side of a transceiver.
	/// </summary>
	[Serializable()]
	public class Transmitter
	{
		public event StateChangedEventHandler SendOut;

		public void send(ReceivingComponent to, PacketPart pp, long timestamp)
		{
			if(SendOut != null)
				SendOut(this, new SendEventArgs(pp, timestamp, to));
		}
	}
}
