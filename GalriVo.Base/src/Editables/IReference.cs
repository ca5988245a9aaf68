using System.Collections.Generic;
using GalriVo.Base.Types;

namespace GalriVo.Base.Editables
{
    /// <summary>
    /// Represents a reference (weak or not) of IReferenceable. 
    /// </summary>
    /// <inheritdoc cref="IInEditable" />
    /// <inheritdoc cref="ICloneable" />
    /// <inheritdoc cref="IEqualisable" />
    /// <inheritdoc cref="ISimilar" />
    /// <inheritdoc cref="ICopyable" />
    /// <inheritdoc cref="IReplaceable" />
    public interface IReference : IInEditable, ICloneable, IEqualisable, ISimilar, ICopyable, IReplaceable
    {
        /// <summary>
        /// Gets the target.
        /// </summary>
        /// <returns>The "target" of an IReferenceable or null if there is none.</returns>
        IReferenceable GetTarget();

        /// <summary>
        /// Gets or sets the name of the property of IEditable linked to this IReference.
        /// </summary>
        string PropertyName { get; set; }

        /// <summary>
        /// Gets or sets the reference modifications.
        /// </summary>
        PropertyModifications ReferenceModifications { get; set; }

        /// <summary>
        /// Gets all referenced IEditable(s).
        /// </summary>
        /// <remarks>
        /// Used to get notified of changes from IEditable(s) that this IReference refers.
        /// </remarks>
        IEnumerable<IEditable> ReferencedItems { get; }

        /// <summary>
        /// Creates an IReferenceableIdentifier associated to this IReference 
        /// </summary>
        IReferenceableIdentifier CreateIdentifier();
    }
}
