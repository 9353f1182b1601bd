// Stand-in for the maker's ProtocalLibComomon assembly, which is not here:
// the backup/restore contract and the result of a package sent to the cards.
using System.Collections.Generic;
using SI.ControllerMode.Equipment;

namespace ProtocalLibComomon
{
    public interface IBackupRestore
    {
        bool BackupToFactory(List<AbstractEquipment> equipments);

        bool BackupToUser(List<AbstractEquipment> equipments);

        bool IsHasBackupData(AbstractEquipment equipment);

        bool IsSupportBackup(AbstractEquipment equipment);

        bool RestoreFromFactory(List<AbstractEquipment> equipments);

        bool RestoreFromUser(List<AbstractEquipment> equipments);
    }

    public enum PackageResult
    {
        Success,
        Failed
    }
}
