using System;

namespace GalriVo.RW.CoreTech.Wrapper.Enums
{
    /// <summary>
    /// Coedge properties.
    /// Possible combinations of CT_COEDGE_PROP flags are described in the following table.
    /// It depends of knowledge about flags on / totalknowlegde flags :
    /// class_obj.IsPropertyOn(prop) <=> flags on for prop whereas class_obj.IsPropertyKnown(prop) indicates the flag is known
    /// EXACT
    /// Description
    /// DISCRET
    /// Description
    /// FREEEDGE
    /// Description
    /// CONNECTED
    /// Description
    /// TANGENT
    /// Description
    /// SINGULARITY
    /// Description
    /// GOODSINGULARITY
    /// Description
    /// 1
    /// Exact Edge
    /// unknown
    /// -
    /// off
    /// -
    /// off
    /// -
    /// off
    /// -
    /// off
    /// -
    /// off
    /// -
    /// 0
    /// Discrete Edge
    /// on
    /// -
    /// off
    /// -
    /// off
    /// -
    /// off
    /// -
    /// off
    /// -
    /// off
    /// -
    /// 0
    /// Discrete and free edge
    /// on
    /// - 
    /// on
    /// -
    /// off
    /// -
    /// off
    /// -
    /// off
    /// -
    /// off
    /// -
    /// 0
    /// Discrete, free and connected edge
    /// on
    /// -
    /// on
    /// -
    /// on
    /// -
    /// off
    /// -
    /// off
    /// -
    /// off
    /// -
    /// 0
    /// Discrete, free, connected and tangent edge
    /// on
    /// -
    /// on
    /// -
    /// on
    /// -
    /// on
    /// -
    /// off
    /// -
    /// off
    /// -
    /// 0
    /// Discrete, free, connected and singularity edge
    /// on
    /// -
    /// on
    /// -
    /// on
    /// -
    /// off
    /// -
    /// on
    /// -
    /// off
    /// -
    /// 0
    /// Discrete, free, connected and good singularity edge
    /// on
    /// -
    /// on
    /// -
    /// on
    /// -
    /// off
    /// -
    /// on
    /// -
    /// on
    /// flags can be combined using the | (bitwise OR) operator in the enum [CT_COEDGE_PROP](enumCT__COEDGE__PROP.html).
    /// </summary>
    [Flags]
    internal enum CT_COEDGE_PROP
    {
        /// <summary>
        /// None
        /// </summary>
        CT_COEDGE_PROP_NONE = 0,
        /// <summary>
        /// Exact coedge (Exact is not an 'initializable' property)
        /// </summary>
        CT_COEDGE_PROP_EXACT = 0x01,
        /// <summary>
        /// Discret coedge property
        /// </summary>
        CT_COEDGE_PROP_DISCRET = 0x02,
        /// <summary>
        /// Free coedge property
        /// </summary>
        CT_COEDGE_PROP_FREEEDGE = 0x04,
        /// <summary>
        /// Connected coedge property
        /// </summary>
        CT_COEDGE_PROP_CONNECTED = 0x08,
        /// <summary>
        /// Tangent coedge property
        /// </summary>
        CT_COEDGE_PROP_TANGENT = 0x10,
        /// <summary>
        /// Singular coedge property
        /// </summary>
        CT_COEDGE_PROP_SINGULARITY = 0x20,
        /// <summary>
        /// Good singular edge property
        /// </summary>
        CT_COEDGE_PROP_GOODSINGULARITY = 0x40,
    }
}
