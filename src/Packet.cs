using System;

namespace NetworkSimulation
{
	/// <summary>
	/// A data packet, known by its name.
	/// </summary>
	[Serializable()]
	public class Packet
	{
		private string name_;

		public Packet(string name)
		{
			name_ = name;
		}

		public override string ToString()
		{
			return name_;
		}
	}
}
