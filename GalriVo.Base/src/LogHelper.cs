using GalriVo.Base.Context;
using GalriVo.Core.Logs;
using System;

namespace GalriVo.Base
{
    /// <summary>
    /// Static class which helps you to use the with the application log service and provides shortcut methods. 
    /// </summary>
    public static class LogHelper
    {
        /// <summary>
        /// The unique identification constant of base loging area.
        /// </summary>
        public static readonly Guid LogAreaBase = new Guid("B62418D5-3C3B-4583-98E6-020482AE0F92");

        /// <summary>
        /// The unique identification constant of base loging area friendly name. 
        /// This is the value that may be localized.
        /// </summary>
        public static readonly string LogAreaBaseFriendlyName = Properties.Resources.Base_Base;

        #region Methods

        /// <summary>
        /// Log a message to the application log service. The type must have one of the following values:
        /// <see cref="LogType.None"/> <see cref="LogType.Critical"/>
        /// <see cref="LogType.Error"/> <see cref="LogType.Warning"/>
        /// <see cref="LogType.Info"/>
        /// </summary>
        /// <param name="inTitle">The title of the logging message.</param>
        /// <param name="inMessage">The content of the logging message (can be null if not necessary).</param>
        /// <param name="inType">Any non aggregate log type.</param>
        public static void Log(string inTitle, string inMessage, LogType inType)
        {
            // Every message from this helper goes under the base log area.
            ApplicationContext.Current.LogService.Log(LogAreaBase, inTitle, inMessage, inType);
        }

        /// <summary>
        /// Log an information message to the application log service.
        /// </summary>
        /// <param name="inTitle">The title of the logging message.</param>
        /// <param name="inMessage">The content of the logging message (can be null if not necessary).</param>
        public static void Log(string inTitle, string inMessage)
        {
            Log(inTitle, inMessage, LogType.Info);
        }

        /// <summary>
        /// Assert condition and log a message if false to the application log service.
        /// </summary>
        /// <param name="inOk">Any boolean, if true, nothing is log.</param>
        /// <param name="inTitle">The title of the logging message.</param>
        /// <param name="inMessage">The content of the logging message (can be null if not necessary).</param>
        public static void Assert(bool inOk, string inTitle, string inMessage)
        {
            // A failed assertion is logged as an error and nothing is thrown, so execution
            // continues.
            if (!inOk)
                ApplicationContext.Current.LogService.Log(LogAreaBase, inTitle, inMessage, LogType.Error);
        }

        /// <summary>
        /// Log an exception to the application log service.
        /// </summary>
        /// <param name="inTitle">The title of the logging message.</param>
        /// <param name="inException">The exception to log.</param>
        public static void Exception(string inTitle, Exception inException)
        {
            // A null exception throws NullReferenceException here, before anything is logged.
            ApplicationContext.Current.LogService.Log(LogAreaBase, inTitle, inException.ToString(), LogType.Error);
        }

        #endregion
    }
}
