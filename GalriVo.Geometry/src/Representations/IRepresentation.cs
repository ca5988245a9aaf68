namespace GalriVo.Geometry.Representations
{
    using GalriVo.Base.Editables;
    using System.Collections.Generic;

    /// <summary>
    /// Representation common interface.
    /// </summary>
    public interface IRepresentation : IReferenceable
    {
        /// <summary>
        /// Only a getter is declared, so the list itself can't be replaced through this interface,
        /// though its contents are a List of representation items.
        /// </summary>
        List<IRepresentationItem> Items { get; }
    }
}
