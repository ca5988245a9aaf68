using System.ComponentModel;
using GalriVo.Base.Documents;
using GalriVo.Base.UndoRedo;
using GalriVo.Base.Types;
using GalriVo.Base.RW.Serializers;

namespace GalriVo.Base.Editables
{
    /// <summary>
    /// Represents an item that can be used in a IEditable
    /// </summary>
    /// <inheritdoc cref="IKnownObject" />
    /// <inheritdoc cref="IWritable" />
    /// <inheritdoc cref="IReadable" />
    public interface IInEditable : IUndoable, IKnownObject, IWritable, IReadable, ITitleProvider, IDescriptionProvider, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the field to represente the IEditable as IReferenceable.
        /// </summary>
        IEditable Editable { get; set; }

        /// <summary>
        /// Replaces the previous IEditable reference by an other.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> the undo/redo will be managed.</param>
        void SetEditable(IEditable inValue, bool inManageUndoRedo);

        /// <summary>
        /// Clone the IInEditable with specified IEditable.
        /// </summary>
        /// <param name="inEditable">The IEditable used to clone the IInEditable.</param>
        /// <returns>The new IInEditable based on the IEditable.</returns>
        IInEditable Clone(IEditable inEditable);
    }
}
