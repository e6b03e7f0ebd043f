using System;
using System.Collections;

namespace NetworkSimulation
{
	using NetworkSimulation.Exceptions;
	
	[Serializable()]
	public class FullDuplexLinkSegment : LinkSegment
	{
		public FullDuplexLinkSegment(string name, Simulation sim) : base(name, sim)
		{

			// timestamp_ needs to be a long.  Need a value smaller than minimum of 0
     		timestamp_ = -1;
			setState(new FullDuplexLinkState(this));
		}
		
		/// <summary>		
		/// This is the constructor for the FullDuplex used in De Serialization
		/// <param name="info">Serialization Information</param>
		/// <param name="context">Streaming Context of the Serialized File</param>
		/// </summary>
		public FullDuplexLinkSegment(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context
            ) : base(info, context)
        {
			// Hands the deserialized state back to setState so it is attached the same way as in
			// the normal constructor.
			setState(state_);
		}
		
		/// <summary>
		/// This is the method that alters the simulation time for this Link Segment
		/// </summary>
		/// <param name="timestamp">Timestamp to elapsed simulation time is set to</param>
		public override void clockTick(long timestamp)
		{
			lock(this)
			{
				// Only if the actual time is bigger than the current time of the simulation, the simulation time is updated
				if(timestamp_ < timestamp)
				{
					timestamp_ = timestamp;
					continueTime();
				}
			}					
		}		

		/// <summary>
		/// This method is used after the attributes of this Link Segment have been updated
		/// </summary>
		public void continueTime()
		{			
			forwardEverything(timestamp_);
			// The observer data is refreshed after forwarding, so it shows only the packets that
			// are still held.
			setStateData();								
		}
		
		/// <summary>
		/// This is the method that connects a Link Segment to another Link Segment
		/// </summary>
		/// <param name="s">Link Segment that should be connected</param>
		public override void connectLinkSegment(LinkSegment s)
		{
			FullDuplexLinkSegment item = s as FullDuplexLinkSegment;
			
			// if s is not a FullDuplexLinkSegment, a ConnectionException is thrown
			if(item == null)
	           	throw new ConnectionException("FullDuplexLinkSegment can only connect to another FullDuplexLinkSegment", 41);

			// A FullDuplexLinkSegment can have only two neighbors, if there are already two neighbors a ConnectionException is thrown
			if(neighbors_.Count >= 2)
				throw new ConnectionException("Maximum Number of Neighbors reached for FullDuplexLinkSegment", 40);

			// Adding the neighbor
            Neighbor n = new Neighbor();
            // A neighboring segment both feeds this side and receives from it, so the same object
            // is stored as incoming and outgoing.
            n.setIncoming(item);
            n.setOutgoing(item);
	
			// Subscribing lets the neighbor's sends reach setData; the neighbor is added before
			// the observers are updated.
			s.SendOut += new StateChangedEventHandler(FullDuplexLinkSegment_SendOut);
			neighbors_.Add(n);
			
			setStateNeighbor();
		}
		
		/// <summary>
		/// This is the method that connects a Link Segment with a Transceiver
		/// </summary>
		/// <param name="t">Transciever that should be connected</param>
		public override void connectTransCeiver(AbstractTransceiver t)
		{				
			// A FullDuplexLinkSegment can have only 2 neighbors, if there are alredy 2 neighbors a ConnectionException is thrown
			if(neighbors_.Count >= 2)
				throw new ConnectionException("Maximum Number of Neighbors reached for FullDuplexLinkSegment", 42);

			// Adding the Transceiver as a neighbor   
           	Neighbor n = new Neighbor();
            // With a transceiver, packets leave toward its receiver and arrive from its
            // transmitter, which is the object that getNeighborIncoming matches against.
            n.setOutgoing(t.getReceiver());
            n.setIncoming(t.getTransmitter());
			t.getTransmitter().SendOut += new StateChangedEventHandler(FullDuplexLinkSegment_SendOut);			
			neighbors_.Add(n);
			
			setStateNeighbor();			
		}

		/// <summary>
		/// Method that returns the Data of this Link Segment
		/// </summary>
		/// <returns></returns>
		public override object getData()
		{
			// Each value is the packet and timestamp list, not the bare packet.
			return data_.Values;
		}

