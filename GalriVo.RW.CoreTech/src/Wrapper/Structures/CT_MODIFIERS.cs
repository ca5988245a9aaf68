using System;
using System.Runtime.InteropServices;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// The modification flags of an occurrence; the reader passes them on without reading a field.
	/// Only named in declarations: no field is read.
	/// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct CT_MODIFIERS
	{
	}
}
