/*
 * Shows licence information by asking the current licence service to edit itself. This works only
 * when the service implements IEditable; otherwise CanExecute refuses and Invoke returns Error.
 */
using GalriVo.Base.Commands;
using GalriVo.Base.ComponentModel;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;

namespace GalriVo.Base.Licenses
{
    [Command()]
    public sealed class LicensesInfosCommand : Commands.Command
    {
        public override string Title { get { return Properties.Resources.Command_LicensesInfos; } }
        public override string ToolTip { get { return Properties.Resources.Command_LicensesInfos_Tooltip; } }
        public override string Speech { get { return Properties.Resources.Command_LicensesInfos_Speech; } }
        public override string ImageResourceName { get { return "GalriVo.Base.Images.licenses.info"; } }

        public LicensesInfosCommand()
            : base(typeof(LicensesInfosCommand).FullName, "Command_Category_License")
        { }

        public LicensesInfosCommand(LicensesInfosCommand inLicensesInfosCommand)
            : base(inLicensesInfosCommand)
        { }

        /// <summary>
        /// When no parameter is given, the licence service is set as the parameter before the base
        /// fills the context, so a call without a parameter still has the service as its subject.
        /// </summary>
        protected override void FillContext(ICommandContext inContext)
        {
            if (inContext.Parameter == null)
                inContext.Parameter = ApplicationContext.Current.LicenseService;
            base.FillContext(inContext);
        }

        protected override Commands.CommandReturns Invoke(ICommandContext inContext)
        {
            var editable = ApplicationContext.Current.LicenseService as IEditable;
            if (editable == null)
                return CommandReturns.Error;
            // The command's result is whatever the service's editor returns.
            return editable.Edit(inContext);
        }

        public override bool CanExecute(object inParameter)
        {
            var editable = ApplicationContext.Current.LicenseService as IEditable;
            if (editable == null)
                return false;
            return base.CanExecute(inParameter);
        }

        public override CommandOptions Options
        {
            get { return CommandOptions.DoNotSupportUndoRedo | CommandOptions.Interuptive; }
        }

        protected override string GetSoftwareFeature()
        {
            return "Options";
        }
    }
}
