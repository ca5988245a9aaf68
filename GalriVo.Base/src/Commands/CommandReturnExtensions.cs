/*
 * Flag helpers for CommandReturns: Contains requires every checked bit, IsOk rejects any failure
 * flag, and HasNavigation detects any of the three navigation flags.
 */
using System.Runtime.CompilerServices;

namespace GalriVo.Base.Commands
{
    public static class CommandReturnExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Contains(this CommandReturns inCommandReturn, CommandReturns inToCheck)
        {
            return (inCommandReturn & inToCheck) == inToCheck;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsOk(this CommandReturns inCommandReturn)
        {
            // Failure wins over success: Ok|Cancel still counts as not ok, which
            // AcceptCurrentCommand relies on when merging ViewUnloading results.
            if (inCommandReturn.Contains(CommandReturns.Cancel))
            {
                return false;
            }
            if (inCommandReturn.Contains(CommandReturns.Error))
            {
                return false;
            }
            if (inCommandReturn.Contains(CommandReturns.Exception))
            {
                return false;
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasNavigation(this CommandReturns inCommandReturn)
        {
            // True as soon as any one of NavigateHome, NavigateBackward or NavigateForward is
            // fully present.
            if (inCommandReturn.Contains(CommandReturns.NavigateHome))
            {
                return true;
            }
            if (inCommandReturn.Contains(CommandReturns.NavigateBackward))
            {
                return true;
            }
            if (inCommandReturn.Contains(CommandReturns.NavigateForward))
            {
                return true;
            }
            return false;
        }
    }
}