		/// <summary>
		/// This is the method that removes a neighbor of this Link Segment based on an incoming object and an outgoing object
		/// </summary>
		/// <param name="s">Link Segment</param>		
		public override void removeConnection(LinkSegment s)
		{
			FullDuplexLinkSegment item = s as FullDuplexLinkSegment;
			
			// if s is not a FullDuplexLinkSegment, a ConnectionException is thrown
			if(item == null)
	           	throw new ConnectionException("Connection Can only be removed from a FullDuplexLinkSegment if it is another FullDuplexLinkSegment", 43);
		
			removeNeighbor(item, item);

			setStateNeighbor();
		}
        	
		/// <summary>
		/// This is the method that removes a neighbor of this Link Segment based on a transceiver
		/// </summary>
		/// <param name="t">Transceiver</param>
		public override void removeConnection(AbstractTransceiver t)
        {
			if(t != null)
			{
            	removeNeighbor(t.getTransmitter(), t.getReceiver());
				setStateNeighbor();
			}
			else
			{ 
				System.Console.Out.WriteLine("Wa nen Bazas");
			}
                    
        }

		/// <summary>
		/// Private method that actually removes a neighbor based on the an incoming object and an outgoing object
		/// </summary>
		/// <param name="incoming">An Incoming Object</param>
		/// <param name="outgoing">An Outgoing Object</param>        
		private void removeNeighbor(object incoming, object outgoing)
		{
			// Searching for to remove neighbor
			IEnumerator ie = neighbors_.GetEnumerator();
			Neighbor n;
			Neighbor item = null;
			
			while(ie.MoveNext())
			{
				n = (Neighbor)ie.Current;
				if((n.getOutgoing() == incoming) || n.getOutgoing() == outgoing)
				{	
					item = n;
					break;
				}
			}

			if(item != null)
			{
				neighbors_.Remove(item);
				data_.Remove(item);			
			}
			else
				System.Console.Out.WriteLine("Neighbor could not be found");
            
			setStateNeighbor();
		}

		/// <summary>
		/// This is the methode that forwards every Data Packet that is local to all other neighbors,
		/// and also updates the state, so that the observers, if there are any, will be updated
		/// </summary>
		/// <param name="timestamp">Timestamp of Simulation</param>
		private void forwardEverything(long timestamp)
		{
			// With no pending packets, there is nothing to forward, and the copy is skipped.
			if(data_.Count == 0)
				return;
				
			ArrayList item;
			Neighbor from;
			// Iterate over a copy because data_ is changed inside the loop, and sendOut may call
			// back into setData, which also writes to data_; changing a Hashtable while
			// enumerating it throws.
			Hashtable temp = (Hashtable)data_.Clone();
			
			foreach(DictionaryEntry e in temp)
			{
				item = (ArrayList)e.Value;
				
				// Only packets stored at an earlier tick are passed on, so a packet spends one
				// tick on the segment; one stored at 5 leaves on clockTick(6), not on
				// clockTick(5).
				if((long)item[1] < timestamp)
				{					
					// The entry is removed only if it is still the same list, because forwarding
					// an earlier entry can lead setData to store a newer packet under this
					// neighbor, and that one must stay.
					from = (Neighbor)e.Key;
					
					// removing the local data
               		if(data_[from] == item)
						data_.Remove(from);

					// forwarding it
					forwardToOtherNeighbors((PacketPart)item[0], from, timestamp);
				}
			}

		}

		/// <summary>
		/// This is the method that does the actual forwarding to all other neighbors than the one 
		/// which was the creator of the data packet
		/// </summary>
		/// <param name="pp">Packet that should be forwarded</param>
		/// <param name="from">Original Sender of the Packet</param>
		/// <param name="timestamp">Timestamp of Simulation</param>
		private void forwardToOtherNeighbors(PacketPart pp, Neighbor from, long timestamp)
		{
			// go through all ces and send to all except of the one from, the creator of the packet
            IEnumerator en = neighbors_.GetEnumerator();
            while (en.MoveNext())
            {
               Neighbor item = (Neighbor)en.Current;
               // The sender never gets its own packet back; with two ends, that leaves exactly the
               // opposite side.
               if (!item.isEqual(from))
                 this.sendOut((ReceivingComponent)(item.getOutgoing()), pp, timestamp);
            }
		}

