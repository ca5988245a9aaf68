using System;
using System.ComponentModel;
using GalriVo.Base.Documents;
using GalriVo.Base.Parameters;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UndoRedo;
using GalriVo.Base.Parameters.Validation;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.Types;
using GalriVo.Base.RW.Serializers;

namespace GalriVo.Base.Editables
{
    /// <summary>
    /// Represents an editable safe item. 
    /// Must be used by Elements or MacroActions.
    /// </summary>
    /// <inheritdoc cref="IEditable" />
    /// <inheritdoc cref="IParametersContainer" />
    /// <inheritdoc cref="IViewProvider" />
    /// <inheritdoc cref="IViewModelProvider" />
    /// <inheritdoc cref="IUndoable" />
    /// <inheritdoc cref="IValidatable" />
    /// <inheritdoc cref="GalriVo.Base.Types.ICloneable" />
    /// <inheritdoc cref="IEqualisable" />
    /// <inheritdoc cref="ISimilar" />
    /// <inheritdoc cref="ICopyable" />
    /// <inheritdoc cref="IReplaceable" />
    /// <inheritdoc cref="IDisplayable" />
    /// <inheritdoc cref="IWritable" />
    /// <inheritdoc cref="IKnownObject" />
    /// <inheritdoc cref="IReadable" />
    /// <inheritdoc cref="IUnitDependent" />
    /// <inheritdoc cref="ITitleProvider" />
    /// <inheritdoc cref="IDescriptionProvider" />
    public interface IReferenceable : IEditable, IParametersContainer, INotifyPropertyChanged, IViewProvider, IViewModelProvider, IUndoable, IValidatable, GalriVo.Base.Types.ICloneable, IEqualisable, ISimilar, ICopyable, IReplaceable, IDisplayable, IWritable, IKnownObject, IReadable, IUnitDependent, ITitleProvider, IDescriptionProvider
    {
        /// <summary>
        /// Gets the reference identifier (for XML serialization).
        /// </summary>
        int RefId { get; }

        /// <summary>
        /// Gets the reference store.
        /// </summary>
        IReferenceableStore RefStore { get; }

        /// <summary>
        /// Creates an IReferenceableIdentifier.
        /// </summary>
        IReferenceableIdentifier CreateIdentifier();

        /// <summary>  
        /// Try to get the owner of this item (or one of the owners if any one of them returns true from inEvalMethod method).   
        /// </summary>
        /// <param name="inEvalMethod">The verify method.</param>
        /// <param name="outEditable">The owner, or null if none.</param>
        bool TryGetOwner<TEditable>(Func<TEditable, bool> inEvalMethod, out TEditable outEditable) where TEditable : class, IEditable;
    }
}
