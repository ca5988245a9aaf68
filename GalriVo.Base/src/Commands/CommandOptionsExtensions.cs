/*
 * Tests whether every flag in inToCheck is set, so an empty inToCheck always matches.
 */
using System.Runtime.CompilerServices;

namespace GalriVo.Base.Commands
{
    public static class CommandOptionsExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Contains(this CommandOptions inCommandOptions, CommandOptions inToCheck)
        {
            return (inCommandOptions & inToCheck)== inToCheck;
        }
    }
}
