using GalriVo.Core.Helpers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Helpers
{
    /// <inheritdoc />
    public interface  IImageHelper : IHelper
    {
        /// <summary>
        /// Tries to get the width and height of an embedded file image.
        /// </summary>
        /// <param name="inByteArray">The bytes of the embedded file.</param>
        /// <param name="outWidth">The width.</param>
        /// <param name="outHeight">The height.</param>
        bool TryGetTextureSize(byte[] inByteArray, out uint outWidth, out uint outHeight);

        /// <summary>
        /// Tries to get the width and height of a binary image.
        /// </summary>
        /// <param name="inByteArray">The bytes of the texture.</param>
        /// <param name="inImageBinaryType">The image binary type.</param>
        /// <param name="outWidth">The width.</param>
        /// <param name="outHeight">The height.</param>
        bool TryGetTextureSize(byte[] inByteArray, ImageBinaryType inImageBinaryType, out uint outWidth, out uint outHeight);

        /// <summary>
        /// Tries to get the type of an embedded file or raw image.
        /// </summary>
        /// <param name="inByteArray">The bytes of the embedded file image.</param>
        /// <param name="outImageBinaryType">The image binary type.</param>
        bool TryGetImageType(byte[] inByteArray, out ImageBinaryType outImageBinaryType);
    }
}
