/*
 * Sends log messages to the application log service, tagged with this module's fixed log area
 * GUID. Every entry written here can then be grouped under that area.
 */
using System;
using GalriVo.Base.Context;
using GalriVo.Core.Logs;

namespace GalriVo.RW.Fbx
{
    public static class LogHelper
    {
        public static readonly Guid LogAreaGeometry = new Guid("A59C28E2-474D-4080-9048-8E31711413BF");
        /// <summary>
        /// Display name for the log area above.
        /// </summary>
        public static readonly String LogAreaGeometryFriendlyName = "Fbx";

        public static void Log(string inTitle, string inMessage, LogType inType)
        {
            ApplicationContext.Current.LogService.Log(LogAreaGeometry, inTitle, inMessage, inType);
        }

        public static void Log(string inTitle, string inMessage, LogType inType, object inContext)
        {
            ApplicationContext.Current.LogService.Log(LogAreaGeometry, inTitle, inMessage, inType, inContext);
        }

        /// <summary>
        /// Logs an error only when inOk is false. It does not throw, so execution continues after a
        /// failed check.
        /// </summary>
        public static void Assert(bool inOk, string inTitle, string inMessage)
        {
            if (!inOk) { ApplicationContext.Current.LogService.Log(LogAreaGeometry, inTitle, inMessage, LogType.Error); }
        }

        /// <summary>
        /// Logs the exception's full ToString text, including its stack trace, as an error.
        /// </summary>
        public static void Exception(string inTitle, Exception inException)
        {
            ApplicationContext.Current.LogService.Log(LogAreaGeometry, inTitle, inException.ToString(), LogType.Error);
        }
    }
}
