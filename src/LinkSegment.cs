/*
 * Base of the link segments that a simulation forwards packet parts through. It keeps the
 * neighbors and held parts, raises SendOut to hand a part to a receiving component, and saves
 * itself along with the simulation. Subclasses do the connecting and forwarding, and
 * Simulation.tick calls clockTick on each segment.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;

namespace NetworkSimulation
{
	/// <summary>
	/// A link segment of a simulation: holds packet parts from its neighbors and forwards them.
	/// </summary>
	[Serializable()]
	public abstract class LinkSegment : ReceivingComponent, ISerializable
	{
		private string name_;
		private Simulation sim_;
		protected long timestamp_;
		protected LinkState state_;
		protected ArrayList neighbors_ = new ArrayList();
		// Neighbor -> ArrayList [PacketPart, long timestamp]
		protected Hashtable data_ = new Hashtable();

		public event StateChangedEventHandler SendOut;

		public LinkSegment(string name, Simulation sim)
		{
			name_ = name;
			sim_ = sim;
		}

		/// <summary>
		/// Reads a saved segment; its simulation is the context's.
		/// </summary>
		protected LinkSegment(SerializationInfo info, StreamingContext context)
		{
			name_ = info.GetString("name");
			timestamp_ = info.GetInt64("timestamp");
			state_ = (LinkState)info.GetValue("state", typeof(LinkState));
			neighbors_ = (ArrayList)info.GetValue("neighbors", typeof(ArrayList));
			data_ = (Hashtable)info.GetValue("data", typeof(Hashtable));
			SendOut = (StateChangedEventHandler)info.GetValue("SendOut", typeof(StateChangedEventHandler));
			// The simulation is not saved; Simulation.load passes itself as the context, so a
			// loaded segment reports to the simulation that loads it.
			sim_ = (Simulation)context.Context;
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("name", name_);
			info.AddValue("timestamp", timestamp_);
			info.AddValue("state", state_);
			info.AddValue("neighbors", neighbors_);
			info.AddValue("data", data_);
			// The event is saved with its handlers, so the receivers subscribed to it are saved
			// too and stay subscribed after loading.
			info.AddValue("SendOut", SendOut);
		}

		/// <summary>
		/// Stores the state and makes the simulation its observer.
		/// </summary>
		public void setState(LinkState state)
		{
			state_ = state;
			// Needs the simulation to be set; each call adds one more subscription.
			state_.StateChanged += new StateChangedEventHandler(sim_.stateChanged);
		}

		public void sendOut(ReceivingComponent to, PacketPart pp, long timestamp)
		{
			// Every subscriber gets the part; each receiver keeps it only if it is the target.
			if(SendOut != null)
				SendOut(this, new SendEventArgs(pp, timestamp, to));
		}

		public abstract void clockTick(long timestamp);

		public abstract void connectLinkSegment(LinkSegment s);

		public abstract void connectTransCeiver(AbstractTransceiver t);

		public abstract object getData();

		public abstract void removeConnection(LinkSegment s);

		public abstract void removeConnection(AbstractTransceiver t);

		public override string ToString()
		{
			string s = name_ + ":";
			// Each item of getData must be an ArrayList with a part first, so a segment holding p1
			// shows "seg1: p1 (Blue)" and an empty one shows "seg1:".
			foreach(ArrayList item in (ICollection)getData())
				s += " " + item[0];
			return s;
		}
	}
}
