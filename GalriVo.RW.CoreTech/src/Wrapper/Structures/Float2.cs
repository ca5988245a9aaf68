using System;
using System.Runtime.InteropServices;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// A texture coordinate as the kernel's tessellation gives it (CT_TESS_FLOAT).
	/// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct Float2
	{
		public float u;
		public float v;
	}
}
