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
  /// Defines the informations relative to an adress.
  /// </summary>
  public interface IAddressData : IObjectInEditable, IInEditable, IUndoable, IKnownObject, IWritable, IReadable, ITitleProvider, IDescriptionProvider, INotifyPropertyChanged, IParametersContainer, IViewProvider, IViewModelProvider, IValidatable, Types.ICloneable, IEqualisable, ICityLinkedToZipCode
  {
    /// <summary>
    /// Street name of the address.
    /// </summary>
    string Street { get; set; }
  }
}
