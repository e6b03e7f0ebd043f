using System;

namespace NetworkSimulation
{
	/// <summary>
	/// The type of every SendOut event and of the states' change event.
	/// </summary>
	public delegate void StateChangedEventHandler(object sender, EventArgs e);
}
