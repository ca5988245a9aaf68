using GalriVo.Base.Nfc;
using GalriVo.Base.Types;

namespace GalriVo.Base.Data
{
  /// <summary>
  /// <see cref="INfcTagMeasureValue"/> interface define basic behavior for the NFC tag measurement implementation.
  /// </summary>
  public interface INfcTagMeasureValue : IMeasureValue, ICloneable
  {
    /// <summary>
    /// The NFC tag that is read.
    /// </summary>
    NfcTag NfcTag { get; set; }
  }
}
