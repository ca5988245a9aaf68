using System.Runtime.InteropServices;

namespace GalriVo.RW.Las
{
    /// <summary>
    /// Sequential layout with Pack = 1 keeps the four ushort fields at 2-byte steps in declared
    /// order, 8 bytes in all. Reordering the fields changes the byte layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct laszip_geokey
    {
        /// <summary>
        /// The key_id specifies the GeoTiff GeoKey ID.
        /// </summary>
        public ushort key_id;
        /// <summary>
        /// The tiff_tag_location specifies the TIFF tag from which the value for the GeoKey is retrieved.
        /// </summary>
        public ushort tiff_tag_location;

        /// <summary>
        /// The count specifies how many values are stored for the GeoKey.
        /// </summary>
        public ushort count;

        /// <summary>
        /// The value_offset specifies either the (short) integer value for the key, or the index into the TiFF tag.
        /// </summary>
        public ushort value_offset;
    }
}
