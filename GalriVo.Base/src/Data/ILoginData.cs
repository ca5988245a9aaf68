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
  /// <see cref="ILoginData"/> interface define basic behavior for <see cref="LoginData"/> implementation.
  /// </summary>
  public interface ILoginData : IObjectInEditable, IInEditable, IUndoable, IKnownObject, IWritable, IReadable, ITitleProvider, IDescriptionProvider, INotifyPropertyChanged, IParametersContainer, IViewProvider, IViewModelProvider, IValidatable, Types.ICloneable, IEqualisable
  {
    /// <summary>
    /// Provider of the login.
    /// </summary>
    string LoginProvider { get; set; }

    /// <summary>
    /// Key of the provider.
    /// </summary>
    string ProviderKey { get; set; }
  }
}
