/*
 * A checkable command that flips the Reset flag of both the user interface manager and the
 * application appearance manager at once. Its check mark is refreshed from the managers whenever
 * CanExecute runs. It listens to both managers' PropertyChanged events so the command system
 * re-queries CanExecute whenever a Reset value changes. A Reset flag that is true when a manager
 * next runs Load makes that manager discard its stored settings and rebuild defaults.
 */
namespace GalriVo.Base.UI
{
    using System;
    using System.ComponentModel;
    using GalriVo.Base.Commands;
    using GalriVo.Base.Context;
    using GalriVo.Base.Properties;

    public sealed class ResetUserInterfaceCommand : Command
    {
        #region constructors

        /// <summary>
        /// Registered under its full type name in the system category; it starts unchecked until
        /// CanExecute reads the managers.
        /// </summary>
        public ResetUserInterfaceCommand() 
            : base(typeof(ResetUserInterfaceCommand).FullName, "Command_Category_Sytem")
        {
            IsCheckable = true;
            IsChecked = false;

            // ApplicationContext.Current and both managers must already exist when the command is
            // built, since handlers are attached to them here.
            ApplicationContext.Current.UserInterfaceManager.PropertyChanged += ManagersPropertyChanged;
            ApplicationContext.Current.ApplicationAppearanceManager.PropertyChanged += ManagersPropertyChanged;
        }
        public ResetUserInterfaceCommand(ResetUserInterfaceCommand inResetUserInterfaceCommand)
            : base(inResetUserInterfaceCommand)
        {
            // A copy subscribes on its own, so the original and the copy each raise
            // CanExecuteChanged.
            ApplicationContext.Current.UserInterfaceManager.PropertyChanged += ManagersPropertyChanged;
            ApplicationContext.Current.ApplicationAppearanceManager.PropertyChanged += ManagersPropertyChanged;
        }
        
        #endregion
        
        #region public override member

        public override string Title { get { return Resources.Command_ResetUserInterface; } }
        public override string ToolTip { get { return Resources.Command_ResetUserInterface; } }
        public override string Speech { get { return Resources.Command_ResetUserInterface_Speech; } }
        public override string ImageResourceName { get { return "GalriVo.Base.Images.reset"; } }

        #endregion


        #region protected virtual methods

        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            // Each flag is negated separately through the managers' setters. If the two flags
            // differ beforehand, they still differ afterwards.
            ApplicationContext.Current.UserInterfaceManager.Reset = !ApplicationContext.Current.UserInterfaceManager.Reset;
            ApplicationContext.Current.ApplicationAppearanceManager.Reset = !ApplicationContext.Current.ApplicationAppearanceManager.Reset;

            return CommandReturns.Ok;
        }

        #endregion


        #region public override member

        /// <summary>
        /// Returns false when either manager is missing.
        /// </summary>
        public override bool CanExecute(object inParameter)
        {
            var ui = ApplicationContext.Current.UserInterfaceManager;
            var appearanceManager = ApplicationContext.Current.ApplicationAppearanceManager;
            
            if (null == ui || null == appearanceManager) return false;

            // The second assignment overwrites the first, so IsChecked ends equal to the
            // appearance manager's flag. Reading Reset can trigger each manager's lazy Load.
            IsChecked = ui.Reset;
            IsChecked = appearanceManager.Reset;

            return base.CanExecute(inParameter);
        }
        public override CommandOptions Options { get { return CommandOptions.DoNotSupportNavigation; } }

        #endregion

       
        
        #region private methods

        private void ManagersPropertyChanged(object inSender, PropertyChangedEventArgs inEvent)
        {
            // Both managers raise "Reset" from their Reset setters; other property names are
            // ignored.
            if (string.Equals(inEvent.PropertyName, "Reset", StringComparison.Ordinal) || 
                string.Equals(inEvent.PropertyName, "Reset", StringComparison.Ordinal))
            {
                OnCanExecuteChanged();
            }
        }

        #endregion
    }
}
