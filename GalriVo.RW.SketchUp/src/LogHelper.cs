using System;
using GalriVo.Base.Context;
using GalriVo.Core.Logs;

namespace GalriVo.RW.SketchUp
{
	/// <summary>
	/// Helper for SketchUp readings.
	/// </summary>
	public static class LogHelper
	{
		/// <summary>
		/// The log area for SketchUps.
		/// </summary>
		public static readonly Guid LogAreaGeometry = new Guid( "20AB8207-1275-43DE-998B-E3FA7AFD2CF1" );
		/// <summary>
		/// The log area friend name.
		/// </summary>
		public static readonly string LogAreaGeometryFriendlyName = "SketchUp_SketchUp";

		#region Log

		/// <summary>
		/// Log.
		/// </summary>
		/// <param name="inTitle">
		/// The title.
		/// </param>
		/// <param name="inMessage">
		/// The message.
		/// </param>
		/// <param name="inType">
		/// The log type.
		/// </param>
		public static void Log( string inTitle, string inMessage, LogType inType )
		{
			// Every entry is filed under LogAreaGeometry, so all messages from this plug-in share
			// one area that can be filtered as a group.
			ApplicationContext.Current.LogService.Log( LogAreaGeometry, inTitle, inMessage, inType );
		}

		/// <summary>
		/// Log.
		/// </summary>
		/// <param name="inTitle">
		/// The title.
		/// </param>
		/// <param name="inMessage">
		/// The message.
		/// </param>
		/// <param name="inType">
		/// The log type.
		/// </param>
		/// <param name="inContext">
		/// The context.
		/// </param>
		public static void Log( string inTitle, string inMessage, LogType inType, Object inContext )
		{
			// Same as the overload above, but the context object travels with the entry to the log
			// service.
			ApplicationContext.Current.LogService.Log( LogAreaGeometry, inTitle, inMessage, inType, inContext );
		}

		#endregion

		/// <summary>
		/// Assert
		/// </summary>
		/// <param name="inOk">
		/// Condition.
		/// </param>
		/// <param name="inTitle">
		/// The title.
		/// </param>
		/// <param name="inMessage">
		/// The message.
		/// </param>
		public static void Assert( bool inOk, string inTitle, string inMessage )
		{
			// Nothing is logged when the condition holds; a failed check writes an Assert entry
			// and never throws, so the caller keeps running.
			if ( !inOk )
			{
				ApplicationContext.Current.LogService.Log( LogAreaGeometry, inTitle, inMessage, LogType.Assert );
			}
		}
	}
}
