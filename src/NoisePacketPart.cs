/*
 * A red noise packet part whose clone keeps the same packets_ entries and whose corrupt leaves the
 * given part unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace NetworkSimulation
{
    [Serializable]
    public class NoisePacketPart : PacketPart
    {
        public NoisePacketPart(Packet p) : base(Color.Red, p) { }

        protected NoisePacketPart() : base(Color.Red, false) { }

        public override PacketPart clone()
        {
            // The protected constructor takes no packet, so packets_ is filled by AddRange below.
            NoisePacketPart c = new NoisePacketPart();
            c.packets_.AddRange(this.packets_);
            return c;
        }

        public override void corrupt(PacketPart pp){//noise has nothing corrupt
        
        }
    }
}
