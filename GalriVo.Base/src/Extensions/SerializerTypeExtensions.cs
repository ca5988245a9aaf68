/*
 * Maps a serialization format to a file extension and builds a full file path from a directory and
 * a file name. The extension is added only when the name has none.
 */
using System;
using System.IO;
using GalriVo.Base.RW;

namespace GalriVo.Base.Extensions
{
    public static class SerializerTypeExtensions
    {
        public static string GetFile(this SerializerType inSerializerType, 
                                     string inDirectory, string inFilename)
        {
            // Directory "data" and name "settings" with JSON give data/settings.json, using the
            // platform separator; a name such as "settings.cfg" is kept as is.
            var file = Path.Combine(inDirectory, inFilename);
            if (string.IsNullOrEmpty(Path.GetExtension(file)))
            {
                file = Path.ChangeExtension(file, inSerializerType.GetFileExtension());
            }

            return file;
        }

        public static string GetFileExtension(this SerializerType inSerializerType)
        {
            switch (inSerializerType)
            {
                // XDocument and BinaryFormatter both map to .xml. A value not listed here throws
                // ArgumentOutOfRangeException, and so does GetFile for such a value.
                case SerializerType.XDocument:
                case SerializerType.BinaryFormatter:
                    return ".xml";

                case SerializerType.JSON:
                case SerializerType.JSON_Portable:
                    return ".json";

                default:
                    throw new ArgumentOutOfRangeException(inSerializerType.ToString(), inSerializerType, null);
            }
        }
    }
}
