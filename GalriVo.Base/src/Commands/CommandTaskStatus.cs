/*
 * Byte-sized stage of a command task: waiting, running or finished.
 */
using GalriVo.Core.Attributes;

namespace GalriVo.Base.Commands
{
    public enum CommandTaskStatus : byte
    {
        Waiting,
        Running,
        Finished
    }
}
