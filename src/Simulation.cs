using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace NetworkSimulation
{
	/// <summary>
	/// The elements of a network and the simulation time.
	/// </summary>
	public class Simulation
	{
		private ArrayList components_ = new ArrayList();
		private long time_;

		public void add(object component)
		{
			components_.Add(component);
		}

		public ArrayList getComponents()
		{
			return components_;
		}

		public long getTime()
		{
			return time_;
		}

		/// <summary>
		/// Advances the time by one and lets every link segment forward.
		/// </summary>
		public void tick()
		{
			time_++;
			foreach(object o in components_)
			{
				LinkSegment s = o as LinkSegment;
				if(s != null)
					s.clockTick(time_);
			}
		}

		/// <summary>
		/// Observer of the link states.
		/// </summary>
		public virtual void stateChanged(object sender, EventArgs e)
		{
		}

		public void save(Stream s)
		{
			BinaryFormatter f = new BinaryFormatter();
			f.Serialize(s, time_);
			f.Serialize(s, components_);
		}

		/// <summary>
		/// Replaces the time and elements with saved ones; loaded segments join this simulation.
		/// </summary>
		public void load(Stream s)
		{
			BinaryFormatter f = new BinaryFormatter(null, new StreamingContext(StreamingContextStates.All, this));
			time_ = (long)f.Deserialize(s);
			components_ = (ArrayList)f.Deserialize(s);
		}
	}
}
