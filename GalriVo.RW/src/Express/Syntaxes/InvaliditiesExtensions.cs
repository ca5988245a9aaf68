/*
 * Reports whether every bit set in inToCheck is also set in inInvalidities, using a
 * mask-and-compare test.
 */
using System.Runtime.CompilerServices;

namespace GalriVo.RW.Express.Syntaxes;

public static class InvaliditiesExtensions
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool Contains(this Invalidities inInvalidities, Invalidities inToCheck)
    {
        return (inInvalidities & inToCheck) == inToCheck;
    }
}
