/*
 * Walks an ordered chain of command steps that follow a root command, using ExecutionLevel as the
 * cursor. The cursor starts at -1, so the first GetNextCommandToExecute lands on index 0.
 */
using System;

using GalriVo.Base.Context;

namespace GalriVo.Base.Commands
{
	public sealed class NextCommand
	{
		public readonly ICommand RootCommand;
		public readonly NextCommandArgs[] Args;
		public Int32 ExecutionLevel { get; private set; }

		public NextCommand(ICommand inCommmand, params NextCommandArgs[] inArray)
		{
			ExecutionLevel = -1;
			RootCommand = inCommmand;
			Args = inArray;
		}

		/// <summary>
		/// Before the first advance the cursor is -1, so reading Current throws.
		/// </summary>
		public NextCommandArgs Current { get { return Args[ExecutionLevel]; } }
		public Boolean HasNext { get { return ExecutionLevel + 1 < Args.Length; } }
		public NextCommandArgs Next
		{
			get
			{
				if (!HasNext) return null;
				return Args[ExecutionLevel + 1];
			}
		}

		public NextCommandArgs GetNextCommandToExecute(out ICommand outCommand)
		{
			outCommand = null;
			if (!HasNext)
				return null;
			// The cursor advances only when a step remains. At the end, the method returns null
			// and sets the out command to null.
			var commandArgs = Args[++ExecutionLevel];
			outCommand = ApplicationContext.Current.CommandFactory.Get(commandArgs.CommandType);
			return commandArgs;
		}
	}
}
