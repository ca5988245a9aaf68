using System;
using System.Runtime.InteropServices;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// A vertex or a normal as the kernel's tessellation gives it (CT_TESS_FLOAT).
	/// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct Float3
	{
		public float x;
		public float y;
		public float z;
	}
}
