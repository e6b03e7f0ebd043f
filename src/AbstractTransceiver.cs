using System;

namespace NetworkSimulation
{
	/// <summary>
	/// A network end point that sends through its transmitter and receives through its receiver.
	/// </summary>
	[Serializable()]
	public abstract class AbstractTransceiver
	{
		public abstract Transmitter getTransmitter();

		public abstract Receiver getReceiver();
	}
}
