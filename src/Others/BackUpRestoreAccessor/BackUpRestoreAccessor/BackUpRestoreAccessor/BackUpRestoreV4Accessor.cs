/*
 * Implements IBackupRestore with every operation returning false and no device access. Backups,
 * restores, support checks and backup-data checks all report failure or absence. BackupCommon
 * selects this class for the Net and Qinet connection modes.
 */
using ProtocalLibComomon;
using SI.ControllerMode.Equipment;
using System.Collections.Generic;

namespace BackUpRestoreAccessor
{
    public class BackupRestoreV4 : IBackupRestore
    {
        #region IBackupRestore 成员

        public bool BackupToFactory(List<AbstractEquipment> equipments)
        {
            return false;
        }

        public bool BackupToUser(List<AbstractEquipment> equipments)
        {
            return false;
        }

        public bool IsHasBackupData(AbstractEquipment equipment)
        {
            return false;
        }

        public bool IsSupportBackup(AbstractEquipment equipment)
        {
            return false;
        }

        public bool RestoreFromFactory(List<AbstractEquipment> equipments)
        {
            return false;
        }

        public bool RestoreFromUser(List<AbstractEquipment> equipments)
        {
            return false;
        }

        #endregion
    }
}
