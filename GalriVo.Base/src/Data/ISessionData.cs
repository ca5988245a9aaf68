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
  /// <see cref="ISessionData"/> interface define basic behavior for <see cref="SessionData"/> implementation.
  /// </summary>
  public interface ISessionData : IObjectInEditable, IInEditable, IUndoable, IKnownObject, IWritable, IReadable, ITitleProvider, IDescriptionProvider, INotifyPropertyChanged, IParametersContainer, IViewProvider, IViewModelProvider, IValidatable, Types.ICloneable, IEqualisable
  {
    /// <summary>
    /// Session identifier.
    /// </summary>
    Guid Identifier { get; set; }

    /// <summary>
    /// Date of the session creation.
    /// </summary>
    DateTime CreationDate { get; set; }

    /// <summary>
    /// Ip address of the user that ask a new session.
    /// </summary>
    string IpAddress { get; set; }
  }
}
