// Stand-in for the maker's ThirdGenProtocolLib assembly, which is not here: a request to the scan boards and the reply to a read.
using ProtocalLibComomon;

namespace ThirdGenProtocolLib
{
    public class PackageRequestV3
    {
        public int ScanboardAddr { get; set; }

        public byte[] DataThree { get; set; }

        public int Length { get; set; }

        public int Timeout { get; set; }

        public int AfterTimeout { get; set; }
    }

    public class PackageResponseV3
    {
        public PackageResult State { get; set; }

        public byte[] Data { get; set; }
    }
}
