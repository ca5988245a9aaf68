/*
 * Writes security log entries through the current application context's log service, and every
 * entry is tagged with one fixed area id.
 */
using System;
using GalriVo.Core.Logs;
using GalriVo.Base.Context;
using GalriVo.Security.Properties;

namespace GalriVo.Security
{
  public static class LogHelper
  {
        public static readonly Guid LogAreaSecurity = new Guid("5B69E4D1-5880-407C-8D60-5EB3B8C6938E");
        public static readonly string LogAreaSecurityFriendlyName = Resources.Security_Security;

       
        public static void Log(string inTitle, string inMessage, LogType inType)
        {
            ApplicationContext.Current.LogService.Log(LogAreaSecurity, inTitle, inMessage, inType);
        }
        /// <summary>
        /// Logs only when inOk is false, and always as a warning.
        /// </summary>
        public static void Assert(bool inOk, string inTitle, string inMessage)
        {
            if (!inOk)
                ApplicationContext.Current.LogService.Log(LogAreaSecurity, inTitle, inMessage, LogType.Warning);
        }
        /// <summary>
        /// Logs the exception's full ToString text, with its type, message and stack trace, as a
        /// warning.
        /// </summary>
        public static void Exception(string inTitle, Exception inException)
        {
            ApplicationContext.Current.LogService.Log(LogAreaSecurity, inTitle, inException.ToString(), LogType.Warning);
        }
    }
}
