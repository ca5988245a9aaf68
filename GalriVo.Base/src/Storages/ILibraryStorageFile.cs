namespace GalriVo.Base.Storages
{
    /// <summary>
    /// Storage file that is backed by a library asset.
    /// </summary>
    public interface ILibraryStorageFile : ILibraryStorageItem, IStorageFile
    {
    }
}
