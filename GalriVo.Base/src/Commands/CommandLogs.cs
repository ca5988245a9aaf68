/*
 * Holds the fixed log area identifier and localized display name used for command logging.
 */
using System;

namespace GalriVo.Base.Commands
{
	public static class CommandLogs
	{
		public static readonly Guid LogArea = new Guid("5B9E8443-5D95-4A0D-B6B4-2F78B3A27945");

		public static readonly String LogAreaFriendlyName = Properties.Resources.Command_Command;
	}
}
