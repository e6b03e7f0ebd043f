using System;

namespace NetworkSimulation
{
	/// <summary>
	/// The observed state of a link segment; raises StateChanged on every change.
	/// </summary>
	[Serializable()]
	public abstract class LinkState
	{
		[field: NonSerialized()]
		public event StateChangedEventHandler StateChanged;

		protected void stateChanged()
		{
			if(StateChanged != null)
				StateChanged(this, EventArgs.Empty);
		}
	}
}
