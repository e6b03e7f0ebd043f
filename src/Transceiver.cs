/*
 * A named end point joined to one segment at a time. Connect registers it with the segment and
 * subscribes its receiver to the segment's SendOut, and send hands parts to the transmitter
 * addressed to that segment.
 */
using System;

namespace NetworkSimulation
{
	/// <summary>
	/// A named transceiver connected to one link segment.
	/// </summary>
	[Serializable()]
	public class Transceiver : AbstractTransceiver
	{
		private string name_;
		private Transmitter transmitter_ = new Transmitter();
		private Receiver receiver_ = new Receiver();
		private LinkSegment segment_;

		public Transceiver(string name)
		{
			name_ = name;
		}

		public override Transmitter getTransmitter()
		{
			return transmitter_;
		}

		public override Receiver getReceiver()
		{
			return receiver_;
		}

		public void connect(LinkSegment s)
		{
			// If the segment refuses with a ConnectionException, nothing below runs and the
			// transceiver stays as it was.
			s.connectTransCeiver(this);
			s.SendOut += new StateChangedEventHandler(receiver_.Receiver_SendOut);
			segment_ = s;
		}

		public void disconnect(LinkSegment s)
		{
			s.removeConnection(this);
			s.SendOut -= new StateChangedEventHandler(receiver_.Receiver_SendOut);
			segment_ = null;
		}

		public void send(PacketPart pp, long timestamp)
		{
			transmitter_.send(segment_, pp, timestamp);
		}

		public override string ToString()
		{
			return name_ + ": " + receiver_;
		}
	}
}
