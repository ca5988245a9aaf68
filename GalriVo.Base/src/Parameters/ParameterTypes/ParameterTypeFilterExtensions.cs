/*
 * Flag test for ParameterTypeFilters: it is true when every bit of the checked value is set, so
 * checking an empty flag set is always true.
 */
using System.Runtime.CompilerServices;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    public static class ParameterTypeFilterExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Contains(this ParameterTypeFilters inParameterTypeFilters, ParameterTypeFilters inToCheck)
        {
            return (inParameterTypeFilters & inToCheck) == inToCheck;
        }
    }
}
