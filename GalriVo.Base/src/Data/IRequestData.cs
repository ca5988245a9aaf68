using System;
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
  /// <see cref="IRequestData"/> interface define basic behavior for <see cref="RequestData"/> implementation.
  /// </summary>
  public interface IRequestData : IObjectInEditable, IInEditable, IUndoable, IKnownObject, IWritable, IReadable, ITitleProvider, IDescriptionProvider, INotifyPropertyChanged, IParametersContainer, IViewProvider, IViewModelProvider, IValidatable, Types.ICloneable, IEqualisable
  {
    /// <summary>
    /// Title of the request.
    /// </summary>
    string Title { get; set; }

    /// <summary>
    /// The request description.
    /// </summary>
    string Description { get; set; }

    /// <summary>
    /// File attachments to the request.
    /// </summary>
    string Attachments { get; set; }

    /// <summary>
    /// Email of the person requesting.
    /// </summary>
    string Email { get; set; }
  }
}
