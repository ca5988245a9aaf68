using Grpc.Core;

using Google.Protobuf;

using GalriVo.Base.Helpers;

using TelmeTroKernel.Context;

namespace TelmeTro
{
    /// <summary>
    /// Connected storage service.
    /// </summary>
    public class ConnectedStorageService : GalriVo.Base.BaseConnectedStorageService
    {
        #region Ctor

        /// <summary>
        /// Constructor.
        /// </summary>
        public ConnectedStorageService()
            : base(new TelmeTroKernel.Helpers.StorageHelper(), ApplicationContext.Current.ConnectionManager)
        {                     
        }

        #endregion
    }
}
