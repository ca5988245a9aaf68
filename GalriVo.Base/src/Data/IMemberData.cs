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
  /// <see cref="IMemberData"/> interface define basic behavior for <see cref="MemberData"/> implementation.
  /// </summary>
  public interface IMemberData : IObjectInEditable, IInEditable, IUndoable, IKnownObject, IWritable, IReadable, ITitleProvider, IDescriptionProvider, INotifyPropertyChanged, IParametersContainer, IViewProvider, IViewModelProvider, IValidatable, Types.ICloneable, IEqualisable
  {
    /// <summary>
    /// The application name.
    /// </summary>
    string ApplicationName { get; set; }

    /// <summary>
    /// Name of the user.
    /// </summary>
    string UserName { get; set; }

    /// <summary>
    /// Email of the user.
    /// </summary>
    string Email { get; set; }

    /// <summary>
    /// Is the email confirmed.
    /// </summary>
    bool EmailConfirmed { get; set; }

    /// <summary>
    /// Crypted password of the user.
    /// </summary>
    string CryptedPassword { get; set; }

    /// <summary>
    /// Security stamp date.
    /// </summary>
    string SecurityStamp { get; set; }

    /// <summary>
    /// Phone number of the user.
    /// </summary>
    string PhoneNumber { get; set; }

    /// <summary>
    /// Is the phone number confirmed.
    /// </summary>
    bool PhoneNumberConfirmed { get; set; }

    /// <summary>
    /// Is two factor authentification enabled.
    /// </summary>
    bool TwoFactorEnabled { get; set; }

    /// <summary>
    /// End date of the lockout.
    /// </summary>
    DateTime LockoutEndDateUtc { get; set; }

    /// <summary>
    /// Is lockout enabled.
    /// </summary>
    bool LockoutEnabled { get; set; }

    /// <summary>
    /// Access failed count.
    /// </summary>
    int AccessFailedCount { get; set; }

    /// <summary>
    /// Creation data of the account.
    /// </summary>
    DateTime CreationDate { get; set; }

    /// <summary>
    /// Accept terms of service.
    /// </summary>
    bool AcceptTermsOfService { get; set; }
  }
}
