/*
 * Runs receiver-card backup and restore by writing one-byte commands to fixed scan-board addresses
 * through the shared SendScanBoardParameters accessor, and checks for backup support by reading a
 * feature register. Each backup or restore method builds a single PackageRequestV3 and reuses it
 * for a fixed sequence of writes, changing the data, address and timeouts between steps. A step
 * that fails ends the sequence with false, so later steps run only after the earlier ones succeed.
 * Writes go to the whole equipment list, while reads target one equipment. Most steps log their
 * address, data byte and success flag at debug level.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Common.Log;
using LangStrResource;
using Nova.DMLayer.Object;
using Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation;
using ProtocalLibComomon;
using ScanBoardAccessor;
using Singleton;
using SI.ControllerMode.Equipment;
using ThirdGenProtocolLib;
using Controls.MessageBox;

namespace BackUpRestoreAccessor
{
    public class BackupRestoreV3 : IBackupRestore
    {
        /// <summary>
        /// Sends three writes in order: a zero byte to 0x1000095 with a 12000 timeout, then 0xaa
        /// and then 0x04 to 0x10000a8, each with the calibration solid time as its timeout. A null
        /// or empty list returns false without sending anything.
        /// </summary>
        public bool BackupToFactory(List<AbstractEquipment> equipments)
        {
            bool ret = false;
            if (equipments == null || equipments.Count == 0)
            {
                return ret;
            }

            // The same package object carries every step, so each step must set all the fields it
            // depends on; new byte[1] holds a single zero byte.
            PackageRequestV3 package = new PackageRequestV3();
            package.DataThree = new byte[1];
            package.ScanboardAddr = 0x1000095;
            package.Timeout = 12000;
            package.AfterTimeout = 1000;
            // The broadcast flag is read from SelectedEquipmentManager on every call, so each step
            // uses whatever value it holds at that moment.
            var requestRet = SendScanBoardParameters.Instance.Accessor.SendData(package, false, equipments, false, 30000, NormalSingleton<SelectedEquipmentManager>.Instance.IsSingleCardBoardCast);
            // string.Format prints the address in decimal, so 0x1000095 is logged as 16777365
            // (16777216 + 149).
            LogHelper.WriteLog(new MsgInfo() { Caption = "备份数据到工厂区", Content = string.Format("addr={0}|data={1}|{2}", package.ScanboardAddr, package.DataThree[0], requestRet == PackageResult.Success), ErrLevel = ErrLevel.Debug });
            if (requestRet != PackageResult.Success)
                return false;

            package.DataThree = new byte[] { 0xaa };
            package.ScanboardAddr = 0x10000a8;
            package.Timeout = SendScanBoardParameters.Instance.Param.GetCalibrationSolidTime(CommonConstValue.Instance.ReceiverCardInstance);
            package.AfterTimeout = 1000;
            requestRet = SendScanBoardParameters.Instance.Accessor.SendData(package, false, equipments, false, 30000, NormalSingleton<SelectedEquipmentManager>.Instance.IsSingleCardBoardCast);
            LogHelper.WriteLog(new MsgInfo() { Caption = "备份数据到工厂区", Content = string.Format("addr={0}|data={1}|{2}", package.ScanboardAddr, package.DataThree[0], requestRet == PackageResult.Success), ErrLevel = ErrLevel.Debug });
            if (requestRet != PackageResult.Success)
                return false;

            package.DataThree = new byte[] { 0x04 };
            package.ScanboardAddr = 0x10000a8;
            package.Timeout = SendScanBoardParameters.Instance.Param.GetCalibrationSolidTime(CommonConstValue.Instance.ReceiverCardInstance);
            package.AfterTimeout = 1000;
            requestRet = SendScanBoardParameters.Instance.Accessor.SendData(package, false, equipments, false, 30000, NormalSingleton<SelectedEquipmentManager>.Instance.IsSingleCardBoardCast);
            LogHelper.WriteLog(new MsgInfo() { Caption = "备份数据到工厂区", Content = string.Format("addr={0}|data={1}|{2}", package.ScanboardAddr, package.DataThree[0], requestRet == PackageResult.Success), ErrLevel = ErrLevel.Debug });

            // The third write has no early exit, so its result is the method's result.
            return requestRet == PackageResult.Success;
        }

        /// <summary>
        /// Writes 0x0d and then 0x00 to 0x1000011, each with a 21000 timeout, then writes 0x00 to
        /// 0x10000a8 with the calibration solid time. Returns true only if all three writes
        /// succeed, and an empty or null list returns false.
        /// </summary>
        public bool BackupToUser(List<AbstractEquipment> equipments)
        {
            bool ret = false;
            if (equipments == null || equipments.Count == 0)
            {
                return ret;
            }

            PackageRequestV3 package = new PackageRequestV3();
            package.DataThree = new byte[] { 0x0d };
            package.ScanboardAddr = 0x1000011;
            package.Timeout = 21000;
            package.AfterTimeout = 1000;
            var requestRet = SendScanBoardParameters.Instance.Accessor.SendData(package, false, equipments, false, 30000, NormalSingleton<SelectedEquipmentManager>.Instance.IsSingleCardBoardCast);
            LogHelper.WriteLog(new MsgInfo() { Caption = "备份数据到应用区", Content = string.Format("addr={0}|data={1}|{2}", package.ScanboardAddr, package.DataThree[0], requestRet == PackageResult.Success), ErrLevel = ErrLevel.Debug });
            if (requestRet != PackageResult.Success)
                return false;

            package.DataThree = new byte[] { 0x00 };
            package.ScanboardAddr = 0x1000011;
            package.Timeout = 21000;
            package.AfterTimeout = 1000;
            requestRet = SendScanBoardParameters.Instance.Accessor.SendData(package, false, equipments, false, 30000, NormalSingleton<SelectedEquipmentManager>.Instance.IsSingleCardBoardCast);
            LogHelper.WriteLog(new MsgInfo() { Caption = "备份数据到应用区", Content = string.Format("addr={0}|data={1}|{2}", package.ScanboardAddr, package.DataThree[0], requestRet == PackageResult.Success), ErrLevel = ErrLevel.Debug });
            if (requestRet != PackageResult.Success)
                return false;

            package.DataThree = new byte[] { 0x00 };
            package.ScanboardAddr = 0x10000a8;
            package.AfterTimeout = 1000;
            package.Timeout = SendScanBoardParameters.Instance.Param.GetCalibrationSolidTime(CommonConstValue.Instance.ReceiverCardInstance);
            // All timeout fields are assigned before this send, so the different assignment order
            // in this block does not change the request.
            requestRet = SendScanBoardParameters.Instance.Accessor.SendData(package, false, equipments, false, 30000, NormalSingleton<SelectedEquipmentManager>.Instance.IsSingleCardBoardCast);
            LogHelper.WriteLog(new MsgInfo() { Caption = "备份数据到应用区", Content = string.Format("addr={0}|data={1}|{2}", package.ScanboardAddr, package.DataThree[0], requestRet == PackageResult.Success), ErrLevel = ErrLevel.Debug });
            if (requestRet != PackageResult.Success)
                return false;

            return true;
        }

        /// <summary>
        /// Writes a zero byte to 0x1000096 and then 0x06 to 0x1000006, with 5000 and 500 timeouts,
        /// and logs neither step. RestoreFromUser sends 0x07 to the same 0x1000006 address, so this
        /// data byte is what tells the two restores apart.
        /// </summary>
        public bool RestoreFromFactory(List<AbstractEquipment> equipments)
        {
            bool ret = false;
            if (equipments == null || equipments.Count == 0)
            {
                return ret;
            }
            // Only the first equipment is checked. Because IsHasBackupData returns true for any
            // input, execution continues past this check.
            if (!IsHasBackupData(equipments[0]))
            {
                LogHelper.WriteLog(new MsgInfo() { Caption = "从工厂区还原", Content = "无备份数据", ErrLevel = ErrLevel.Debug });
                return ret;
            }
            PackageRequestV3 package = new PackageRequestV3();
            package.DataThree = new byte[1];
            package.ScanboardAddr = 0x1000096;
            package.Timeout = 5000;
            package.AfterTimeout = 500;
            var requestRet = SendScanBoardParameters.Instance.Accessor.SendData(package, false, equipments, false, 30000, NormalSingleton<SelectedEquipmentManager>.Instance.IsSingleCardBoardCast);
            if (requestRet != PackageResult.Success)
                return false;

            package.DataThree = new byte[] { 0x06 };
            package.ScanboardAddr = 0x1000006;
            package.Timeout = 5000;
            package.AfterTimeout = 500;
            requestRet = SendScanBoardParameters.Instance.Accessor.SendData(package, false, equipments, false, 30000, NormalSingleton<SelectedEquipmentManager>.Instance.IsSingleCardBoardCast);
            if (requestRet != PackageResult.Success)
                return false;

            return true;
        }

        /// <summary>
        /// Writes a zero byte to 0x1000010 with a 12000/1000 timeout pair, then 0x07 to 0x1000006
        /// with 5000/500. The result of the second write is returned directly.
        /// </summary>
        public bool RestoreFromUser(List<AbstractEquipment> equipments)
        {
            bool ret = false;
            if (equipments == null || equipments.Count == 0)
            {
                return ret;
            }
            PackageRequestV3 package = new PackageRequestV3();
            package.DataThree = new byte[1];
            package.ScanboardAddr = 0x1000010;
            package.Timeout = 12000;
            package.AfterTimeout = 1000;
            var requestRet = SendScanBoardParameters.Instance.Accessor.SendData(package, false, equipments, false, 30000, NormalSingleton<SelectedEquipmentManager>.Instance.IsSingleCardBoardCast);
            LogHelper.WriteLog(new MsgInfo() { Caption = "从用户区还原", Content = string.Format("addr={0}|data={1}|{2}", package.ScanboardAddr, package.DataThree[0], requestRet == PackageResult.Success), ErrLevel = ErrLevel.Debug });
            if (requestRet != PackageResult.Success)
                return false;

            package.DataThree = new byte[] { 0x07 };
            package.ScanboardAddr = 0x1000006;
            package.Timeout = 5000;
            package.AfterTimeout = 500;
            requestRet = SendScanBoardParameters.Instance.Accessor.SendData(package, false, equipments, false, 30000, NormalSingleton<SelectedEquipmentManager>.Instance.IsSingleCardBoardCast);
            LogHelper.WriteLog(new MsgInfo() { Caption = "从用户区还原", Content = string.Format("addr={0}|data={1}|{2}", package.ScanboardAddr, package.DataThree[0], requestRet == PackageResult.Success), ErrLevel = ErrLevel.Debug });

            return requestRet == PackageResult.Success;
        }

        /// <summary>
        /// Returns true without contacting the device.
        /// </summary>
        public bool IsHasBackupData(AbstractEquipment equipment)
        {
            return true;
        }



        /// <summary>
        /// Reads 3 bytes at 0x200022e from one equipment. Support is reported when either the field
        /// at bit positions 3..3 of byte 0 or the field at 2..2 of byte 2 equals 1; byte 1 is not
        /// examined. A failed read returns false, which callers cannot tell apart from a device
        /// that lacks support.
        /// </summary>
        public bool IsSupportBackup(AbstractEquipment equipment)
        {
            PackageRequestV3 package = new PackageRequestV3();
            package.ScanboardAddr = 0x200022e;
            package.Length = 3;
            var ret = SendScanBoardParameters.Instance.Accessor.ReadData(package, false, equipment, 30000);
            if (ret.State != PackageResult.Success)
            {
                LogHelper.WriteLog(new MsgInfo() { Caption = "是否支持备份", Content = "读取备份功能列表失败", ErrLevel = ErrLevel.Debug });
                return false;
            }
            LogHelper.WriteLog(new MsgInfo() { Caption = "是否支持备份", Content = string.Format("addr={0}|data={1}-{2}|{3}-{4}", package.ScanboardAddr, ret.Data[0], ret.Data[2],
                        ByteOperation.GetBitsValue(ret.Data[0], 3, 3) == 1,
                        ByteOperation.GetBitsValue(ret.Data[2], 2, 2) == 1), ErrLevel = ErrLevel.Debug });
            // Byte 0 is tested first, so byte 2 only matters when byte 0's flag is not set.
            if (ByteOperation.GetBitsValue(ret.Data[0], 3, 3) == 1)
                return true;
            if (ByteOperation.GetBitsValue(ret.Data[2], 2, 2) == 1)
                return true;
            return false;
        }

        /// <summary>
        /// Reads one byte at 0x20004ce and reports success only when it equals 0x5a. Only a failed
        /// read shows the restore-failed error dialog; a read that succeeds with any other value
        /// returns false silently.
        /// </summary>
        private bool IsSuccess(AbstractEquipment equip)
        {
            PackageRequestV3 package1 = new PackageRequestV3();
            package1.ScanboardAddr = 0x20004ce;
            package1.Length = 1;
            var ret1 = SendScanBoardParameters.Instance.Accessor.ReadData(package1, false, equip, 30000);
            if (ret1.State != PackageResult.Success)
            {
                LogHelper.WriteLog(new MsgInfo() { Caption = "操作完成状态标志", Content = "读取状态失败0x020004ce", ErrLevel = ErrLevel.Debug });
                Controls.MessageBox.NovaMessageBox.ShowError(ModeBase.GetLangStrEx("接收卡还原失败", "CabinetStr_RestoreFailed"));
                return false;
            }
            LogHelper.WriteLog(new MsgInfo() { Caption = "操作完成状态标志", Content = string.Format("addr={0}|data={1}|{2}", 0x20004ce, ret1.Data[0], ret1.Data[0] == 0x5a), ErrLevel = ErrLevel.Debug });
            return ret1.Data[0] == 0x5a;
        }

        /// <summary>
        /// Reads 2 bytes at 0x3002002 and multiplies them to get a record count, then reads 16
        /// bytes per record from 0x3003400 and checks every record. For example, data {2, 3} gives
        /// 6 records, so 96 bytes are read and records start at offsets 0, 16, ..., 80. Both bytes
        /// are at most 255, so the length stays at or below 16 × 65025 = 1040400.
        /// </summary>
        private bool IsFlashSuccess(AbstractEquipment equip)
        {
            PackageRequestV3 package1 = new PackageRequestV3();
            package1.ScanboardAddr = 0x3002002;
            package1.Length = 2;
            var ret1 = SendScanBoardParameters.Instance.Accessor.ReadData(package1, false, equip, 30000);
            if (ret1.State != PackageResult.Success)
            {
                LogHelper.WriteLog(new MsgInfo() { Caption = "操作完成状态标志", Content = "读取flash状态失败", ErrLevel = ErrLevel.Debug });
                return false;
            }
            // The address is switched on the same package before the length is known; the Length
            // field is set just before the second read.
            package1.ScanboardAddr = 0x3003400;
            int length = (ret1.Data[0] * ret1.Data[1]);
            // If either byte is zero, the product is zero, and the method returns false rather
            // than reading an empty block.
            if (length == 0)
            {
                LogHelper.WriteLog(new MsgInfo() { Caption = "操作完成状态标志", Content = "读取flash长度异常", ErrLevel = ErrLevel.Debug });
                return false;
            }
            package1.Length = 16 * length;
            ret1 = SendScanBoardParameters.Instance.Accessor.ReadData(package1, false, equip, 30000);
            if (ret1.State != PackageResult.Success)
            {
                LogHelper.WriteLog(new MsgInfo() { Caption = "操作完成状态标志", Content = "读取flash校验状态失败", ErrLevel = ErrLevel.Debug });
                return false;
            }
            for (Int32 i = 0; i < length; i++)
            {
                // A record passes only if bytes 0, 1 and 2 are 0x05, byte 11 is 0x55 and byte 12
                // is 0xaa; the other bytes in the record are not checked.
                var b = ret1.Data[i * 16] == 0x05 && ret1.Data[i * 16 + 1] == 0x05 && ret1.Data[i * 16 + 2] == 0x05 && ret1.Data[i * 16 + 12] == 0xaa && ret1.Data[i * 16 + 11] == 0x55;
                if (!b)
                {
                    // The first record that does not match ends the check with false.
                    return false;
                }
            }
            return true;

        }
    }
}
