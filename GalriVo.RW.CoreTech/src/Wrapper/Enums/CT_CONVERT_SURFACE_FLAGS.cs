using System;

namespace GalriVo.RW.CoreTech.Wrapper.Enums
{
    /// <summary>
    /// Flags for surface conversion fan indicating various properties for each analytic types into nurbs surf. Default and high priority enums are availables for the various analytics types.Convert analytic surfaces into nurb surfaces where priority can be provided.
    /// </summary>
    [Flags]
    internal enum CT_CONVERT_SURFACE_FLAGS
    {
        // FLAGS for the analytic convertion
        CT_CONVERT_DEFAULT_SURFACE_PRIORITY = 0,                        // No priority for surfaces ordering
        /// <summary>
        /// The null-priority bits run from 0x001 (plane) to 0x100 (surface offset), one bit for
        /// each of nine analytic types.
        /// </summary>
        CT_CONVERT_PLANE_NULL_PRIORITY = 0x00000001,
        CT_CONVERT_CYLINDER_NULL_PRIORITY = 0x00000002,
        CT_CONVERT_CONE_NULL_PRIORITY = 0x00000004,
        CT_CONVERT_SPHERE_NULL_PRIORITY = 0x00000008,
        CT_CONVERT_TORUS_NULL_PRIORITY = 0x00000010,
        CT_CONVERT_REVOL_NULL_PRIORITY = 0x00000020,
        CT_CONVERT_RULED_NULL_PRIORITY = 0x00000040,
        CT_CONVERT_TABULATED_CYL_NULL_PRIORITY = 0x00000080,
        CT_CONVERT_SOFFSET_NULL_PRIORITY = 0x00000100,
        /// <summary>
        /// High priority starts at 0x200, directly above the null bits. There is no surface-offset
        /// member in this group.
        /// </summary>
        CT_CONVERT_PLANE_HIGH_PRIORITY = 0x00000200,
        CT_CONVERT_CYLINDER_HIGH_PRIORITY = 0x00000400,
        CT_CONVERT_CONE_HIGH_PRIORITY = 0x00000800,
        CT_CONVERT_SPHERE_HIGH_PRIORITY = 0x00001000,
        CT_CONVERT_TORUS_HIGH_PRIORITY = 0x00002000,
        CT_CONVERT_REVOL_HIGH_PRIORITY = 0x00004000,
        CT_CONVERT_RULED_HIGH_PRIORITY = 0x00008000,
        CT_CONVERT_TABULATED_CYL_HIGH_PRIORITY = 0x00010000,
        /// <summary>
        /// 0x01FF is the nine null-priority bits ORed together, from plane through surface offset.
        /// </summary>
        CT_CONVERT_NURBS_SURFACE_ONLY = 0x01FF
    }
}
