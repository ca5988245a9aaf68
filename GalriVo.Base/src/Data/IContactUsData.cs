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
  /// <see cref="IContactUsData"/> interface define basic behavior for <see cref="ContactUsData"/> implementation.
  /// </summary>
  public interface IContactUsData : IObjectInEditable, IInEditable, IUndoable, IKnownObject, IWritable, IReadable, ITitleProvider, IDescriptionProvider, INotifyPropertyChanged, IParametersContainer, IViewProvider, IViewModelProvider, IValidatable, Types.ICloneable, IEqualisable
  {
    /// <summary>
    /// Name of user contacting us.
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// Surname of user contacting us.
    /// </summary>
    string Surname { get; set; }

    /// <summary>
    /// Email of user contacting us.
    /// </summary>
    string Email { get; set; }

    /// <summary>
    /// User message to contact us.
    /// </summary>
    string Message { get; set; }

    /// <summary>
    /// Checkbox to subscribe to our newsletter.
    /// </summary>
    bool SubscribeNewsLetter { get; set; }

    /// <summary>
    /// Check to accept our privacy policy.
    /// </summary>
    bool AcceptPrivacyPolicy { get; set; }
  }
}
