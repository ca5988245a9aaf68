using GalriVo.Base.UI.Descriptors;

namespace GalriVo.Base.UI
{
    /// <summary>   Interface for user interface manager. </summary>
    /// <seealso cref="T:GalriVo.Base.Editables.IEditable"/>
    /// <seealso cref="T:GalriVo.Base.Parameters.IParametersContainer"/>
    /// <seealso cref="T:System.ComponentModel.INotifyPropertyChanged"/>
    /// <seealso cref="T:GalriVo.Base.UI.Views.IViewProvider"/>
    /// <seealso cref="T:GalriVo.Base.UI.ViewModels.IViewModelProvider"/>
    /// <seealso cref="T:GalriVo.Base.UndoRedo.IUndoable"/>
    /// <seealso cref="T:GalriVo.Base.Editables.IValidatable"/>
    /// <seealso cref="T:GalriVo.Base.Types.ICloneable"/>
    /// <seealso cref="T:GalriVo.Base.Types.IEqualisable"/>
    /// <seealso cref="T:GalriVo.Base.Editables.ISimilar"/>
    /// <seealso cref="T:GalriVo.Base.Editables.ICopyable"/>
    /// <seealso cref="T:GalriVo.Base.Editables.IReplaceable"/>
    /// <seealso cref="T:GalriVo.Base.Types.IDisplayable"/>
    /// <seealso cref="T:GalriVo.Base.RW.Serializers.IWritable"/>
    /// <seealso cref="T:GalriVo.Base.Types.IKnownObject"/>
    /// <seealso cref="T:GalriVo.Base.RW.Serializers.IReadable"/>
    /// <seealso cref="T:GalriVo.Base.Editables.IUnitDependent"/>
    /// <seealso cref="T:GalriVo.Base.Editables.ITitleProvider"/>
    /// <seealso cref="T:GalriVo.Base.Editables.IDescriptionProvider"/>
    public interface IUserInterfaceManager : GalriVo.Base.Editables.IEditable, GalriVo.Base.Parameters.IParametersContainer, System.ComponentModel.INotifyPropertyChanged, GalriVo.Base.UI.Views.IViewProvider, GalriVo.Base.UI.ViewModels.IViewModelProvider, GalriVo.Base.UndoRedo.IUndoable, GalriVo.Base.Editables.IValidatable, GalriVo.Base.Types.ICloneable, GalriVo.Base.Types.IEqualisable, GalriVo.Base.Editables.ISimilar, GalriVo.Base.Editables.ICopyable, GalriVo.Base.Editables.IReplaceable, GalriVo.Base.Types.IDisplayable, GalriVo.Base.RW.Serializers.IWritable, GalriVo.Base.Types.IKnownObject, GalriVo.Base.RW.Serializers.IReadable, GalriVo.Base.Editables.IUnitDependent, GalriVo.Base.Editables.ITitleProvider, GalriVo.Base.Editables.IDescriptionProvider
    {
        /// <summary>   Gets or sets the user interface descriptor. </summary>
        IUserInterfaceDescriptor UserInterfaceDescriptor { get; set; }

        /// <summary>   Loads this object. </summary>
        /// <returns>   True if it succeeds, false if it fails. </returns>
        bool Load();

        /// <summary>   Saves this object. </summary>
        /// <returns>   True if it succeeds, false if it fails. </returns>
        bool Save();

        /// <summary>   Gets or sets the reset. </summary>
        /// <value> The reset. </value>
        bool Reset { get; set; }
    }
}
