// Stand-in for the hardware, which is not here: a controller on COM/USB with its receiver cards,
// holding their memory by address and the writes it received, in order, and refusing those that Refuses names.
using System;
using System.Collections.Generic;

namespace SI.ControllerMode.Equipment
{
    public class SimulatedEquipment : AbstractEquipment
    {
        public Dictionary<int, byte> Memory { get; } = new Dictionary<int, byte>();

        public List<ReceivedWrite> Writes { get; } = new List<ReceivedWrite>();

        public bool IsConnected { get; set; } = true;

        public Predicate<ReceivedWrite> Refuses { get; set; } = write => false;
    }

    public record ReceivedWrite(int Address, byte[] Data, int Timeout)
    {
        public override string ToString()
        {
            return string.Format("addr=0x{0:x} data={1} timeout={2}", Address, Convert.ToHexString(Data), Timeout);
        }
    }
}
