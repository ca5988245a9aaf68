using System;
using System.Runtime.Serialization;
using GalriVo.Base.Editables;

namespace GalriVo.Base.Elements
{
    /// <summary>
    /// Represents an element added to a document.
    /// </summary>
    /// <seealso cref="IReferenceable" />
    /// <inheritdoc cref="IReferenceable" />
    public interface IElement : IReferenceable
    {
        /// <summary>
        /// Gets the identifier for displaying purpose in the UI (eg: Wall, Room, Balcony, Roof, etc.).
        /// </summary>
        Guid Identifier { get; }
    }

    /// <summary>
    /// Defines options for references used in IEditable.
    /// </summary>
    /// <seealso cref="IEditable" />
    [Flags]
    [DataContract]
    public enum ReferenceOptions : byte
    {
        /// <summary>
        /// No option defined
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// Reference can be empty ( can set target to null/Nothing ).
        /// </summary>
        [EnumMember]
        CanBeEmpty = 1,
    }
}
