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
  /// <see cref="ICryptoKeyPairData"/> interface define basic behavior for <see cref="CryptoKeyPairData"/> implementation.
  /// </summary>
  public interface ICryptoKeyPairData : IObjectInEditable, IInEditable, IUndoable, IKnownObject, IWritable, IReadable, ITitleProvider, IDescriptionProvider, INotifyPropertyChanged, IParametersContainer, IViewProvider, IViewModelProvider, IValidatable, Types.ICloneable, IEqualisable
  {
    /// <summary>
    /// Encrypted private key.
    /// </summary>
    string EncryptedPrivateKey { get; set; }

    /// <summary>
    /// Public key.
    /// </summary>
    string PublicKey { get; set; }
  }
}
