using System;
using System.Runtime.InteropServices;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// A NURBS curve: order (degree + 1), knot values with their multiplicities, poles and weights (empty when
	/// the curve is not rational).
	/// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct CT_NURBS
	{
		public int order;
		public CT_ARRAY_DOUBLE knot_val;
		public CT_ARRAY_INT knot_mul;
		public CT_ARRAY_CT_COORDINATE ctrl_hull;
		public CT_ARRAY_DOUBLE weights;
	}
}
