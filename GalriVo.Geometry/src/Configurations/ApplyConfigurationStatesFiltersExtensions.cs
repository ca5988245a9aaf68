/*
 * Adds a flag test for ApplyConfigurationStatesFilters, used by the configuration view model and
 * the state lists.
 */
using System.Runtime.CompilerServices;

namespace GalriVo.Geometry.Configurations
{
    public static class ApplyConfigurationStatesFiltersExtensions
    {
        #region Methods

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Contains(this ApplyConfigurationStatesFilters inApplyConfigurationStatesFilters,
                                    ApplyConfigurationStatesFilters inToCheck)
        {
            // True only when every bit of inToCheck is set. Example: with Visibility|Material,
            // checking Material gives true, while checking Material|Kinematic gives false.
            return (inApplyConfigurationStatesFilters & inToCheck) == inToCheck;
        }

        #endregion
    }
}
