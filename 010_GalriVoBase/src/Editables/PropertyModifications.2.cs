using System;
using GalriVo.Base.Documents;

namespace GalriVo.Base.Editables
{
    /// <summary>
    /// The event types of property monitoring. 
    /// </summary>
    [Flags]
    public enum PropertyModifications
    {
        /// <summary>
        /// No modification.
        /// </summary>
        None = 0,

        /// <summary>
        /// The geometric properties of an item are modified.
        /// </summary>
        Geometry = 1 << 0,

        /// <summary>
        /// The position of an item are modified or any parent occurence changed.
        /// </summary>
        Positioning = 1 << 1,

        /// <summary>
        /// The document in wich an item is added is changed or the document was modified by an item.
        /// </summary>
        Document = 1 << 2,

        /// <summary>
        /// An item is modified.
        /// </summary>
        IsModifying = 1 << 3,

        /// <summary>
        /// An item is modified or an item or a child has modified a document.
        /// </summary>
        IsModified = 1 << 4,

        /// <summary>
        /// The user name of an item is modified.
        /// </summary>
        UserName = 1 << 5,

        /// <summary>
        /// The user description of an item is modified.
        /// </summary>
        UserDescr = 1 << 6,

        /// <summary>
        /// The color behavior of an item is modified.
        /// </summary>
        Color = 1 << 7,

        /// <summary>
        /// The material behavior of an item is modified.
        /// </summary>
        Material = 1 << 8,

        /// <summary>
        /// The texture behavior of an item is modified.
        /// </summary>
        Texture = 1 << 9,

        /// <summary>
        /// The light behavior of an item is modified.
        /// </summary>
        Light = 1 << 10,

        /// <summary>
        /// The reflection behavior of an item is modified.
        /// </summary>
        Reflection = 1 << 11,

        /// <summary>
        /// The layer of an item is modified.
        /// </summary>
        Layer = 1 << 12,

        /// <summary>
        /// An attribute is modified.
        /// </summary>
        Attribute = 1 << 13,

        /// <summary>
        /// One or more attributes are modified.
        /// </summary>
        Attributes = IsModified | UserName | UserDescr | Color | Material | Texture | Light | Reflection | Layer | Attribute,

        /// <summary>
        /// A reference to an item is changed.
        /// </summary>
        Reference = 1 << 14,

        /// <summary>
        /// Counted in References together with Reference and BackReference.
        /// </summary>
        LogicalReference = 1 << 15,
        /// <summary>
        /// Counted in References, so a test against References also matches a back-reference
        /// change.
        /// </summary>
        BackReference = 1 << 16,

        /// <summary>
        /// The references of an item are changed.
        /// </summary>
        References = Reference | LogicalReference | BackReference,
        /// <summary>
        /// Sits outside the Attributes and References groups, so only a test for this flag or All
        /// matches it.
        /// </summary>
        Data = 1 << 17,
        Unknown = 1 << 18,
        /// <summary>
        /// Separate from Positioning; a change here does not set Positioning.
        /// </summary>
        Parent = 1 << 19,
        Editable = 1 << 20,
        /// <summary>
        /// Not included in All; a test against All never matches a Container-only change.
        /// </summary>
        Container = 1 << 21,
        Annotation = 1 << 22,
        /// <summary>
        /// All covers every flag from Geometry to Annotation except Positioning and Container:
        /// 8388607 (bits 0 to 22) minus 2 and 2097152 leaves 6291453. A flag added after Annotation
        /// is not part of All until this value changes.
        /// </summary>
        All = 6291453
    }
}
