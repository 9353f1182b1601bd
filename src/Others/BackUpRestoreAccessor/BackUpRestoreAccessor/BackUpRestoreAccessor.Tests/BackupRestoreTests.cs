/*
 * Checks, against simulated equipment, which protocol BackupCommon picks for a connection mode and
 * which registers each backup or restore job writes. Every test starts in COM mode with a card
 * whose calibration time is 15000. The constructor resets these because the singletons are shared
 * across tests. Jobs are called by name through reflection, so one theory covers all four, and
 * each equipment's recorded writes are compared as text.
 */
using System.Collections.Generic;
using System.Linq;
using ControllerMode;
using Nova.DMLayer.Object;
using ProtocalLibComomon;
using Singleton;
using SI.ControllerMode.Equipment;
using Xunit;

namespace BackUpRestoreAccessor.Tests
{
    // One class: the singletons are shared, so the tests run one after another.
    public class BackupRestoreTests
    {
        /// <summary>
        /// Each name must match an IBackupRestore method exactly, since Run looks it up by name; a
        /// wrong name gives a null method and the call fails.
        /// </summary>
        private static readonly string[] Jobs = { "BackupToFactory", "BackupToUser", "RestoreFromFactory", "RestoreFromUser" };

        public BackupRestoreTests()
        {
            SetMode(EquipmentConnectionMode.COM);
            CommonConstValue.Instance.ReceiverCardInstance = new ReceiverCard() { CalibrationSolidTime = 15000 };
        }

        private static void SetMode(EquipmentConnectionMode mode)
        {
            NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode = mode;
            // SetCommand comes after the mode is stored, so that BackupRestore then matches the
            // new mode, as ModePicksProtocol checks for both COM and Net.
            BackupCommon.Instance.SetCommand();
        }

        private static bool Run(string job, List<AbstractEquipment> equipments)
        {
            return (bool)typeof(IBackupRestore).GetMethod(job).Invoke(BackupCommon.Instance.BackupRestore, new object[] { equipments });
        }

        [Fact]
        public void ModePicksProtocol()
        {
            Assert.IsType<BackupRestoreV3>(BackupCommon.Instance.BackupRestore);

            // In Net mode the V4 object answers false to everything and sends nothing, even for
            // equipment whose byte zero carries the support bit.
            SetMode(EquipmentConnectionMode.Net);
            Assert.IsType<BackupRestoreV4>(BackupCommon.Instance.BackupRestore);
            SimulatedEquipment equipment = new SimulatedEquipment();
            equipment.Memory[0x200022e] = 0x08;
            Assert.False(BackupCommon.Instance.BackupRestore.IsSupportBackup(equipment));
            Assert.False(BackupCommon.Instance.BackupRestore.IsHasBackupData(equipment));
            Assert.All(Jobs, job => Assert.False(Run(job, new List<AbstractEquipment>() { equipment })));
            Assert.Empty(equipment.Writes);
        }

        /// <summary>
        /// 0x200022e, 0x200022f and 0x2000230 are bytes zero, one and two. 0x08 sets bit three of
        /// byte zero, and 0x04 sets bit two of byte two. 0xf7 and 0xfb set every bit except those
        /// two, so that row is false. A disconnected equipment is false even with both bits set,
        /// and byte one is 0xff to show it plays no part.
        /// </summary>
        [Theory]
        [InlineData(0x08, 0x00, true, true)]
        [InlineData(0x00, 0x04, true, true)]
        [InlineData(0xf7, 0xfb, true, false)]
        [InlineData(0x08, 0x04, false, false)]
        public void IsSupportBackupReadsBitThreeOfByteZeroOrBitTwoOfByteTwo(byte byte0, byte byte2, bool connected, bool expected)
        {
            SimulatedEquipment equipment = new SimulatedEquipment() { IsConnected = connected };
            equipment.Memory[0x200022e] = byte0;
            equipment.Memory[0x200022f] = 0xff;
            equipment.Memory[0x2000230] = byte2;

            Assert.Equal(expected, BackupCommon.Instance.BackupRestore.IsSupportBackup(equipment));
        }

        /// <summary>
        /// Writes are listed in order as ReceivedWrite text: the address, the data bytes in hex,
        /// then the timeout. The 15000 timeouts equal the CalibrationSolidTime the constructor
        /// gives the card.
        /// </summary>
        [Theory]
        [InlineData("BackupToFactory", "addr=0x1000095 data=00 timeout=12000", "addr=0x10000a8 data=AA timeout=15000", "addr=0x10000a8 data=04 timeout=15000")]
        [InlineData("BackupToUser", "addr=0x1000011 data=0D timeout=21000", "addr=0x1000011 data=00 timeout=21000", "addr=0x10000a8 data=00 timeout=15000")]
        [InlineData("RestoreFromFactory", "addr=0x1000096 data=00 timeout=5000", "addr=0x1000006 data=06 timeout=5000")]
        [InlineData("RestoreFromUser", "addr=0x1000010 data=00 timeout=12000", "addr=0x1000006 data=07 timeout=5000")]
        public void JobWritesItsRegistersToEveryEquipment(string job, params string[] expected)
        {
            SimulatedEquipment first = new SimulatedEquipment();
            SimulatedEquipment second = new SimulatedEquipment();

            Assert.True(Run(job, new List<AbstractEquipment>() { first, second }));
            Assert.Equal(expected, first.Writes.Select(write => write.ToString()));
            Assert.Equal(expected, second.Writes.Select(write => write.ToString()));
        }

        [Theory]
        [InlineData("BackupToFactory", "addr=0x10000a8 data=AA timeout=15000", "addr=0x1000095 data=00 timeout=12000")]
        [InlineData("RestoreFromUser", "addr=0x1000010 data=00 timeout=12000")]
        public void JobStopsAndAnswersFalseWhenAStepFails(string job, string refused, params string[] expected)
        {
            // A refused write is not recorded. For BackupToFactory only the earlier 0x1000095
            // write remains and the last 04 write never comes, while refusing RestoreFromUser's
            // first step leaves no writes at all.
            SimulatedEquipment equipment = new SimulatedEquipment() { Refuses = write => write.ToString() == refused };

            Assert.False(Run(job, new List<AbstractEquipment>() { equipment }));
            Assert.Equal(expected, equipment.Writes.Select(write => write.ToString()));
        }

        [Fact]
        public void JobsAnswerFalseForNoEquipmentOrADisconnectedOne()
        {
            SimulatedEquipment disconnected = new SimulatedEquipment() { IsConnected = false };

            Assert.All(Jobs, job => Assert.False(Run(job, new List<AbstractEquipment>())));
            // One disconnected equipment is enough to make every job answer false, and that
            // equipment receives no write.
            Assert.All(Jobs, job => Assert.False(Run(job, new List<AbstractEquipment>() { new SimulatedEquipment(), disconnected })));
            Assert.Empty(disconnected.Writes);
        }
    }
}
