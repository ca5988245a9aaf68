using System;

namespace GalriVo.RW.WavefrontObj
{
    /// <summary>
    /// Base class for exceptions thrown by AssetArchiveHandlers
    /// </summary>
    [Serializable]
    public abstract class AssetException : Exception
    {
        /// <summary>
        /// Only derived types can be created, and no message is passed to Exception.
        /// </summary>
        protected AssetException() { }
    }

    /// <summary>
    /// Exception thrown when there is no asset archive handler capable of handling
    /// a given name
    /// </summary>
    [Serializable]
    public class AssetHandlerNotFoundException : AssetException
    {
        public readonly IAssetArchiveHandler Handler;
        public readonly string ResourceName;

        public AssetHandlerNotFoundException(IAssetArchiveHandler inHandler, string inResourceName)
        {
            this.Handler = inHandler;
            this.ResourceName = inResourceName;
        }

        public override string ToString()
        {
            // Message is left at its default. Details about the failure are only available through
            // ToString.
            return String.Format("[{0}:{1}]", this.Handler.ToString(), this.ResourceName);
        }
    }

    /// <summary>
    /// Exception thrown when an asset archive handler throws an exception while attempting to
    /// load an asset
    /// </summary>
    [Serializable]
    public class AssetHandlerLoadException : AssetException
    {
        public readonly IAssetArchiveHandler Handler;
        public readonly string ResourceName;
        public readonly Exception BaseException;

        public AssetHandlerLoadException(IAssetArchiveHandler inHandler, string inResourceName, Exception inBaseException)
        {
            this.Handler = inHandler;
            this.ResourceName = inResourceName;
            this.BaseException = inBaseException;
        }

        public override string ToString()
        {
            // The inner exception is kept as a field, not as InnerException, so tools that walk
            // InnerException will not see it.
            return String.Format("[{0}:{1} threw Exception {2}]", this.Handler.ToString(), this.ResourceName, this.BaseException.ToString());
        }
    }
}
