/*
 * Holds the one IBackupRestore implementation that callers use, chosen from the selected
 * connection mode. Instance creates the object lazily with double-checked locking on syncRoot, so
 * concurrent first calls still build only one BackupCommon. The constructor runs SetCommand once,
 * which means the choice reflects the mode at creation until SetCommand is called again or
 * BackupRestore is assigned directly.
 */
using ProtocalLibComomon;
using SI.ControllerMode.Equipment;

namespace BackUpRestoreAccessor
{
    public class BackupCommon
    {
        private static readonly object syncRoot = new object();
        private static BackupCommon instance = null;

        public static BackupCommon Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            instance = new BackupCommon();
                        }
                    }
                }
                return BackupCommon.instance;
            }
        }

        public IBackupRestore BackupRestore { get; set; }

        private BackupCommon()
        {
            if (BackupRestore == null)
                SetCommand();

        }

        public void SetCommand()
        {
            // The mode is read when this runs: Net and Qinet select BackupRestoreV4, while COM and
            // USB select BackupRestoreV3. Any other mode leaves BackupRestore as it was, which is
            // null on first construction.
            switch (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case ControllerMode.EquipmentConnectionMode.Net:
                case ControllerMode.EquipmentConnectionMode.Qinet:
                    BackupRestore = new BackupRestoreV4();
                    break;
                case ControllerMode.EquipmentConnectionMode.COM:
                case ControllerMode.EquipmentConnectionMode.USB:
                    BackupRestore = new BackupRestoreV3();
                    break;
            }
        }

    }
}
