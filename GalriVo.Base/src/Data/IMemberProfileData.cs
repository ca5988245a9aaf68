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
  /// <see cref="IMemberProfileData"/> interface define basic behavior for <see cref="MemberProfileData"/> implementation.
  /// </summary>
  public interface IMemberProfileData : IObjectInEditable, IInEditable, IUndoable, IKnownObject, IWritable, IReadable, ITitleProvider, IDescriptionProvider, INotifyPropertyChanged, IParametersContainer, IViewProvider, IViewModelProvider, IValidatable, Types.ICloneable, IEqualisable
  {
    /// <summary>
    /// Level of the user in the application.
    /// </summary>
    MemberLevel Level { get; set; }

    /// <summary>
    /// Pin code of the user.
    /// </summary>
    string MobilePin { get; set; }

    /// <summary>
    /// Comment relative to the user.
    /// </summary>
    string Comment { get; set; }

    /// <summary>
    /// Avatar image of the user.
    /// </summary>
    MemberAvatar Avatar { get; set; }

    /// <summary>
    /// Custom avatar of the user.
    /// </summary>
    byte[] CustomAvatar { get; set; }
  }
}
