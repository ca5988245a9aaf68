using System;
using System.Runtime.InteropServices;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// An RGB colour of the kernel, one byte per channel.
	/// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct CT_COLOR_STRUCT
	{
		public byte R;
		public byte G;
		public byte B;
	}
}
