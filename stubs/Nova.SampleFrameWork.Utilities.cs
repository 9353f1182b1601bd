// Stand-in for the maker's Nova.SampleFrameWork.Utilities assembly, which is not here: bit operations on a byte.
namespace Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation
{
    public static class ByteOperation
    {
        public static byte GetBitsValue(byte value, byte startBit, byte endBit)
        {
            return (byte)((value >> startBit) & ((1 << (endBit - startBit + 1)) - 1));
        }
    }
}
