using System;
using System.Runtime.InteropServices;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// Tessellation options of kio_convert.
	/// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct CT_CONVERT_TESSELLATION
	{
		public CT_TESSELLATION_PARAMETERS parameters;

        /// <summary>
        /// Resets the tessellation options to 0, its default.
        /// </summary>
        public void Init()
        {
            this = default;
        }
	}
}
