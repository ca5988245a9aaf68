namespace GalriVo.Base.Nfc
{
    /// <summary>
    /// Represent a NFCTag type
    /// </summary>
    public enum MifareNfcTagType
    {
        /// <summary>
        /// MIFARE tag families, each with its own memory layout.
        /// </summary>
        Ultralight,
        UltralightC,
        /// <summary>
        /// 1K and 4K give the memory size of a Classic tag.
        /// </summary>
        Classic1K,
        Classic4K,
        Desfire,
    }
}
