// Stand-in for the maker's Nova.DMLayer.Object assembly, which is not here: the receiver card in use.
namespace Nova.DMLayer.Object
{
    public class ReceiverCard
    {
        public int CalibrationSolidTime { get; set; }
    }

    public class CommonConstValue
    {
        public static CommonConstValue Instance { get; } = new CommonConstValue();

        public ReceiverCard ReceiverCardInstance { get; set; }
    }
}
