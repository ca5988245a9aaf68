using GalriVo.Base.Documents;
using GalriVo.Base.Types;
using GalriVo.Base.RW.Serializers;

namespace GalriVo.Base.Editables
{
    /// <summary>
    /// Represents a serialized identifier to restore a reference from and to an IEditable. </summary>
    /// <inheritdoc cref="IKnownObject" />
    /// <inheritdoc cref="IWritable" />
    /// <inheritdoc cref="IReadable" />
    public interface IReferenceableIdentifier : IWritable, IKnownObject, IReadable
    {
        /// <summary>
        /// Tries to get the IEditable from an identifier and document.
        /// </summary>
        /// <param name="inDocument">The document.</param>
        /// <param name="outReferenceable">The IEditable restored, or null if not found in document.</param>
        bool TryGetByIdentifier(IDocument inDocument, out IReferenceable outReferenceable);

        /// <summary>
        /// Creates a reference with the document as the owner and the restored IEditable as target.
        /// </summary>
        /// <param name="inDocument">The document.</param>
        /// <param name="outReference">The restored reference, or null if not found in document.</param>
        bool TryCreateReference(IDocument inDocument, out IReference outReference);

        /// <summary>
        /// Creates a reference  with the document as the owner and the restored IEditable as target.
        /// </summary>
        /// <typeparam name="TReference">The type of the IReference to create.</typeparam>
        /// <param name="inDocument">The document.</param>
        /// <param name="outReference">The restored reference, or null if not found in document.</param>
        bool TryCreateReference<TReference>(IDocument inDocument, out TReference outReference) where TReference : class, IReference;
    }
}
