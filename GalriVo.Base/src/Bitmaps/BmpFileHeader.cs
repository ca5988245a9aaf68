namespace GalriVo.Base.Bitmaps
{
    /// <summary>
    /// A struct for holding the File Header structure.
    /// </summary>
    public struct BmpFileHeader
    {
        /// <summary>
        /// The file type and version.
        /// </summary>
        public ushort magic;
        /// <summary>
        /// The size of the file in bytes.
        /// </summary>
        public uint filesize;
        /// <summary>
        /// Reserved and must be 0.
        /// </summary>
        public uint reserved;
        /// <summary>
        /// The offset, in bytes, of the bitmap data from the beginning of the file.
        /// </summary>
        public uint offset;
    }
}
