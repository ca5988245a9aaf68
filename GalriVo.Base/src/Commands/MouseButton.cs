/*
 * Serializable byte enum of mouse buttons, each with a localised description looked up in the base
 * resources.
 */
using GalriVo.Core.Attributes;
using System.Runtime.Serialization;

namespace GalriVo.Base.Commands
{
    /// <summary>
    /// Specifies identifiers to indicate the mouse button.
    /// </summary>
    [DataContract]
    public enum MouseButton : byte
    {
        /// <summary>
        /// Each resource key is the member name prefixed with MouseButton_.
        /// </summary>
        [LocalisableDescription("MouseButton_Left", typeof(Base.Properties.Resources))]
        [EnumMember]
        Left,
        [LocalisableDescription("MouseButton_Right", typeof(Base.Properties.Resources))]
        [EnumMember]
        Right,
        [LocalisableDescription("MouseButton_Midlle", typeof(Base.Properties.Resources))]
        [EnumMember]
        Midlle
    }
}
