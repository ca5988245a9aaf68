using System;
using System.Runtime.InteropServices;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// The conversion configuration.
	/// Only named in declarations: no field is read.
	/// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct CT_CONVERT_CONFIGURATION
	{
	}
}
