using System;
using System.Collections;

namespace NetworkSimulation
{
	/// <summary>
	/// The receiving side of a transceiver: keeps the packet parts sent to it.
	/// </summary>
	[Serializable()]
	public class Receiver : ReceivingComponent
	{
		private ArrayList received_ = new ArrayList();

		/// <summary>
		/// Handles a segment's SendOut; keeps only what is addressed to this receiver.
		/// </summary>
		public void Receiver_SendOut(object sender, EventArgs e)
		{
			SendEventArgs item = (SendEventArgs)e;
			if(item.toitem_ == this)
				received_.Add(item.pp_);
		}

		public override string ToString()
		{
			return string.Join(", ", received_.ToArray());
		}
	}
}
