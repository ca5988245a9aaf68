using System;

namespace GalriVo.RW.CoreTech.Wrapper.Enums
{
    /// <summary>
    /// Specifies the type of accuracy required and the continuity.
    /// 
    /// Flags can be combined using the | (bitwise OR) operator in the enum CT_CONVERT_NURBS_FLAGS.
    /// </summary>
    [Flags]
    internal enum CT_CONVERT_NURBS_FLAGS
    {
        /// <summary>
        /// default value: C0, increase the number of patches with conservation of the accuracy,keep all the rationals.
        /// </summary>
        CT_CONVERT_NURBS_DEFAULT = 2587,
        /// <summary>
        /// The low nibble holds a degree number from 2 to 15, not separate bits. MAXDEGREE3 (0x3)
        /// contains the bits of 0x1 and 0x2, so HasFlag gives misleading answers here. Read the
        /// degree with a 0x0F mask instead.
        /// </summary>
        CT_CONVERT_NURBS_MAXDEGREE2 = 0x00000002,
        CT_CONVERT_NURBS_MAXDEGREE3 = 0x00000003,
        CT_CONVERT_NURBS_MAXDEGREE4 = 0x00000004,
        CT_CONVERT_NURBS_MAXDEGREE5 = 0x00000005,
        CT_CONVERT_NURBS_MAXDEGREE6 = 0x00000006,
        CT_CONVERT_NURBS_MAXDEGREE7 = 0x00000007,
        CT_CONVERT_NURBS_MAXDEGREE8 = 0x00000008,
        CT_CONVERT_NURBS_MAXDEGREE9 = 0x00000009,
        CT_CONVERT_NURBS_MAXDEGREE10 = 0x0000000A,
        CT_CONVERT_NURBS_MAXDEGREE11 = 0x0000000B,
        CT_CONVERT_NURBS_MAXDEGREE12 = 0x0000000C,
        CT_CONVERT_NURBS_MAXDEGREE13 = 0x0000000D,
        CT_CONVERT_NURBS_MAXDEGREE14 = 0x0000000E,
        CT_CONVERT_NURBS_MAXDEGREE15 = 0x0000000F,

        /// <summary>
        /// These four are single bits above the degree nibble, so they combine freely with a degree
        /// and an angle.
        /// </summary>
        CT_CONVERT_NURBS_JOINING_C1 = 0x00000010,
        CT_CONVERT_NURBS_JOINING_C2 = 0x00000020,
        CT_CONVERT_NURBS_NO_RATIONAL = 0x00000040,
        CT_CONVERT_NURBS_REDUCE_NB_PATCHES = 0x00000080,

        /// <summary>
        /// Bits 0x0F00 form a second packed field holding an angle index from 1 to 15, read with a
        /// 0x0F00 mask. As with the degree, the values overlap: MAXANGLE3 contains MAXANGLE1 and
        /// MAXANGLE2.
        /// </summary>
        CT_CONVERT_NURBS_JOINING_MAXANGLE1 = 0x00000100,
        CT_CONVERT_NURBS_JOINING_MAXANGLE2 = 0x00000200,
        CT_CONVERT_NURBS_JOINING_MAXANGLE3 = 0x00000300,
        CT_CONVERT_NURBS_JOINING_MAXANGLE4 = 0x00000400,
        CT_CONVERT_NURBS_JOINING_MAXANGLE5 = 0x00000500,
        CT_CONVERT_NURBS_JOINING_MAXANGLE6 = 0x00000600,
        CT_CONVERT_NURBS_JOINING_MAXANGLE7 = 0x00000700,
        CT_CONVERT_NURBS_JOINING_MAXANGLE8 = 0x00000800,
        CT_CONVERT_NURBS_JOINING_MAXANGLE9 = 0x00000900,
        CT_CONVERT_NURBS_JOINING_MAXANGLE10 = 0x00000A00,
        CT_CONVERT_NURBS_JOINING_MAXANGLE11 = 0x00000B00,
        CT_CONVERT_NURBS_JOINING_MAXANGLE12 = 0x00000C00,
        CT_CONVERT_NURBS_JOINING_MAXANGLE13 = 0x00000D00,
        CT_CONVERT_NURBS_JOINING_MAXANGLE14 = 0x00000E00,
        CT_CONVERT_NURBS_JOINING_MAXANGLE15 = 0x00000F00
    }
}
