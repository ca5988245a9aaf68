/*
 * Checks, deletes, reads, writes and inspects single files, each in a blocking and a
 * Task-returning form. Read and write hand back a Stream, and write also takes inCreateFile.
 */
using GalriVo.Core.Helpers;
using System.Threading.Tasks;

namespace GalriVo.Core.RW
{
    public interface IFileHelper : IHelper
    {
		bool FileExists(string inFile);
		Task<bool> FileExistsAsync(string inFile);

		void FileDelete(string inFile);
		Task FileDeleteAsync(string inFile);

		System.IO.Stream FileRead(string inFile);
		Task<System.IO.Stream> FileReadAsync(string inFile);

		System.IO.Stream FileWrite(string inFile, bool inCreateFile);
		Task<System.IO.Stream> FileWriteAsync(string inFile, bool inCreateFile);

		FileProperties GetProperties(string inFile);
		Task<FileProperties> GetPropertiesAsync(string inFile);
    }
}
