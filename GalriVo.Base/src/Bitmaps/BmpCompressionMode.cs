namespace GalriVo.Base.Bitmaps
{
    /// <summary>
    /// A describer for compression values.
    /// </summary>
    public enum BmpCompressionMode
    {
        BI_RGB,
        BI_RLE8,
        BI_RLE4,
        BI_BITFIELDS,
        BI_JPEG,
        BI_PNG,
        BI_ALPHABITFIELDS,
        /// <summary>
        /// The explicit 11 skips values 7 to 10; the next members become 12 and 13.
        /// </summary>
        BI_CMYK = 11,
        BI_CMYKRLE8,
        BI_CMYKRLE4
    }
}
