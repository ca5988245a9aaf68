/*
 * Flag test that returns true when every bit set in inToCheck is also set in inOptionModification,
 * so a combined value contains each of its parts.
 */
using System.Runtime.CompilerServices;

namespace GalriVo.Base.Options
{
    public static class OptionModificationExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Contains(this OptionModifications inOptionModification, OptionModifications inToCheck)
        {
            return (inOptionModification & inToCheck) == inToCheck;
        }
    }
}
