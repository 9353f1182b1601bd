// Stand-in for the maker's SI.ControllerMode.Equipment assembly, which is not here:
// the equipment base class, the selected connection and its modes.
namespace SI.ControllerMode.Equipment
{
    public abstract class AbstractEquipment
    {
    }

    public class SelectedEquipmentManager
    {
        public global::ControllerMode.EquipmentConnectionMode SelectedEquipmentConnectionMode { get; set; }

        public bool IsSingleCardBoardCast { get; set; }
    }
}

namespace ControllerMode
{
    public enum EquipmentConnectionMode
    {
        Net,
        Qinet,
        COM,
        USB
    }
}
