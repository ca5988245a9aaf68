using System;
using System.Runtime.InteropServices;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// The properties of the current attribute.
	/// Only named in declarations: no field is read.
	/// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct CT_ATTRIBUTE_PROPERTIES
	{
	}
}
