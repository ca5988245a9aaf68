/*
 * Sends log entries for the network area to the application's current log service, tagging each
 * entry with the fixed area Guid below. Each method looks the service up through
 * ApplicationContext.Current at call time instead of caching it.
 */
using System;
using GalriVo.Core.Logs;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Network.Properties;

namespace GalriVo.Network
{
    public static class LogHelper
    {
        public static readonly Guid LogAreaNetwork = new Guid("04033488-8F0F-4596-BA6D-589202EBA415");
        public static readonly string LogAreaNetworkFriendlyName = Resources.Network_Network;

        #region Public Static Methods

        public static void Log(string inTitle, string inMessage, LogType inType)
        {
            ILogService logService = ApplicationContext.Current.LogService;
            logService.Log(LogAreaNetwork, inTitle, inMessage, inType);
        }

        /// <summary>
        /// Writes nothing when the condition holds; a failed check is logged as an Error entry.
        /// </summary>
        public static void Assert(bool inOk, string inTitle, string inMessage)
        {
            if (!inOk)
            {
                ILogService logService = ApplicationContext.Current.LogService;
                logService.Log(LogAreaNetwork, inTitle, inMessage, LogType.Error);
            }
        }

        /// <summary>
        /// The exception's full ToString text, stack trace included, becomes the message, always at
        /// Error level.
        /// </summary>
        public static void Exception(string inTitle, Exception inException)
        {
            ILogService logService = ApplicationContext.Current.LogService;
            logService.Log(LogAreaNetwork, inTitle, inException.ToString(), LogType.Error);
        }

        #endregion
    }
}
