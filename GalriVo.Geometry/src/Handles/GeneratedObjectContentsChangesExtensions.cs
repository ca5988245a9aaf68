/*
 * Flag test that is true only when every bit of the checked value is set. For example, 5 contains
 * 4 (5 & 4 = 4) but not 6 (5 & 6 = 4).
 */
using System.Runtime.CompilerServices;

namespace GalriVo.Geometry.Handles
{
    public static class GeneratedObjectContentsChangesExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Contains(this GeneratedObjectContentsChanges inGeneratedObjectContentsChanges, GeneratedObjectContentsChanges inToCheck)
        {
            return (inGeneratedObjectContentsChanges & inToCheck) == inToCheck;
        }
    }
}
