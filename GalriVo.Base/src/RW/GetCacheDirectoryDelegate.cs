using GalriVo.Base.Storages;

namespace GalriVo.Base.RW
{
    /// <summary>
    /// Gets the cache directory method delegate.
    /// </summary>
    public delegate string GetCacheDirectoryDelegate();
}