		/// <summary>
		/// This is the method that retrieves a specific neighbor according to the ces incoming object
		/// </summary>
		/// <param name="incoming">Object that is searched for in the Neighbors of this Link Segment</param>
		/// <returns>FullDuplexNeighbor, null if not found</returns>
		private Neighbor getNeighborIncoming(object incoming)
		{
			// Searching for the neighbor
			Neighbor item;
			IEnumerator ie = neighbors_.GetEnumerator();
			while(ie.MoveNext())
			{
				item = (Neighbor)ie.Current;
				if(item.getIncoming() == incoming)					
					return item;
			}

			return null;
		}

		/// <summary>
		/// Method that receives and deals with all the incoming data packets
		/// </summary>
		/// <param name="pp"></param>
		/// <param name="timestamp"></param>
		/// <param name="sender"></param>
		private void setData(PacketPart pp, long timestamp, object sender)
		{
			// This lock is the same one clockTick takes, so arriving data and tick forwarding
			// never interleave on this segment.
			lock(this)
			{	
				Neighbor n = this.getNeighborIncoming(sender);
				ArrayList data2 = (ArrayList)data_[n];
			
				// if local data should be overwritten
				if((data2 == null) || ((long)data2[1] < timestamp))
				{
					// removing the old packet
					if(data2 != null)
						data_.Remove(n);
						
					// inserting the new one
					ArrayList tempList = new ArrayList(2);
					tempList.Insert(0, pp);
					tempList.Insert(1, timestamp);
					// data_ holds at most one pending packet per sending neighbor, as a two-item
					// list of the packet and the tick it arrived on; forwardEverything and
					// setStateData rely on that layout.
					data_[n] = tempList;

					// the overwritten packet is forwarded to the other neighbors
					if(data2 != null)
						forwardToOtherNeighbors((PacketPart)data2[0], n, timestamp);
				}
				else
				{								
					// An arrival with the same or an earlier timestamp than the held packet counts
					// as a collision on this side.
					PacketPart locdata = (PacketPart)data2[0];
					NoisePacketPart noise = pp as NoisePacketPart;
				
					// noise replaces the local packet, a different packet corrupts it
					if(noise != null)
						data2[0] = pp;
					else if(((long)data2[1] >= timestamp) && (locdata != pp))
						locdata.corrupt(pp);						
				}
				// After this data was changed, the states should be set accordingly, so that the observers are updated
				setStateData();
			}
		}
		
		/// <summary>
		/// This is the method to set the data attribute in the state of this Link Segment, so that the observers are updated
		/// </summary>
		private void setStateData()
		{
			// Since the Link Segment has the same structure as the global network, the inner data structure is also a Hashtable with all neighbors
			// also taking the data, but reversed, this means Pakcet and Sender are switched
			FullDuplexLinkState state = (FullDuplexLinkState)state_;
			Hashtable dmp = new Hashtable();
			foreach(DictionaryEntry e in data_)
			{
				ArrayList item = (ArrayList)e.Value;
				// The observer map is keyed by packet, so if the same packet object is held for
				// both neighbors, only one sender is shown.
				dmp[item[0]] = e.Key;
			}
			state.setData(dmp);
		}

		/// <summary>
		/// This is the method to set the neighbors attribute in the state of this Link Segment, so that the obervers are updated
		/// </summary>
		private void setStateNeighbor()
		{
			FullDuplexLinkState state = (FullDuplexLinkState)state_;
			if(neighbors_.Count == 0)
				state.setNeighbor(null);
			else
			{
				IEnumerator ie = neighbors_.GetEnumerator();
				// Observers are shown only the first neighbor in the list.
				ie.MoveNext();
				state.setNeighbor((Neighbor)ie.Current);
			}
		}
		
		/// <summary>
		/// This is the trigger that is used when another element, wants to send its data
		/// </summary>
		/// <param name="sender">Sender of the Event</param>
		/// <param name="e">Event in which the data that is to be sent is stored</param>
		public void FullDuplexLinkSegment_SendOut(object sender, EventArgs e)
		{
			SendEventArgs item = (SendEventArgs)e;
			PacketPart pp = item.pp_;
			long timestamp = item.timestamp_;
			FullDuplexLinkSegment ces = item.toitem_ as FullDuplexLinkSegment;
			// The handler is attached to the events of every connected element, and those events
			// may be meant for other segments, so anything not addressed to this segment is
			// dropped.
			if (ces != this)
				return;
				
			this.setData(pp, timestamp, sender);
		}
     }
}
