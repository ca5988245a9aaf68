using System;

namespace GalriVo.RW.CoreTech.Wrapper.Enums
{
    /// <summary>
    /// Specifies the possible flags for an assembly conversion.
    /// </summary>
    [Flags]
    internal enum CT_CONVERT_ASSEMBLY_FLAGS
    {
        /// <summary>
        /// No difference between the original assemblyassembly 
        /// and the converted assembly.
        /// </summary>
        CT_CONVERT_ASSEMBLY_FLAT = 0x01,
        /// <summary>
        /// The converted assembly has differences with the 
        /// original assembly. Original layers are lost and 
        /// replaced with the component names and colors as 
        /// labels and colors.
        /// </summary>
        CT_CONVERT_ASSEMBLY_ONE_LEVEL = 0x02,
        /// <summary>
        /// Solid bodies supposed to be the same are put in 
        /// the same component.
        /// </summary>
        CT_CONVERT_ASSEMBLY_ONE_BODY_PER_PART = 0x04,
        /// <summary>
        /// Relevant when CT_CONVERT_ASSEMBLY_ONE_BODY_PER_PART is set.
        /// </summary>
        CT_CONVERT_ASSEMBLY_SEARCH_IDENTITCAL = 0x08,
        /// <summary>
        /// Bits from 0x10 up carry no comments. Each member is a distinct bit, so any of them can
        /// be combined. No member is zero, so an empty selection prints as the number 0 rather than
        /// as a name.
        /// </summary>
        CT_CONVERT_ASSEMBLY_POSITIONING_ONLY = 0x10,
        CT_CONVERT_ASSEMBLY_FIT_PARTS = 0x20,
        CT_CONVERT_ASSEMBLY_REMOVE_USELESS_COMPONENT = 0x40,
        CT_CONVERT_ASSEMBLY_NO_TRANSFORMATION = 0x80,
        CT_CONVERT_ASSEMBLY_KEEP_GEOMSET = 0x100
    }
}
