/*
 * Loads and saves objects that carry their own directory, file name and format, using a serializer
 * obtained from the application context. Each call gets a fresh serializer and sets its directory,
 * file name, format and object type T before loading or saving. Without a serializer, loading
 * gives default(T) and saving gives false. A directory argument replaces the object's own
 * directory only when it is non-null and exists. GetFile builds the path without a serializer.
 */
using System.Threading.Tasks;
using GalriVo.Base.Context;
using GalriVo.Base.RW;

namespace GalriVo.Base.Extensions
{
    public static class SerializeToFileExtensions
    {
        public static T LoadFromFile<T>(this ISerializableToFile<T> inSerializableToFile)
        {
            // Passing null means the object's own directory is used.
            return inSerializableToFile.LoadFromFile(null);
        }

        public static T LoadFromFile<T>(this ISerializableToFile<T> inSerializableToFile, string inDirectory)
        {
            var serializer = ApplicationContext.InstanciateSerializer();
            if (serializer == null)
            {
                return default(T);
            }

            // A supplied directory that does not exist is ignored silently; the object's own
            // directory is used instead.
            serializer.SetDirectory(
                inDirectory != null && ApplicationContext.Current.DirectoryHelper.DirectoryExists(inDirectory)
                    ? inDirectory
                    : inSerializableToFile.Directory);
            serializer.SetFilename(inSerializableToFile.Filename);
            serializer.Serialization = inSerializableToFile.Format;
            serializer.ObjectType = typeof(T);

            // The cast to T throws if the loaded object is not a T.
            return (T)serializer.Load();
        }

        public static bool SaveToFile<T>(this ISerializableToFile<T> inSerializableToFile)
        {
            return inSerializableToFile.SaveToFile(null);
        }

        public static Task<bool> SaveToFileAsync<T>(this ISerializableToFile<T> inSerializableToFile)
        {
            return inSerializableToFile.SaveToFileAsync(null);
        }

        public static bool SaveToFile<T>(this ISerializableToFile<T> inSerializableToFile, string inDirectory)
        {
            // A null wrapper yields false rather than an exception; the async version below does
            // the same.
            if (inSerializableToFile == null)
            {
                return false;
            }

            var serializer = CreateSerializer(inSerializableToFile, inDirectory);
            if (serializer == null)
            {
                return false;
            }

            // What gets written is the object returned by GetObjectToSerialize; the boolean comes
            // from the serializer.
            return serializer.Save(inSerializableToFile.GetObjectToSerialize());
        }

        public static async Task<bool> SaveToFileAsync<T>(this ISerializableToFile<T> inSerializableToFile, string inDirectory)
        {
            if (inSerializableToFile == null)
            {
                return false;
            }

            var serializer = CreateSerializer(inSerializableToFile, inDirectory);
            if (serializer == null)
            {
                return false;
            }

            return await serializer.SaveAsync(inSerializableToFile.GetObjectToSerialize());
        }

        /// <summary>
        /// Gives both save paths the same setup as LoadFromFile, including the directory rule and
        /// type T. Returns null when the context provides no serializer.
        /// </summary>
        private static ISerializer CreateSerializer<T>(ISerializableToFile<T> inSerializableToFile, string inDirectory)
        {
            var serializer = ApplicationContext.InstanciateSerializer();
            if (serializer == null)
            {
                return null;
            }

            serializer.SetDirectory(
                inDirectory != null && ApplicationContext.Current.DirectoryHelper.DirectoryExists(inDirectory)
                    ? inDirectory
                    : inSerializableToFile.Directory);
            serializer.SetFilename(inSerializableToFile.Filename);
            serializer.Serialization = inSerializableToFile.Format;
            serializer.ObjectType = typeof(T);

            return serializer;
        }

        /// <summary>
        /// Uses the object's own directory and file name only; the directory override accepted by
        /// load and save does not apply here.
        /// </summary>
        public static string GetFile<T>(this ISerializableToFile<T> inSerializableToFile)
        {
            if (inSerializableToFile == null)
            {
                return null;
            }

            return inSerializableToFile.Format.GetFile(inSerializableToFile.Directory, inSerializableToFile.Filename);
        }
    }
}
