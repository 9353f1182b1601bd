// Stand-in for the maker's ScanBoardAccessor assembly, which is not here: it sends to and reads from
// the simulated equipment (SimulatedEquipment.cs) instead of a controller's receiver cards.
using System.Collections.Generic;
using Nova.DMLayer.Object;
using ProtocalLibComomon;
using SI.ControllerMode.Equipment;
using ThirdGenProtocolLib;

namespace ScanBoardAccessor
{
    public class SendScanBoardParameters
    {
        public static SendScanBoardParameters Instance { get; } = new SendScanBoardParameters();

        public ScanBoardParam Param { get; } = new ScanBoardParam();

        public ScanBoardDataAccessor Accessor { get; } = new ScanBoardDataAccessor();
    }

    public class ScanBoardParam
    {
        public int GetCalibrationSolidTime(ReceiverCard card)
        {
            return card.CalibrationSolidTime;
        }
    }

    public class ScanBoardDataAccessor
    {
        public PackageResult SendData(PackageRequestV3 package, bool isBroadcast, List<AbstractEquipment> equipments, bool isVerify, int timeout, bool singleCardBroadcast)
        {
            PackageResult result = PackageResult.Success;
            foreach (SimulatedEquipment equipment in equipments)
            {
                ReceivedWrite write = new ReceivedWrite(package.ScanboardAddr, (byte[])package.DataThree.Clone(), package.Timeout);
                if (!equipment.IsConnected || equipment.Refuses(write))
                {
                    result = PackageResult.Failed;
                    continue;
                }
                for (int i = 0; i < package.DataThree.Length; i++)
                {
                    equipment.Memory[package.ScanboardAddr + i] = package.DataThree[i];
                }
                equipment.Writes.Add(write);
            }
            return result;
        }

        public PackageResponseV3 ReadData(PackageRequestV3 package, bool isBroadcast, AbstractEquipment equipment, int timeout)
        {
            SimulatedEquipment device = (SimulatedEquipment)equipment;
            if (!device.IsConnected)
            {
                return new PackageResponseV3() { State = PackageResult.Failed };
            }
            byte[] data = new byte[package.Length];
            for (int i = 0; i < data.Length; i++)
            {
                device.Memory.TryGetValue(package.ScanboardAddr + i, out data[i]);
            }
            return new PackageResponseV3() { State = PackageResult.Success, Data = data };
        }
    }
}
