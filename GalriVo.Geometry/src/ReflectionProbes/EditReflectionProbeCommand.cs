/*
 * Defines the edit command for a reflection probe in a scene document. CanExecute and each later
 * stage read the probe from a ReflectionProbeCommandParameters instance, which CreateParameters
 * supplies. Running the command builds an EditReflectionProbeViewModel for the probe, and Invoke
 * hands the run to the context's Edit. Accept and Close return Error when the parameter or probe
 * is missing. Before delegating to the base, Close asks the probe's handle to refresh the probe
 * when that handle implements IReflectionProbeHandleTo.
 */
using System.Reflection;
using GalriVo.Base;
using GalriVo.Base.Commands;
using GalriVo.Base.Extensions;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Geometry.Commands;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.ReflectionProbes {
    public sealed class EditReflectionProbeCommand : SceneDocumentCommand {
        // Properties
        public override string Title {
            get {
                return Resources.Command_EditReflectionProbeCommand_Title;
            }
        }
        public override string ToolTip {
            get {
                return Resources.Command_EditReflectionProbeCommand_ToolTip;
            }
        }
        public override string Speech {
            get {
                return Resources.Command_EditReflectionProbeCommand_Speech;
            }
        }
        public override string HelpId {
            get {
                return "4DDC86C8-2262-407C-809A-6926A53B5B1D";
            }
        }
        public override string ImageResourceName {
            get {
                return "GalriVo.Base.Images.edit";
            }
        }
        public override Assembly ResourceAssembly {
            get {
                return typeof(GalriVo.Base.Stores).Assembly;
            }
        }

        // Constructor
        public EditReflectionProbeCommand() : base(typeof(EditReflectionProbeCommand).FullName, null) {
        }
        /// <summary>
        /// Copy constructor; the class declares no fields, so it only forwards to the base.
        /// </summary>
        public EditReflectionProbeCommand(EditReflectionProbeCommand inEditReflectionProbeCommand) : base(inEditReflectionProbeCommand) {
        }

        // Methods
        public override CommandOptions Options {
            // The flags are combined bitwise; unlike UpdateReflectionProbeCommand, this command
            // includes AffectEditingState and AffectSavingState and leaves out Trigger.
            get {
                return
                    CommandOptions.AffectEditingState |
                    CommandOptions.AffectSavingState |
                    CommandOptions.Cancellable |
                    CommandOptions.UndoableSpecifier;
            }
        }
        public override ICommandParameters CreateParameters() {
            return new ReflectionProbeCommandParameters();
        }
        /// <summary>
        /// The command is disabled, and base.CanExecute is never reached, when the parameter is of
        /// another type, when it holds no probe, or when the probe's CanEdit() returns false.
        /// </summary>
        public override bool CanExecute(object inParameter) {
            ReflectionProbeCommandParameters parameters = inParameter as ReflectionProbeCommandParameters;
            if (parameters == null) {
                return false;
            }
            IReflectionProbe reflectionProbe = parameters.ReflectionProbe;
            if (reflectionProbe == null) {
                return false;
            }
            if (!reflectionProbe.CanEdit()) {
                return false;
            }
            return base.CanExecute(inParameter);
        }
        /// <summary>
        /// Returns null instead of a view model when the original parameter is not
        /// ReflectionProbeCommandParameters or holds no probe; otherwise the view model is titled
        /// with this command's Title, not the probe's own Title.
        /// </summary>
        protected override IViewModel CreateViewModel(ICommandContext inContext) {
            ReflectionProbeCommandParameters parameters = inContext.OriginalParameter as ReflectionProbeCommandParameters;
            if (parameters == null) {
                return null;
            }
            IReflectionProbe reflectionProbe = parameters.ReflectionProbe;
            if (reflectionProbe == null) {
                return null;
            }
            return new EditReflectionProbeViewModel(this.Title, reflectionProbe);
        }
        protected override CommandReturns Invoke(ICommandContext inContext) {
            return inContext.Edit();
        }
        /// <summary>
        /// Only validates the parameter and the probe; the accept itself is left to base.Accept,
        /// which is not reached when either one is missing.
        /// </summary>
        public override CommandReturns Accept(ICommandContext inContext) {
            ReflectionProbeCommandParameters parameters = inContext.OriginalParameter as ReflectionProbeCommandParameters;
            if (parameters == null) {
                return CommandReturns.Error;
            }
            IReflectionProbe reflectionProbe = parameters.ReflectionProbe;
            if (reflectionProbe == null) {
                return CommandReturns.Error;
            }
            return base.Accept(inContext);
        }
        protected override CommandReturns Close(ICommandContext inContext) {
            ReflectionProbeCommandParameters parameters = inContext.OriginalParameter as ReflectionProbeCommandParameters;
            if (parameters == null) {
                return CommandReturns.Error;
            }
            IReflectionProbe reflectionProbe = parameters.ReflectionProbe;
            if (reflectionProbe == null) {
                return CommandReturns.Error;
            }
            // A null handle, or one that is not IReflectionProbeHandleTo, is skipped without error
            // and the close still goes through base.Close; UpdateReflectionProbeCommand returns
            // Error in that same case.
            IReflectionProbeHandleTo reflectionProbeHandle = reflectionProbe.Handle as IReflectionProbeHandleTo;
            if (reflectionProbeHandle != null) {
                reflectionProbeHandle.UpdateReflectionProbe();
            }
            return base.Close(inContext);
        }
    }
}
