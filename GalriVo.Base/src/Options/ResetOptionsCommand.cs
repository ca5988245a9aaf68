/*
 * A checkable command that toggles the options manager's Reset flag. Invoke flips the flag, and a
 * PropertyChanged handler on the manager raises CanExecuteChanged when Reset changes. CanExecute
 * then copies the flag into IsChecked, so the check mark follows the manager.
 */
using System;
using System.ComponentModel;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Properties;

namespace GalriVo.Base.Options
{
    public sealed class ResetOptionsCommand : Command
    {
        #region IUserCommand

        public override string Title
        {
            get { return Resources.Command_ResetOptions; }
        }

        public override string ToolTip
        {
            get { return Resources.Command_ResetOptions; }
        }

        public override string Speech
        {
            get { return Resources.Command_ResetOptions_Speech; }
        }
        public override string HelpId
        {
            get { return "9F733349-1672-4753-9240-DB838FC20970"; }
        }

        public override string ImageResourceName
        {
            get { return "GalriVo.Base.Images.resetoptions"; }
        }
        #endregion

        #region Constructors

        public ResetOptionsCommand()
            : base(typeof(ResetOptionsCommand).FullName, "Command_Category_Sytem")
        {
            IsCheckable = true;
            IsChecked = false;
            // The handler is attached only if a manager exists when the command is built, so a
            // manager set later is not watched.
            if (ApplicationContext.Current.OptionsManager != null)
                ApplicationContext.Current.OptionsManager.PropertyChanged += OptionsManagerPropertyChanged;
        }

        public ResetOptionsCommand(ResetOptionsCommand inResetOptionsCommand)
            : base(inResetOptionsCommand)
        {
            if (ApplicationContext.Current.OptionsManager != null)
                ApplicationContext.Current.OptionsManager.PropertyChanged += OptionsManagerPropertyChanged;
        }
        #endregion

        #region Public Methods

        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            // Each call inverts the flag, so two runs restore the original value.
            ApplicationContext.Current.OptionsManager.Reset = !ApplicationContext.Current.OptionsManager.Reset;
            return CommandReturns.Ok;
        }

        public override bool CanExecute(object inParameter)
        {
            if (ApplicationContext.Current.OptionsManager == null)
                return false;

            // Refreshing the check state here makes it follow Reset changes made by any code, not
            // only by this command.
            IsChecked = ApplicationContext.Current.OptionsManager.Reset;

            return base.CanExecute(inParameter);
        }

        #endregion

        #region Events Handlers
        private void OptionsManagerPropertyChanged(object inSender, PropertyChangedEventArgs inEvent)
        {
            // Other property names are ignored, since only Reset affects this command's state.
            if (string.Equals(inEvent.PropertyName, "Reset",StringComparison.Ordinal))
                OnCanExecuteChanged();
        }
        #endregion

        #region Command Members

        public override CommandOptions Options
        {
            get
            {
                // Unlike the import and export commands, this command turns off only navigation
                // support, not undo/redo.
                return CommandOptions.DoNotSupportNavigation;
            }
        }
        #endregion
    }
}
