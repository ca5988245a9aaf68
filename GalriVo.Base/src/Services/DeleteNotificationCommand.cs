using System;
using System.ComponentModel;

using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Data;
using GalriVo.Base.Properties;

namespace GalriVo.Base.Services
{
    ///<summary>
    /// A command to delete a notification.
    ///</summary>
    public sealed class DeleteNotificationCommand : Command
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
                return Resources.Command_Notifications_Delete;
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
                return Resources.Command_Notifications_Delete;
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
                return Resources.Command_Notifications_Delete_Speech;
            }
        }

        ///<summary>
        /// Gets the command image resource name.
        ///</summary>
        public override string ImageResourceName
        {
            get
            {
                return "GalriVo.Base.Images.notifications";
            }
        }

        ///<summary>
        /// Creates a new command.
        ///</summary>
        public DeleteNotificationCommand()
            : base(typeof(DeleteNotificationCommand).FullName, "Command_Category_Sytem")
        {
            // Subscribes to the shared notifications service so the enabled state follows the
            // pending count; the handler is never unsubscribed here, so the service keeps this
            // command alive.
            ApplicationContext.Current.NotificationsService.PropertyChanged += NotificationsServiceOnPropertyChanged;
        }

        /// <summary>
        /// Copy constructor; unlike the default constructor it does not subscribe to the service,
        /// so a copy does not raise CanExecuteChanged when the pending count changes.
        /// </summary>
        public DeleteNotificationCommand(DeleteNotificationCommand inDeleteNotificationCommand)
            : base(inDeleteNotificationCommand)
        {
        }

        /// <summary>
        /// Invokes the command.
        /// The invocation is guaranteed not to happen at the same time an Undo or Redo is in progress.
        /// The caller is responsible for catching any exception raised by the command.
        /// </summary>
        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            // The parameter may be either the notification object itself or its Guid identifier;
            // the object form is tried first.
            var lNotificationData = inContext.Parameter as NotificationData;

            if (lNotificationData != null && ApplicationContext.Current.NotificationsService.DeleteNotification(lNotificationData))
            {
                return CommandReturns.Ok;
            }
            // Reached also when a NotificationData was given but not found, in which case the Guid
            // test fails and Error is returned.
            if (inContext.Parameter is System.Guid && ApplicationContext.Current.NotificationsService.DeleteNotification((System.Guid)inContext.Parameter))
            {
                return CommandReturns.Ok;
            }
            return CommandReturns.Error;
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
            // Disabled while nothing is pending, whatever the parameter is.
            return ApplicationContext.Current.NotificationsService.PendingNotificationsNumber > 0 && base.CanExecute(inParameter);
        }

        private void NotificationsServiceOnPropertyChanged(object inSender, PropertyChangedEventArgs inE)
        {
            // Only the count matters for CanExecute, so other property changes are ignored; the
            // name must match the string raised by the service exactly (ordinal comparison).
            if (string.Equals(inE.PropertyName, "PendingNotificationsNumber", StringComparison.Ordinal))
            {
                OnCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets the command options.
        /// </summary>
        public override CommandOptions Options
        {
            get
            {
                // Deleting a notification cannot be undone, navigated to, or accepted and
                // rejected.
                return CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportNavigation | CommandOptions.DoNotSupportAcceptReject;
            }
        }

        #endregion

        /// <summary>
        /// Gets the name of the help topic for the function currently being invoked or null if not available.
        /// </summary>
        protected override string GetSoftwareFeature()
        {
            return "System";
        }
    }
}
