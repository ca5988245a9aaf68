/*
 * Defines a command that refreshes a reflection probe through its handle. It reads the probe from
 * the ReflectionProbeCommandParameters that CreateParameters creates, and Invoke does the whole
 * job in one step. There is no CanExecute override, so the base alone decides whether the command
 * is available.
 */
using System.Reflection;
using GalriVo.Base;
using GalriVo.Base.Commands;
using GalriVo.Geometry.Commands;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.ReflectionProbes {
    public sealed class UpdateReflectionProbeCommand : SceneDocumentCommand {
       // Properties
       public override string Title {
            get {
                return Resources.Command_UpdateReflectionProbeCommand_Title;
            }
        }
        public override string ToolTip {
            get {
                return Resources.Command_UpdateReflectionProbeCommand_ToolTip;
            }
        }
        public override string Speech {
             get {
                 return Resources.Command_UpdateReflectionProbeCommand_Speech;
             }
        }
        public override string ImageResourceName {
            get {
                return "GalriVo.Geometry.Images.reflectionprobe.update";
            }
        }
        public override Assembly ResourceAssembly {
            get {
                return typeof(Stores).Assembly;
            }
        }

        // Constructor
        public UpdateReflectionProbeCommand() : base(typeof(UpdateReflectionProbeCommand).FullName, null) {
        }
        /// <summary>
        /// Copy constructor; no fields are declared here, so it only forwards to the base.
        /// </summary>
        public UpdateReflectionProbeCommand(UpdateReflectionProbeCommand inUpdateReflectionProbeCommand) : base(inUpdateReflectionProbeCommand) {
        }

        // Methods
        public override CommandOptions Options {
            // Includes Trigger but, unlike the edit command, neither AffectEditingState nor
            // AffectSavingState.
            get {
                return
                    CommandOptions.Cancellable |
                    CommandOptions.UndoableSpecifier |
                    CommandOptions.Trigger;
            }
        }
        public override ICommandParameters CreateParameters() {
            return new ReflectionProbeCommandParameters();
        }
        /// <summary>
        /// Returns Error at the first lookup that fails: a parameter that is not
        /// ReflectionProbeCommandParameters, a missing probe, or a handle that is null or not
        /// IReflectionProbeHandleTo. UpdateReflectionProbe is called only when all three are
        /// present, and Success follows once that call returns.
        /// </summary>
        protected override CommandReturns Invoke(ICommandContext inContext) {
            ReflectionProbeCommandParameters parameters = inContext.OriginalParameter as ReflectionProbeCommandParameters;
            if (parameters == null) {
                return CommandReturns.Error;
            }
            IReflectionProbe reflectionProbe = parameters.ReflectionProbe;
            if (reflectionProbe == null) {
                return CommandReturns.Error;
            }
            IReflectionProbeHandleTo reflectionProbeHandle = reflectionProbe.Handle as IReflectionProbeHandleTo;
            if (reflectionProbeHandle == null) {
                return CommandReturns.Error;
            }
            reflectionProbeHandle.UpdateReflectionProbe();
            return CommandReturns.Success;
        }
    }
}
