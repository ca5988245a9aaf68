using System;
using System.Runtime.InteropServices;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// A physical property of a component.
	/// Only named in declarations: no field is read.
	/// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct PHYSICAL_PROPERTY
	{
	}
}
