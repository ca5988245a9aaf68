using GalriVo.Base.Context;
using System;

namespace GalriVo.Base.Commands
{
    /// <summary>
    /// Defines a command that terminate the current command with true value and executes it again, for example, to take another new point when drawing another is bad geometries
    /// </summary>
    /// <seealso cref="ICommand" />
    /// <seealso cref="Command{CommandParameters}" />
    public class AcceptCurrentCmdAndRerunCommand : AcceptCurrentCmdCommand
    {
        /// <summary>
        /// Gets the displayed title of the command.
        /// </summary>
        public override string Title => GalriVo.Base.Properties.Resources.Command_AcceptCurrentCmdAndRerun_Title;

        /// <summary>
        /// Gets the displayed tooltip of the command.
        /// </summary>
        public override string ToolTip => GalriVo.Base.Properties.Resources.Command_AcceptCurrentCmdAndRerun_ToolTip;

        /// <summary>
        /// Gets the speech associated to the command.
        /// </summary>
        public override string Speech => string.Empty;

        /// <summary>
        /// Gets the name of an embedded image to be retrieved via
        /// <see cref="EmbeddedImageReader"/>.
        /// </summary>
        public override string ImageResourceName => "GalriVo.Base.Images.ok.rerun";

        /// <summary>
        /// Initializes a new instance of the <see cref="AcceptCurrentCmdAndRerunCommand"/> class.
        /// </summary>
        public AcceptCurrentCmdAndRerunCommand()
            : base(typeof(AcceptCurrentCmdAndRerunCommand).FullName, "Command_Category_Sytem")
        {
            // This command has no keyboard shortcut.
            this.Shortcut = Keys.None;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AcceptCurrentCmdAndRerunCommand"/> class.
        /// </summary>
        /// <param name="inCurrentCmdTerminateCommand">A command from which to take the values to set the properties.</param>
        public AcceptCurrentCmdAndRerunCommand(AcceptCurrentCmdAndRerunCommand inCurrentCmdTerminateCommand)
            : base(inCurrentCmdTerminateCommand)
        {
            // The copy constructor also clears the shortcut, whatever the source command had.
            this.Shortcut = Keys.None;
        }

        /// <summary>
        /// The criteria to decide if the command can be executed or not.
        /// </summary>
        /// <param name="inParameter">The command parameter.</param>
        /// <returns>Value indicating whether the command can be executed or not.</returns>
        public override bool CanExecute(object inParameter)
        {
            // Rerunning needs a command that is currently running.
            ICommand currCommand = ApplicationContext.Current.CommandNavigator.CurrentCommmand;
            if (currCommand == null)
            {
                return false;
            }

            // Only commands that declare SupportRerun can be accepted and run again.
            if (!currCommand.Options.Contains(CommandOptions.SupportRerun))
            {
                return false;
            }

            // The base command's rules still apply once the rerun checks pass.
            return base.CanExecute(inParameter);
        }


        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            // The command and its original parameter are captured before the base call accepts the
            // current command.
            var cmdNavigator = ApplicationContext.Current.CommandNavigator;
            var rerunCommand = cmdNavigator.CurrentCommmand;
            var rerunParameter = cmdNavigator.CurrentCommmandContext.OriginalParameter;

            // The base call runs before the rerun values are set, and its result is returned
            // unchanged.
            var executeReturn = base.Invoke(inContext);

            // The rerun target is stored on the context.
            inContext.RerunCommand = rerunCommand;
            inContext.RerunParameter = rerunParameter;

            return executeReturn;
        }
    }
}
