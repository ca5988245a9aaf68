using GalriVo.Core.Helpers;
using System.Threading.Tasks;

namespace GalriVo.Base.RW
{
    /// <summary>
    /// Defines a serializer object.
    /// </summary>
    public interface ISerializer : ISerializationHelper
    {
        /// <summary>
        /// Gets the file.
        /// </summary>
        string File { get; }

        /// <summary>
        /// Sets the directory.
        /// </summary>
        /// <param name="inDirectory">The directory.</param>
        void SetDirectory(string inDirectory);

        /// <summary>
        /// Sets the filename.
        /// </summary>
        /// <param name="inFilename">The filename.</param>
        void SetFilename(string inFilename);

        /// <summary>
        /// Loads the object.
        /// </summary>
        /// <returns>System.Object.</returns>
        object Load();

        /// <summary>
        /// Loads the object into a generic type T.
        /// </summary>
        /// <typeparam name="T">Type of the object.</typeparam>
        /// <returns>T.</returns>
        T Load<T>();

        /// <summary>
        /// Saves the specified object.
        /// </summary>
        /// <param name="inObject">The object to save.</param>
        /// <returns>A boolean representing operation success.</returns>
        bool Save(object inObject);

        /// <summary>
        /// Saves the specified object..
        /// </summary>
        /// <param name="inObject">The object to save.</param>
        /// <returns>A boolean representing operation success..</returns>
        Task<bool> SaveAsync(object inObject);
    }
}
