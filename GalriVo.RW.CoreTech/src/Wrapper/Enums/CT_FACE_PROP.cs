using System;

namespace GalriVo.RW.CoreTech.Wrapper.Enums
{
    /// <summary>
    /// Possible combinations of CT_FACE_PROP flags are described in the following table.
    /// It depends of knowledge about flags on / totalknowlegde flags :
    /// class_obj.IsPropertyOn(prop) <=> flags on for prop whereas class_obj.IsPropertyKnown(prop) indicates the flag is known
    /// Exact
    /// Description
    /// Discret
    /// Description
    /// Visualisation
    /// Description
    /// Set_of_points
    /// Description
    /// 1
    /// Exact Face
    /// unknown
    /// -
    /// off
    /// -
    /// off
    /// -
    /// off
    /// -
    /// 0
    /// Discrete Face
    /// on
    /// -
    /// off
    /// -
    /// off
    /// -
    /// off
    /// -
    /// 0
    /// Visualization Face
    /// off
    /// -
    /// on
    /// -
    /// off
    /// -
    /// off
    /// -
    /// 24
    /// Visualization with Set of Point Face
    /// off
    /// -
    /// on
    /// -
    /// on
    /// -
    /// on
    /// CT_FACE_PROP flags can be combined using the | (bitwise OR) operator in the enum CT_FACE_PROP.
    /// </summary>
    [Flags]
    internal enum CT_FACE_PROP
    {
        /// <summary>
        /// None (by default)
        /// </summary>
        CT_FACE_PROP_NONE = 0,
        /// <summary>
        /// Exact face
        /// </summary>
        CT_FACE_PROP_EXACT = 1,
        /// <summary>
        /// Discrete face
        /// </summary>
        CT_FACE_PROP_DISCRET = 2,
        /// <summary>
        /// Visualization face
        /// </summary>
        CT_FACE_PROP_VISUALIZATION = 4,
        /// <summary>
        /// Face with a set of points
        /// </summary>
        CT_FACE_PROP_SET_OF_POINTS = 8
    }
}
