/*
 * Shows the device identifier from the application context to the user. CanExecute keeps the
 * command off when the device info helper is missing, and Invoke reads the identifier again on
 * each run, so the text follows the current helper.
 */
using GalriVo.Base.Commands;
using GalriVo.Base.ComponentModel;
using GalriVo.Base.Context;
using GalriVo.Base.UI;
using GalriVo.Core.RW;
using GalriVo.Core.Types;
using System;
using GalriVo.Base.Types;

namespace GalriVo.Base.Licenses
{
    /// <summary>
    /// Shows the device identifier in a message box.
    /// </summary>
    [Command()]
    public sealed class ShowDeviceIdCommand : Commands.Command
    {
        public override string Title { get { return Properties.Resources.Command_ShowDeviceId; } }
        public override string ToolTip { get { return Properties.Resources.Command_ShowDeviceId; } }
        public override string Speech { get { return Properties.Resources.Command_ShowDeviceId_Speech; } }
        public override string ImageResourceName { get { return "GalriVo.Base.Images.deviceid"; } }

        /// <summary>
        /// Registered under the type's full name in the "Command_Category_Sytem" category, spelled
        /// as it stands.
        /// </summary>
        public ShowDeviceIdCommand()
            : base(typeof(ShowDeviceIdCommand).FullName, "Command_Category_Sytem")
        { }

        /// <summary>
        /// The command has no fields of its own, so the copy needs only the base state.
        /// </summary>
        public ShowDeviceIdCommand(ShowDeviceIdCommand inShowDeviceIdCommand)
            : base(inShowDeviceIdCommand)
        { }

        protected override Commands.CommandReturns Invoke(ICommandContext inContext)
        {
            // The identifier fills the first placeholder of the localised message format.
            ApplicationContext.MessageBox(inContext.Owner, Properties.Resources.Command_ShowDeviceId, String.Format(Properties.Resources.Command_ShowDeviceId_Message_F1, ApplicationContext.Current.DeviceClientInfosHelper.Id), MsgBoxButton.Ok, MsgBoxIcon.Information, MsgBoxReturn.Ok);
            // Ok is returned whichever way the box closes; the box's result is not read.
            return CommandReturns.Ok;
        }

        /// <summary>
        /// Disabled when no device info helper exists, which keeps Invoke from reading Id on null.
        /// </summary>
        public override bool CanExecute(object inParameter)
        {
            if (ApplicationContext.Current.DeviceClientInfosHelper == null)
                return false;
            return base.CanExecute(inParameter);
        }

        public override CommandOptions Options
        {
            // Accept/reject is turned off as well, beyond the undo/redo and navigation flags that
            // the import commands set.
            get { return CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportNavigation | CommandOptions.DoNotSupportAcceptReject; }
        }

        protected override string GetSoftwareFeature()
        {
            return "System";
        }
    }
}
