using System;
using System.Runtime.InteropServices;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// A body replacement of an occurrence.
	/// Only named in declarations: no field is read.
	/// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct CT_REPLACEMENT
	{
	}
}
