// Stand-in for Triangle.NET's LogItem (third-party, not served by NuGet): the entry type the present
// Log.cs (src/Algos/TriangleNet/Log.cs) keeps.
using System;
using GalriVo.Geometry.Algos.TriangleNet.Logging;

namespace GalriVo.Geometry.Algos.TriangleNet
{
    /// <summary>
    /// One log entry, stamped when created.
    /// </summary>
    internal class LogItem : ILogItem
    {
        public LogItem(LogLevel inLevel, string inMessage)
            : this(inLevel, inMessage, string.Empty)
        {
        }

        public LogItem(LogLevel inLevel, string inMessage, string inInfo)
        {
            Time = DateTime.Now;
            Level = inLevel;
            Message = inMessage;
            Info = inInfo;
        }

        public DateTime Time { get; }

        public LogLevel Level { get; }

        public string Message { get; }

        public string Info { get; }
    }
}
