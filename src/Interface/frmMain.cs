/*
 * Main window of the simulation: a multi-select list of its components, a status label and a row
 * of command buttons. Each button goes through button_Click into doCommand, which changes the
 * GUISimulation given to setGUISimulation; that simulation must be set before any click or
 * refresh. After every command the list is rebuilt from the simulation, and a returned message or
 * a connection error replaces the time in the status label.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using NetworkSimulation.Exceptions;

namespace NetworkSimulation.Interface
{
	/// <summary>
	/// The main window: the elements of the simulation, its time and the buttons that build and run it.
	/// </summary>
	public class frmMain : Form
	{
		private GUISimulation sim_;
		private ListBox lstElements_ = new ListBox();
		private Label lblStatus_ = new Label();
		private int transceivers_;
		private int segments_;
		private int packets_;

		public frmMain()
		{
			Text = "Network Simulation";
			ClientSize = new Size(480, 320);
			lstElements_.Dock = DockStyle.Fill;
			lstElements_.SelectionMode = SelectionMode.MultiExtended;
			lblStatus_.Dock = DockStyle.Bottom;
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Top;
			buttons.AutoSize = true;
			foreach(string command in new string[] { "Transceiver", "Segment", "Connect", "Disconnect", "Send", "Noise", "Tick", "Save", "Open" })
			{
				Button b = new Button();
				b.Text = command;
				b.Click += new EventHandler(button_Click);
				buttons.Controls.Add(b);
			}
			Controls.Add(lstElements_);
			Controls.Add(buttons);
			Controls.Add(lblStatus_);
		}

		public void setGUISimulation(GUISimulation sim)
		{
			sim_ = sim;
			refreshView();
		}

		/// <summary>
		/// Shows the elements, keeping the selection, and the time.
		/// </summary>
		public void refreshView()
		{
			// Indices are copied before Clear, which empties the selection, so the same rows can
			// be selected again after the rebuild.
			ArrayList selected = new ArrayList(lstElements_.SelectedIndices);
			lstElements_.Items.Clear();
			lstElements_.Items.AddRange(sim_.getComponents().ToArray());
			foreach(int i in selected)
				lstElements_.SetSelected(i, true);
			lblStatus_.Text = "Time: " + sim_.getTime();
		}

		private void button_Click(object sender, EventArgs e)
		{
			string status;
			try
			{
				status = doCommand(((Button)sender).Text);
			}
			catch(ConnectionException ex)
			{
				status = "Error " + ex.getCode() + ": " + ex.Message;
			}
			// The refresh writes the time into the label, so a status has to be set after it or it
			// would be overwritten; a null status leaves the time, e.g. "Time: 0".
			refreshView();
			if(status != null)
				lblStatus_.Text = status;
		}

		/// <summary>
		/// Carries out a button's command; returns what to select when the selection does not fit.
		/// </summary>
		private string doCommand(string command)
		{
			switch(command)
			{
				case "Transceiver":
					// Pre-increment makes the first name t1, then t2; segments and packets are
					// counted the same way.
					sim_.add(new Transceiver("t" + ++transceivers_));
					break;
				case "Segment":
					sim_.add(new FullDuplexLinkSegment("seg" + ++segments_, sim_));
					break;
				case "Connect":
				case "Disconnect":
					return connect(command == "Connect");
				case "Send":
				case "Noise":
					// Only a single selected transceiver can send, and its part is stamped with
					// the current simulation time.
					Transceiver t = lstElements_.SelectedItems.Count == 1 ? lstElements_.SelectedItem as Transceiver : null;
					if(t == null)
						return "Select one transceiver";
					Packet p = new Packet("p" + ++packets_);
					t.send(command == "Noise" ? new NoisePacketPart(p) : new PacketPart(Color.Blue, p), sim_.getTime());
					break;
				case "Tick":
					sim_.tick();
					break;
				case "Save":
					SaveFileDialog save = new SaveFileDialog();
					if(save.ShowDialog(this) == DialogResult.OK)
						using(Stream s = save.OpenFile())
							sim_.save(s);
					break;
				case "Open":
					OpenFileDialog open = new OpenFileDialog();
					if(open.ShowDialog(this) == DialogResult.OK)
						using(Stream s = open.OpenFile())
							sim_.load(s);
					break;
			}
			return null;
		}

		/// <summary>
		/// Joins or parts the two selected elements: two segments both ways, or a transceiver and a segment.
		/// </summary>
		private string connect(bool join)
		{
			// The array stays two nulls unless exactly two rows are selected, so any other
			// selection falls through to the message.
			object[] selected = new object[2];
			if(lstElements_.SelectedItems.Count == 2)
				lstElements_.SelectedItems.CopyTo(selected, 0);
			LinkSegment a = selected[0] as LinkSegment;
			LinkSegment b = selected[1] as LinkSegment;
			Transceiver t = (selected[0] as Transceiver) ?? (selected[1] as Transceiver);
			if(a != null && b != null)
			{
				if(!join)
				{
					a.removeConnection(b);
					b.removeConnection(a);
					return null;
				}
				// Each segment keeps its own side of the link; if the second call throws, the
				// first side is removed again before rethrowing, so no one-way link is left.
				a.connectLinkSegment(b);
				try
				{
					b.connectLinkSegment(a);
				}
				catch(ConnectionException)
				{
					a.removeConnection(b);
					throw;
				}
			}
			else if(t != null && (a ?? b) != null)
			{
				// SelectedItems come in list order, so the transceiver may be in either slot; the
				// segment is whichever of a and b is set.
				if(join)
					t.connect(a ?? b);
				else
					t.disconnect(a ?? b);
			}
			else
				return "Select two segments, or a transceiver and a segment";
			return null;
		}
	}
}
