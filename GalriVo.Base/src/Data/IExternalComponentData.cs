using System.ComponentModel;

using GalriVo.Base.Editables;
using GalriVo.Base.Parameters;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;

namespace GalriVo.Base.Data
{
  /// <summary>
  /// <see cref="IExternalComponentData"/> interface define basic behavior for <see cref="ExternalComponentData"/> implementation.
  /// </summary>
  public interface IExternalComponentData : IObjectInEditable, IInEditable, IUndoable, IKnownObject, IWritable, IReadable, ITitleProvider, IDescriptionProvider, INotifyPropertyChanged, IParametersContainer, IViewProvider, IViewModelProvider, IValidatable, Types.ICloneable, IEqualisable
  {
    /// <summary>
    /// Name of the external component.
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// Description of the external component.
    /// </summary>
    string Description { get; set; }

    /// <summary>
    /// Website of the external component.
    /// </summary>
    string Website { get; set; }

    /// <summary>
    /// License of the external component.
    /// </summary>
    string License { get; set; }
  }
}
