using GalriVo.Core.Helpers;

namespace GalriVo.Base.Net
{
    /// <summary>
    /// IP Address helper interface
    /// </summary>
    public interface IIpAddressHelper : IHelper
    {
        /// <summary>
        /// Get local ip address
        /// </summary>
        /// <returns></returns>
        string GetLocalIp();
    }
}
