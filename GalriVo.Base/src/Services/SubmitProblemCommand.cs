using System;
using System.Threading.Tasks;

using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Data;
using GalriVo.Base.Editables;
using GalriVo.Base.Properties;
using GalriVo.Core.Data;

namespace GalriVo.Base.Services
{
    ///<summary>
    /// A command to submit a problem.
    ///</summary>
    public sealed class SubmitProblemCommand : Command
    {
        #region Command Implementation

        ///<summary>
        /// Gets the command title.
        /// This is a localized string.
        ///</summary>
        public override string Title
        {
            get
            {
                return Resources.Command_SubmitProblem;
            }
        }

        ///<summary>
        /// Gets the command tooltip.
        /// This is a localized string.
        ///</summary>
        public override string ToolTip
        {
            get
            {
                return Resources.Command_SubmitProblem_Tooltip;
            }
        }

        ///<summary>
        /// Gets the command speech.
        /// This is a localized string.
        ///</summary>
        public override string Speech
        {
            get
            {
                return Resources.Command_SubmitProblem_Speech;
            }
        }

        ///<summary>
        /// Gets the command help identifier.
        ///</summary>
        public override string HelpId
        {
            get
            {
                return "8790AFC4-1185-4292-B36A-5D6A24734C19";
            }
        }

        ///<summary>
        /// Gets the command image resource name.
        ///</summary>
        public override string ImageResourceName
        {
            get
            {
                return "GalriVo.Base.Images.submit.problem";
            }
        }

        ///<summary>
        /// Creates a new command.
        ///</summary>
        public SubmitProblemCommand()
            : base(typeof(SubmitProblemCommand).FullName, "Command_Category_Feedback")
        {
        }

        public SubmitProblemCommand(SubmitProblemCommand inSubmitProblemCommand)
            : base(inSubmitProblemCommand)
        {
        }

        /// <summary>
        /// Fills the command context.
        /// </summary>
        /// <param name="inContext">The context to fill.</param>
        protected override void FillContext(ICommandContext inContext)
        {
            // Each run starts from a fresh, empty Problem that Invoke then edits.
            inContext.Parameter = new Problem();
            base.FillContext(inContext);
        }

        /// <summary>
        /// Invokes the command.
        /// The invocation is guaranteed not to happen at the same time an Undo or Redo is in progress.
        /// The caller is responsible for catching any exception raised by the command.
        /// </summary>
        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            var lProblem = inContext.Parameter as Problem;

            if (lProblem == null)
            {
                return CommandReturns.Cancel;
            }
            // The editor result (for example Cancel) becomes the command result, which decides
            // whether Accept runs.
            return lProblem.Edit(inContext);
        }

        ///<summary>
        /// Accepts changes made in the command.
        ///</summary>
        ///<param name="inContext">
        /// The context for this command.
        ///</param>
        public override CommandReturns Accept(ICommandContext inContext)
        {
            var lProblem = inContext.Parameter as Problem;

            if (lProblem == null)
            {
                return CommandReturns.Cancel;
            }

            // Sending runs in the background so the UI is not blocked; the outcome reaches the
            // user only through a notification, and an exception thrown inside the task is not
            // observed here.
            Task.Run(() =>
                {
                    // Actually sends the problem
                    var lResult = ApplicationContext.Current.AnalyticsService.SubmitProblem(lProblem.Data);

                    // Notifies the user the problem was submitted
                    var lNotificationData = new NotificationData(Resources.Command_SubmitProblem, lResult ? String.Format(Resources.Command_SubmitProblem_Success, ApplicationContext.Current.ProductName) : Resources.Command_SubmitProblem_Fail, lResult ? NotificationLevel.Information : NotificationLevel.Error, NotificationRetention.NumberOfDays) { Identifier = Guid.NewGuid() };
                    ApplicationContext.Current.NotificationsService.Notify(lNotificationData);
                });

            // Ok is returned immediately and means the send was started, not that it succeeded.
            return CommandReturns.Ok;
        }

        ///<summary>
        /// Determines whether the command can be executed in its current state.
        ///</summary>
        ///<param name="inParameter">
        /// Data used by the command. If the command does not require data to be passed, 
        /// this object can be set to null.
        ///</param>
        ///<returns>
        /// true if this command can be executed; otherwise, false.
        ///</returns>
        public override bool CanExecute(object inParameter)
        {
            // Also requires a file dialog to be available, presumably for attachments chosen while
            // editing.
            return ApplicationContext.Current.AnalyticsService != null && ApplicationContext.OpenFileDialog != null && base.CanExecute(inParameter);
        }

        /// <summary>
        /// Gets the command options.
        /// </summary>
        public override CommandOptions Options
        {
            get
            {
                return CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportNavigation;
            }
        }

        #endregion

        /// <summary>
        /// Gets the name of the help topic for the function currently being invoked or null if not available.
        /// </summary>
        protected override string GetSoftwareFeature()
        {
            return "Feedback";
        }
    }
}
