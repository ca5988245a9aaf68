/*
 * Shared constants; MinLength is 16 * 1024 * 1024 = 16,777,216 and MaxLength is uint.MaxValue.
 */
namespace GalriVo.RW.Las
{
    internal static class AC
    {
        internal const int HEADER_BYTE = 2;
        internal const int BUFFER_SIZE = 1024;
        internal const uint MinLength = 16 * 1024 * 1024;
        internal const uint MaxLength = 0xFFFFFFFFu;
    }
}
