using System;
using System.Runtime.InteropServices;
using GalriVo.RW.CoreTech.Wrapper.Enums;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// Parameters common to every curve: sense, closure, periodicity and parameter range.
	/// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct CT_CURVE
	{
		public CT_ORIENTATION sense;
		[MarshalAs(UnmanagedType.U1)]
		public bool is_close;
		[MarshalAs(UnmanagedType.U1)]
		public bool is_periodic;
		public double start_t;
		public double end_t;
	}
}
