using System;

namespace GalriVo.RW.CoreTech.Wrapper.Enums
{
    /// <summary>
    /// Bit-mapped values specifying model conversion options.
    /// </summary>
    [Flags]
    internal enum CT_CONVERT_MODEL_TYPE_FLAGS
    {
        /// <summary>
        /// convert to a CoreFeature model including full feature history
        /// </summary>
        CT_CONVERT_MODEL_TYPE_FEATURE = 0x01,
        /// <summary>
        /// convert to a CoreExact model with no feature history.
        /// </summary>
        CT_CONVERT_MODEL_TYPE_EXACTGEOM = 0x02,
        /// <summary>
        /// convert to a CoreExact model with no feature history and with no face
        /// </summary>
        CT_CONVERT_MODEL_TYPE_FACETTED = 0x04,
        /// <summary>
        /// shared topology.
        /// </summary>
        CT_CONVERT_MODEL_TYPE_TRIANGULATED = 0x08,
        /// <summary>
        /// convert to a CoreTesselation model with no feature history.
        /// </summary>
        CT_CONVERT_MODEL_TYPE_TESSELATION = 0x10
    }
}
