namespace GalriVo.Base.UI.Visuals
{
    /// <summary>   Interface for paragraph. </summary>
    /// <seealso cref="T:GalriVo.Base.UI.Visuals.IVisual"/>
    public interface IParagraph : GalriVo.Base.UI.Visuals.IVisual, GalriVo.Base.Editables.IEditable, GalriVo.Base.Parameters.IParametersContainer, System.ComponentModel.INotifyPropertyChanged, GalriVo.Base.UI.Views.IViewProvider, GalriVo.Base.UI.ViewModels.IViewModelProvider, GalriVo.Base.UndoRedo.IUndoable, GalriVo.Base.Editables.IValidatable, GalriVo.Base.Types.ICloneable, GalriVo.Base.Types.IEqualisable, GalriVo.Base.Editables.ISimilar, GalriVo.Base.Editables.ICopyable, GalriVo.Base.Editables.IReplaceable, GalriVo.Base.Types.IDisplayable, GalriVo.Base.RW.Serializers.IWritable, GalriVo.Base.Types.IKnownObject, GalriVo.Base.RW.Serializers.IReadable, GalriVo.Base.Editables.IUnitDependent, GalriVo.Base.Editables.ITitleProvider, GalriVo.Base.Editables.IDescriptionProvider
    {
        /// <summary>   Gets information describing the paragraph. </summary>
        /// <value> Information describing the paragraph. </value>
        ParagraphData ParagraphData { get; }
    }
}
