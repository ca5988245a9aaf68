using System;
using System.Runtime.InteropServices;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// PMI (annotation) options of kio_convert.
	/// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct CT_CONVERT_PMI
	{
		[MarshalAs(UnmanagedType.U1)]
		public bool keep;

        /// <summary>
        /// Resets the PMI options to 0, its default.
        /// </summary>
        public void Init()
        {
            this = default;
        }
	}
}
