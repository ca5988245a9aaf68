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
    /// A command to submit a request.
    ///</summary>
    public sealed class SubmitRequestCommand : Command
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
                return Resources.Command_SubmitRequest;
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
                return Resources.Command_SubmitRequest_Tooltip;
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
                return Resources.Command_SubmitRequest_Speech;
            }
        }

        ///<summary>
        /// Gets the command help identifier.
        ///</summary>
        public override string HelpId
        {
            get
            {
                return "58826CD4-4BBF-43D1-A128-AAFF70AE7D32";
            }
        }

        ///<summary>
        /// Gets the command image resource name.
        ///</summary>
        public override string ImageResourceName
        {
            get
            {
                return "GalriVo.Base.Images.submit.request";
            }
        }

        ///<summary>
        /// Creates a new command.
        ///</summary>
        public SubmitRequestCommand()
            : base(typeof(SubmitRequestCommand).FullName, "Command_Category_Feedback")
        {
        }

        public SubmitRequestCommand(SubmitRequestCommand inSubmitRequestCommand)
            : base(inSubmitRequestCommand)
        {
        }

        /// <summary>
        /// Fills the command context.
        /// </summary>
        /// <param name="inContext">The context to fill.</param>
        protected override void FillContext(ICommandContext inContext)
        {
            // Each run starts from a fresh, empty Request that Invoke then edits.
            inContext.Parameter = new Request();
            base.FillContext(inContext);
        }

        /// <summary>
        /// Invokes the command.
        /// The invocation is guaranteed not to happen at the same time an Undo or Redo is in progress.
        /// The caller is responsible for catching any exception raised by the command.
        /// </summary>
        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            var lRequest = inContext.Parameter as Request;

            if (lRequest == null)
            {
                return CommandReturns.Cancel;
            }
            // The editor result (for example Cancel) becomes the command result, which decides
            // whether Accept runs.
            return lRequest.Edit(inContext);
        }

        ///<summary>
        /// Accepts changes made in the command.
        ///</summary>
        ///<param name="inContext">
        /// The context for this command.
        ///</param>
        public override CommandReturns Accept(ICommandContext inContext)
        {
            var lRequest = inContext.Parameter as Request;

            if (lRequest == null)
            {
                return CommandReturns.Cancel;
            }

            // Sending runs in the background so the UI is not blocked; the outcome reaches the
            // user only through a notification, and an exception thrown inside the task is not
            // observed here.
            Task.Run(() =>
                {
                    // Actually sends the request
                    var lResult = ApplicationContext.Current.AnalyticsService.SubmitRequest(lRequest.Data);

                    // Notifies the user the request was submitted
                    var lNotificationData = new NotificationData(Resources.Command_SubmitRequest, lResult ? String.Format(Resources.Command_SubmitRequest_Success, ApplicationContext.Current.ProductName) : Resources.Command_SubmitRequest_Fail, lResult ? NotificationLevel.Information : NotificationLevel.Error, NotificationRetention.NumberOfDays) { Identifier = Guid.NewGuid() };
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
