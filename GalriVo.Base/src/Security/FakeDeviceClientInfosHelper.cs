/*
 * Implements IDeviceClientInfosHelper with every property getter returning null, so callers get no
 * friendly name, id, operating system or user name for the client device.
 */
using GalriVo.Core.Helpers;

namespace GalriVo.Base.Security
{
    /// <summary>
    /// Helper qui organise les informations du device du client.
    /// </summary>
    internal sealed class FakeDeviceClientInfosHelper : IDeviceClientInfosHelper
    {
        public string FriendlyName
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike StaticDeviceClientInfosHelper, even the id is never set.
        /// </summary>
        public string Id
        {
            get
            {
                return null;
            }
        }

        public string OperatingSystem
        {
            get
            {
                return null;
            }
        }

        public string UserName
        {
            get
            {
                return null;
            }
        }
    }
}
