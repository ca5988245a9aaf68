/*
 * The same all-bits test for transform changes. A zero mask always passes, and 3 contains 1 and 2
 * but not 4.
 */
using System.Runtime.CompilerServices;

namespace GalriVo.Geometry.Handles
{
    public static class GeneratedObjectTransformChangesExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Contains(this GeneratedObjectTransformChanges inGeneratedObjectTransformChanges, GeneratedObjectTransformChanges inToCheck)
        {
            return (inGeneratedObjectTransformChanges & inToCheck) == inToCheck;
        }
    }
}
