/*
 * Carries a terminated command, its return code and its result object to event handlers; all three
 * fields are readonly.
 */
using System;

namespace GalriVo.Base.Commands
{
	public class CommandTerminatedEventArgs : EventArgs
	{
		public readonly ICommand Command;
		public readonly CommandReturns Returns;
		public readonly Object Result;

		public CommandTerminatedEventArgs(ICommand inCommand,  CommandReturns inReturns, Object inResult)
		{
			Command = inCommand;
			Returns = inReturns;
			Result = inResult;
		}
	}
}
