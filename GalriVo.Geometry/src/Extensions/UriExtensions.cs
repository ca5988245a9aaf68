using System;
using System.Collections.Generic;
using System.IO;
using GalriVo.Base.Context;
using GalriVo.Core.Types;

namespace GalriVo.Geometry.Extensions
{
    /// <summary>
    /// Extensions on <see cref="Uri"/>.
    /// </summary>
    public static class UriExtensions
    {
        /// <summary>
        /// Gets the type of the file the uri points to, from its extension and the extensions the
        /// application knows; <see cref="FileExtType.Unknown"/> when none matches.
        /// </summary>
        /// <param name="inUri">The uri.</param>
        /// <returns>The file type.</returns>
        public static FileExtType GetFileExtType(this Uri inUri)
        {
            string ext = Path.GetExtension(inUri.IsAbsoluteUri ? inUri.AbsolutePath : inUri.OriginalString);
            if (string.IsNullOrEmpty(ext))
            {
                return FileExtType.Unknown;
            }

            List<FileExt> fileExts = ApplicationContext.Current.GetAvailableFileExtTypes(null, null);
            for (int i = 0; i < fileExts.Count; i++)
            {
                if (string.Equals(fileExts[i].Ext, ext, StringComparison.OrdinalIgnoreCase))
                {
                    return fileExts[i].ExtType;
                }
            }
            return FileExtType.Unknown;
        }
    }
}
