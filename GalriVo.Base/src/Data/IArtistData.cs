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
  /// <see cref="IArtistData"/> interface define basic behavior for <see cref="ArtistData"/> implementation.
  /// </summary>
  public interface IArtistData : IObjectInEditable, IInEditable, IUndoable, IKnownObject, IWritable, IReadable, ITitleProvider, IDescriptionProvider, INotifyPropertyChanged, IParametersContainer, IViewProvider, IViewModelProvider, IValidatable, Types.ICloneable, IEqualisable
  {
    /// <summary>
    /// Name of the artist.
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// Name used to sort the artists.
    /// </summary>
    string SortName { get; set; }
  }
}
