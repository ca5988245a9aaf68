using System;
using System.Runtime.InteropServices;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// Tessellation limits: chord error (sag) and edge length in millimetres, angle in degrees.
	/// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct CT_TESSELLATION_PARAMETERS
	{
		public double sag_in_mm;
		public double length_in_mm;
		public double angle_in_degree;
	}
}
