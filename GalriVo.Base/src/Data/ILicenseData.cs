using System;
using System.Collections.Generic;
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
  /// <see cref="ILicenseData"/> interface define basic behavior for <see cref="LicenseData"/> implementation.
  /// </summary>
  public interface ILicenseData : IObjectInEditable, IInEditable, IUndoable, IKnownObject, IWritable, IReadable, ITitleProvider, IDescriptionProvider, INotifyPropertyChanged, IParametersContainer, IViewProvider, IViewModelProvider, IValidatable, Types.ICloneable, IEqualisable, IDisplayableLicense
  {
    /// <summary>
    /// Quantity of the license if it is Access based.
    /// </summary>
    int Quantity { get; set; }

    /// <summary>
    /// Expiration date if the licence is DateExpiration based.
    /// </summary>
    DateTime Expiration { get; set; }

    /// <summary>
    /// Features of the license.
    /// </summary>
    Dictionary<string, string> Features { get; set; }
  }
}
