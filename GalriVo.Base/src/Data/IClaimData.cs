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
  /// <see cref="IClaimData"/> interface define basic behavior for an <see cref="ClaimData"/> implementation.
  /// </summary>
  public interface IClaimData : IObjectInEditable, IInEditable, IUndoable, IKnownObject, IWritable, IReadable, ITitleProvider, IDescriptionProvider, INotifyPropertyChanged, IParametersContainer, IViewProvider, IViewModelProvider, IValidatable, Types.ICloneable, IEqualisable
  {
    /// <summary>
    /// Claims type.
    /// </summary>
    string ClaimType { get; set; }

    /// <summary>
    /// Claims value.
    /// </summary>
    string ClaimValue { get; set; }
  }
}
