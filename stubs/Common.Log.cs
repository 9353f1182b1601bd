// Stand-in for the maker's Common.Log assembly, which is not here: each message is one line on standard output.
using System;

namespace Common.Log
{
    public enum ErrLevel
    {
        Debug
    }

    public class MsgInfo
    {
        public string Caption { get; set; }

        public string Content { get; set; }

        public ErrLevel ErrLevel { get; set; }
    }

    public static class LogHelper
    {
        public static void WriteLog(MsgInfo msg)
        {
            Console.WriteLine("[{0}] {1}: {2}", msg.ErrLevel, msg.Caption, msg.Content);
        }
    }
}
