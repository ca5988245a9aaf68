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
  /// <see cref="IAlbumData"/> interface define basic behavior for <see cref="AlbumData"/> implementation.
  /// </summary>
  public interface IAlbumData : IObjectInEditable, IInEditable, IUndoable, IKnownObject, IWritable, IReadable, ITitleProvider, IDescriptionProvider, INotifyPropertyChanged, IParametersContainer, IViewProvider, IViewModelProvider, IValidatable, Types.ICloneable, IEqualisable
  {
    /// <summary>
    /// Name of the album.
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// Name used to sort musical albums.
    /// </summary>
    string SortName { get; set; }

    /// <summary>
    /// Year of the album.
    /// </summary>
    int Year { get; set; }

    /// <summary>
    /// Cover of the album.
    /// </summary>
    byte[] Cover { get; set; }

  }
}
