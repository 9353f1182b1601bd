/*
 * Runs every backup and restore job once against two simulated equipments and prints the results.
 * The connection mode comes from the first argument, read case-insensitively, and is COM when no
 * argument is given. The receiver card's calibration time is set before any job runs. The protocol
 * object from BackupCommon is asked whether each equipment supports backup, then runs the four
 * jobs in turn. Last, each equipment's received writes are listed in order.
 */
using System;
using System.Collections.Generic;
using ControllerMode;
using Nova.DMLayer.Object;
using ProtocalLibComomon;
using Singleton;
using SI.ControllerMode.Equipment;

namespace BackUpRestoreAccessor.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode =
                args.Length > 0 ? Enum.Parse<EquipmentConnectionMode>(args[0], true) : EquipmentConnectionMode.COM;
            CommonConstValue.Instance.ReceiverCardInstance = new ReceiverCard() { CalibrationSolidTime = 15000 };

            SimulatedEquipment first = new SimulatedEquipment();
            SimulatedEquipment second = new SimulatedEquipment();
            // 0x08 sets bit three at this address, the bit the tests treat as support for backup,
            // so the two equipments differ in that answer.
            second.Memory[0x200022e] = 0x08;
            List<AbstractEquipment> equipments = new List<AbstractEquipment>() { first, second };

            IBackupRestore backupRestore = BackupCommon.Instance.BackupRestore;
            Console.WriteLine("Protocol: {0}", backupRestore.GetType().Name);
            Console.WriteLine("IsSupportBackup(first): {0}", backupRestore.IsSupportBackup(first));
            Console.WriteLine("IsSupportBackup(second): {0}", backupRestore.IsSupportBackup(second));
            Console.WriteLine("BackupToUser: {0}", backupRestore.BackupToUser(equipments));
            Console.WriteLine("BackupToFactory: {0}", backupRestore.BackupToFactory(equipments));
            Console.WriteLine("RestoreFromUser: {0}", backupRestore.RestoreFromUser(equipments));
            Console.WriteLine("RestoreFromFactory: {0}", backupRestore.RestoreFromFactory(equipments));

            foreach (SimulatedEquipment equipment in equipments)
            {
                Console.WriteLine("Writes to the {0} equipment:", equipment == first ? "first" : "second");
                foreach (ReceivedWrite write in equipment.Writes)
                {
                    Console.WriteLine("  {0}", write);
                }
            }
        }
    }
}
