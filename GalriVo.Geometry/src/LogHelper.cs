using System;
using GalriVo.Base.Context;
using GalriVo.Geometry.Properties;
using GalriVo.Core.Logs;

namespace GalriVo.Geometry
{
	/// <summary>
	/// This class helps to log in the Log service.
	/// </summary>
	public static class LogHelper
	{
		/// <summary>
		/// Unique identifier of the Log Area. It is advised that external modules requiring to log into this area, keep a direct reference to this identifier. 
		/// </summary>
		public static readonly Guid LogAreaGeometry = new Guid("C57D6CC8-83A4-419D-9101-A365B9E435F2");
		/// <summary>
		/// The Log Area friendly name. It is not advised for external modules to keep direct references to this field. Prefer instead the usage of the LogAreaGeometry.
		/// </summary>
		public static readonly string LogAreaGeometryFriendlyName = Resources.Geometry_Geometry;

		/// <summary>
		/// Logs a message, given its title, data and type.
		/// </summary>
		/// <param name="inTitle">The message title.</param>
		/// <param name="inMessage">The message.</param>
		/// <param name="inType">The message type.</param>
		public static void Log(string inTitle, string inMessage, LogType inType)
		{
			// Every message goes to the area identified by LogAreaGeometry, so entries from this
			// module are grouped together.
			ApplicationContext.Current.LogService.Log(LogAreaGeometry, inTitle, inMessage, inType);
		}

		/// <summary>
		/// Logs a message, given its title, data and type.
		/// </summary>
		/// <param name="inTitle">The message title.</param>
		/// <param name="inMessage">The message.</param>
		/// <param name="inType">The message type.</param>
		/// <param name="inContext">The context (?).</param>
		public static void Log(string inTitle, string inMessage, LogType inType, object inContext)
		{
			ApplicationContext.Current.LogService.Log(LogAreaGeometry, inTitle, inMessage, inType, inContext);
		}

		/// <summary>
		/// Asserts given if given boolean variable is True.
		/// </summary>
		/// <param name="inOk">Boolean variable.</param>
		/// <param name="inTitle">The message title.</param>
		/// <param name="inMessage">The message.</param>
		public static void Assert(bool inOk, string inTitle, string inMessage)
		{
			if (!inOk)
			{
				// Nothing is thrown here. A failed check is only logged as an error, and execution
				// continues.
				ApplicationContext.Current.LogService.Log(LogAreaGeometry, inTitle, inMessage, LogType.Error);
			}
		}

		/// <summary>
		/// Logs a .NET exception given its title.
		/// </summary>
		/// <param name="inTitle">The message title.</param>
		/// <param name="inException">The exception to be logged.</param>
		public static void Exception(string inTitle, Exception inException)
		{
			// The full ToString output is logged, so the message includes the stack trace and any
			// inner exceptions.
			ApplicationContext.Current.LogService.Log(LogAreaGeometry, inTitle, inException.ToString(), LogType.Error);
		}
	}
}
