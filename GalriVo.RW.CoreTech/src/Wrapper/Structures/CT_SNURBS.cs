using System;
using System.Runtime.InteropServices;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// A NURBS surface: orders, knot values and multiplicities in u and v, the grid of poles and of weights
	/// (empty when the surface is not rational).
	/// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct CT_SNURBS
	{
		public int u_order;
		public int v_order;
		public CT_ARRAY_DOUBLE uknot_val;
		public CT_ARRAY_INT uknot_mul;
		public CT_ARRAY_DOUBLE vknot_val;
		public CT_ARRAY_INT vknot_mul;
		public CT_ARRAY_ARRAY_CT_COORDINATE ctrl_hull;
		public CT_ARRAY_ARRAY_DOUBLE weights;
	}
}
