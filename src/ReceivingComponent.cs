namespace NetworkSimulation
{
	/// <summary>
	/// What a packet is sent to: a link segment or a transceiver's receiver.
	/// </summary>
	public interface ReceivingComponent
	{
	}
}
