using System;
using System.Runtime.InteropServices;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// The options of kio_convert: topology, tessellation and PMI.
	/// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct CT_CONVERT_OPTIONS
	{
		public CT_CONVERT_TOPOLOGY topology;
		public CT_CONVERT_TESSELLATION tessellation;
		public CT_CONVERT_PMI pmi;

        /// <summary>
        /// Resets every option to 0, its default.
        /// </summary>
        public void Init()
        {
            this = default;
        }
	}
}
