/*
 * A command that opens the application's options manager for editing. FillContext puts the manager
 * into the context before the base fills the rest. Invoke edits it through a decorator that
 * filters out items of type ICommand.
 */
using System;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Properties;

namespace GalriVo.Base.Options
{
    public sealed class EditOptionsCommand : Command
    {
        #region IUserCommand

        public override string Title
        {
            get { return Resources.Command_EditOptions; }
        }

        public override string ToolTip
        {
            get { return Resources.Command_EditOptions_Tooltip; }
        }

        public override string Speech
        {
            get { return Resources.Command_EditOptions_Speech; }
        }
        public override string HelpId
        {
            get { return "CEC32387-AEE0-41B0-97F8-D24D7B1C9775"; }
        }

        public override string ImageResourceName
        {
            get { return "GalriVo.Base.Images.options"; }
        }
        #endregion

        #region Constructors

        public EditOptionsCommand()
            : base(typeof(EditOptionsCommand).FullName, "Command_Category_Options")
        {
        }

        public EditOptionsCommand(EditOptionsCommand inEditOptionsCommand)
            : base(inEditOptionsCommand)
        {
        }
        #endregion

        protected override void FillContext(ICommandContext inContext)
        {
            // Stored before base.FillContext runs, so the manager is already the parameter when
            // the base fills the context.
            inContext.Parameter = ApplicationContext.Current.OptionsManager;
            base.FillContext(inContext);
        }

        #region Public Methods

        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            // In edit, we don't want to {edit, edit, edit, edit}... since options editing is recursive.
            // So we hide the ICommand filter to avoid this.

            EditableDecorator<IOptionsManager> aDecorator = ApplicationContext.Current.OptionsManager.AddFilterByType(typeof(ICommand));
            // The edit result from the decorator is returned unchanged as the command's result.
            return aDecorator.Edit(inContext);
        }

        public override bool CanExecute(object inParameter)
        {
            // The command is available only while an options manager exists, and then only if the
            // base also allows it.
            return ApplicationContext.Current.OptionsManager != null && base.CanExecute(inParameter);
        }

        protected override String GetSoftwareFeature()
        {
            return "Options";
        }
        #endregion
    }
}
