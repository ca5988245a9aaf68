using GalriVo.Base.RW.Serializers;
using System.IO;

namespace GalriVo.Base.RW
{
    /// <summary>
    /// Defines a serializable to file object.
    /// </summary>
    public interface ISerializableToFile<out T>
    {
        /// <summary>
        /// Together with Directory, this names the target file.
        /// </summary>
        string Filename { get; }

        /// <summary>
        /// Directory that holds Filename.
        /// </summary>
        string Directory { get; }

        /// <summary>
        /// Selects which serializer writes the object.
        /// </summary>
        SerializerType Format { get; }

        /// <summary>
        /// Covariant in T, so an instance can be used where a base type of T is expected.
        /// </summary>
        T GetObjectToSerialize();
    }
}
