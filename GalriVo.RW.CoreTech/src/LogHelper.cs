/*
 * Sends all logging from the CoreTech reader to the application's log service under one fixed area
 * id, so its entries can be filtered together.
 */
using System;
using GalriVo.Base.Context;
using GalriVo.Core.Logs;

namespace GalriVo.RW.CoreTech;

public static class LogHelper
{
	public static readonly Guid LogAreaRwCoreTech = new ( "{800A9F2D-E59A-4C63-BA5D-35E53DA52651}" );
	public static readonly string LogAreaRwCoreTechFriendlyName = "CoreTech_CoreTech";

	public static void Log( string inTitle, string inMessage, LogType inType )
	{
		ApplicationContext.Current.LogService.Log( LogAreaRwCoreTech, inTitle, inMessage, inType );
	}

	public static void Log( string inTitle, string inMessage, LogType inType, object inContext )
	{
		ApplicationContext.Current.LogService.Log( LogAreaRwCoreTech, inTitle, inMessage, inType, inContext );
	}

	public static void Assert( bool inOk, string inTitle, string inMessage )
	{
		// Logs an error only when the condition is false. It never throws, so execution continues
		// past a failed check.
		if ( !inOk )
			ApplicationContext.Current.LogService.Log( LogAreaRwCoreTech, inTitle, inMessage, LogType.Error );
	}

	public static void Exception( string inTitle, Exception inException )
	{
		// ToString keeps the exception type, message and stack trace, including any inner
		// exceptions, in the logged text.
		ApplicationContext.Current.LogService.Log( LogAreaRwCoreTech, inTitle, inException.ToString(), LogType.Error );
	}
}
