using System;
using System.Runtime.InteropServices;
using GalriVo.RW.CoreTech.Wrapper.Enums;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// A polyline: sense, parameter range and points.
	/// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct CT_POLYLINE_PARAM
	{
		public CT_ORIENTATION sense;
		public double start_t;
		public double end_t;
		public CT_ARRAY_CT_COORDINATE points;
	}
}
