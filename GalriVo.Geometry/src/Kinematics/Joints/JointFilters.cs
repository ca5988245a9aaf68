/*
 * Bit flags for joint kinds; values combine, e.g. Revolute | Prismatic = 3.
 */
using System;

namespace GalriVo.Geometry.Kinematics.Joints
{
    [Flags]
    public enum JointFilters
    {
        None = 0,
        Revolute = 1,
        Prismatic = 2,
        Planar = 4,
    }
}
