using System;

namespace NetworkSimulation.Interface
{
	/// <summary>
	/// The simulation behind the main window; every state change refreshes the window.
	/// </summary>
	public class GUISimulation : Simulation
	{
		private frmMain form_;

		public static GUISimulation createSimulation(frmMain form)
		{
			GUISimulation sim = new GUISimulation();
			sim.form_ = form;
			return sim;
		}

		public override void stateChanged(object sender, EventArgs e)
		{
			form_.refreshView();
		}
	}
}
