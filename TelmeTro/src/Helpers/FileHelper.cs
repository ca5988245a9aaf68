/*
 * Wraps System.IO.File and FileInfo behind IFileHelper for existence checks, deletion, opening
 * streams and reading size and UTC last-write time. Async variants run synchronously and return
 * completed tasks. Callers own and must dispose the returned streams.
 */
using GalriVo.Core.RW;
using GalriVo.Core.Helpers;
using System.IO;
using System.Threading.Tasks;

namespace TelmeTro.Helpers
{
    internal class FileHelper : IFileHelper
    {
        public bool FileExists(string inFile) => File.Exists(inFile);
        public Task<bool> FileExistsAsync(string inFile) => Task.FromResult(File.Exists(inFile));
        public void FileDelete(string inFile) => File.Delete(inFile);
        /// <summary>
        /// Task.FromResult(0) serves as an already completed Task once the delete has finished.
        /// </summary>
        public Task FileDeleteAsync(string inFile) { File.Delete(inFile); return Task.FromResult(0); }
        public Stream FileRead(string inFile) => File.OpenRead(inFile);
        public Task<Stream> FileReadAsync(string inFile) => Task.FromResult<Stream>(File.OpenRead(inFile));
        /// <summary>
        /// With inCreateFile true, FileMode.Create makes a new file or truncates an existing one.
        /// With false, FileMode.Open requires the file to exist and keeps its contents.
        /// </summary>
        public Stream FileWrite(string inFile, bool inCreateFile) => File.Open(inFile, inCreateFile ? FileMode.Create : FileMode.Open);
        public Task<Stream> FileWriteAsync(string inFile, bool inCreateFile) => Task.FromResult<Stream>(File.Open(inFile, inCreateFile ? FileMode.Create : FileMode.Open));

        public FileProperties GetProperties(string inFile)
        {
            FileInfo lFileInfo = new FileInfo(inFile);
            // A missing file gives FileProperties.Empty instead of an exception.
            if (!lFileInfo.Exists)
            {
                return FileProperties.Empty;
            }

            return new FileProperties { Size = lFileInfo.Length, LastModification = lFileInfo.LastWriteTimeUtc };
        }

        public Task<FileProperties> GetPropertiesAsync(string inFile)
        {
            FileInfo lFileInfo = new FileInfo(inFile);
            if (!lFileInfo.Exists)
            {
                return Task.FromResult(FileProperties.Empty);
            }

            return Task.FromResult(new FileProperties { Size = lFileInfo.Length, LastModification = lFileInfo.LastWriteTimeUtc });
        }
    }
}
