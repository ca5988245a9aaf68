using System;
using System.Runtime.InteropServices;
using GalriVo.RW.CoreTech.Wrapper.Enums;

// ReSharper disable InconsistentNaming

namespace GalriVo.RW.CoreTech.Wrapper.Structures
{
	/// <summary>
	/// Topology options of kio_convert.
	/// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct CT_CONVERT_TOPOLOGY
	{
		public CT_EDGE_POLICY edge_policy;

        /// <summary>
        /// Resets the topology options to 0, its default.
        /// </summary>
        public void Init()
        {
            this = default;
        }
	}
}
