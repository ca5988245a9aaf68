using System;
using System.Runtime.InteropServices;
using GalriVo.RW.CoreTech.Wrapper.Enums;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// Parameters common to every surface: sense and periodicity in u and v.
	/// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct CT_SURFACE
	{
		public CT_ORIENTATION sense;
		[MarshalAs(UnmanagedType.U1)]
		public bool is_periodic_in_u;
		[MarshalAs(UnmanagedType.U1)]
		public bool is_periodic_in_v;
	}
}
