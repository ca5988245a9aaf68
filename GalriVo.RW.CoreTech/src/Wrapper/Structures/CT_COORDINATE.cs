using System;
using System.Runtime.InteropServices;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// A point of the kernel, in its model unit.
	/// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct CT_COORDINATE
	{
		public double x;
		public double y;
		public double z;
	}
}
