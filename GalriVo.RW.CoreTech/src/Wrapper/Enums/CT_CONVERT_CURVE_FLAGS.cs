using System;

namespace GalriVo.RW.CoreTech.Wrapper.Enums
{
    /// <summary>
    /// Flags for curve conversion fan indicating various properties for each type of curve. Default and high priority enums are available for the various curve types.
    /// </summary>
    [Flags]
    internal enum CT_CONVERT_CURVE_FLAGS
    {
        /// <summary>
        /// Zero sets no bits, so combining it with other flags has no effect.
        /// </summary>
        CT_CONVERT_DEFAULT_CURVE_PRIORITY = 0,
        /// <summary>
        /// The null-priority flags sit in the low 16 bits, one bit per curve type, from 0x01 to
        /// 0x40.
        /// </summary>
        CT_CONVERT_LINE_NULL_PRIORITY = 0x01,
        CT_CONVERT_CIRCLE_NULL_PRIORITY = 0x02,
        CT_CONVERT_ELLIPSE_NULL_PRIORITY = 0x04,
        CT_CONVERT_HYPERBOLA_NULL_PRIORITY = 0x08,
        CT_CONVERT_PARABOLA_NULL_PRIORITY = 0x10,
        CT_CONVERT_COMPO_CURVE_NULL_PRIORITY = 0x20,
        CT_CONVERT_POLYLINE_NULL_PRIORITY = 0x40,
        /// <summary>
        /// Each high-priority flag is its null-priority bit shifted left by 16. For example, line
        /// goes from 0x01 to 0x00010000.
        /// </summary>
        CT_CONVERT_LINE_HIGH_PRIORITY = 0x00010000,
        CT_CONVERT_CIRCLE_HIGH_PRIORITY = 0x00020000,
        CT_CONVERT_ELLIPSE_HIGH_PRIORITY = 0x00040000,
        CT_CONVERT_HYPERBOLA_HIGH_PRIORITY = 0x00080000,
        CT_CONVERT_PARABOLA_HIGH_PRIORITY = 0x00100000,
        CT_CONVERT_COMPO_CURVE_HIGH_PRIORITY = 0x00200000,
        CT_CONVERT_POLYLINE_HIGH_PRIORITY = 0x00400000,
        /// <summary>
        /// 0x7F is the seven null-priority bits ORed together, from line (0x01) through polyline
        /// (0x40).
        /// </summary>
        CT_CONVERT_NURBS_CURVE_ONLY = 0x7F
    }
}
