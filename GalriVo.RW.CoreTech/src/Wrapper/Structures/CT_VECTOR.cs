using System;
using System.Runtime.InteropServices;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// A vector of the kernel.
	/// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct CT_VECTOR
	{
		public double x;
		public double y;
		public double z;
	}
}
