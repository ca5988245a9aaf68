using System.IO;

namespace GalriVo.RW.WavefrontObj
{
    /// <summary>
    /// Gives the resources an OBJ file names (its "mtllib" material libraries) by name.
    /// </summary>
    public interface IAssetArchiveHandler
    {
        /// <summary>
        /// Opens the named resource; throws AssetHandlerNotFoundException when there is none of
        /// that name and AssetHandlerLoadException when it cannot be opened.
        /// </summary>
        Stream Load(string inResourceName);
    }

    /// <summary>
    /// Gives the files of one folder (the folder of the OBJ file being read).
    /// </summary>
    public sealed class DirectoryAssetArchiveHandler : IAssetArchiveHandler
    {
        private readonly string directory;

        public DirectoryAssetArchiveHandler(string inDirectory)
        {
            directory = inDirectory;
        }

        public Stream Load(string inResourceName)
        {
            var path = Path.Combine(directory, inResourceName);
            if (!File.Exists(path))
                throw new AssetHandlerNotFoundException(this, inResourceName);

            try
            {
                return File.OpenRead(path);
            }
            catch (System.Exception e)
            {
                throw new AssetHandlerLoadException(this, inResourceName, e);
            }
        }

        public override string ToString()
        {
            return directory;
        }
    }
}
