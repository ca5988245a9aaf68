/*
 * Small tests on the flag bits of a Surface.Periodicities value, used for example by ToUVSpace to
 * decide whether U or V parameters wrap.
 */
using System.Runtime.CompilerServices;

namespace GalriVo.Geometry.Surfaces
{
    public static class SurfacePeriodicitiesExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsUPeriodic(this Surface.Periodicities inPeriodicities)
        {
            // Masking ignores the V bit, so both UPeriodic (1) and UPeriodic|VPeriodic (3) give
            // true.
            return (inPeriodicities & Surface.Periodicities.UPeriodic) == Surface.Periodicities.UPeriodic;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsVPeriodic(this Surface.Periodicities inPeriodicities)
        {
            return (inPeriodicities & Surface.Periodicities.VPeriodic) == Surface.Periodicities.VPeriodic;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsNotPeriodic(this Surface.Periodicities inPeriodicities)
        {
            // True only when no flag bit is set, that is the value 0.
            return inPeriodicities == Surface.Periodicities.None;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsOncePeriodic(this Surface.Periodicities inPeriodicities)
        {
            // Exact comparison, so a value with both flags (3) gives false here and is covered by
            // IsTwicePeriodic instead.
            return inPeriodicities == Surface.Periodicities.UPeriodic || inPeriodicities == Surface.Periodicities.VPeriodic;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsTwicePeriodic(this Surface.Periodicities inPeriodicities)
        {
            return IsUPeriodic(inPeriodicities) && IsVPeriodic(inPeriodicities);
        }
    }
}
