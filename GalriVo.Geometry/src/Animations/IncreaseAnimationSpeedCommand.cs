/*
 * Undoable command that raises the speed of the animation carried in its parameters by a fixed 0.5
 * on each run. CreateParameters supplies the AnimationCommandParameters that Invoke expects to
 * find as the context's original parameter.
 */
using GalriVo.Base.Commands;
using GalriVo.Geometry.Commands;
using System.Reflection;

namespace GalriVo.Geometry.Animations {
	public sealed class IncreaseAnimationSpeedCommand : SceneDocumentCommand {

		public override string Title => Properties.Resources.Command_IncreaseAnimationSpeedCommand_Title;
		public override string ToolTip => Properties.Resources.Command_IncreaseAnimationSpeedCommand_ToolTip;
		public override string Speech => Properties.Resources.Command_IncreaseAnimationSpeedCommand_Speech;
		public override string ImageResourceName => "GalriVo.Geometry.Images.animation.increase.speed";
		public override Assembly ResourceAssembly => typeof(Stores).Assembly;
		public override Base.Licenses.LicenseType[] NotAllowedLicenseTypes => Command.EmptyLicenseTypes;
		/// <summary>
		/// The default constructor registers the command under its full type name; the second
		/// constructor builds it from an existing instance.
		/// </summary>
		public IncreaseAnimationSpeedCommand() : base(typeof(IncreaseAnimationSpeedCommand).FullName, null) { }
		public IncreaseAnimationSpeedCommand(IncreaseAnimationSpeedCommand inIncreaseAnimationSpeedCommand) : base(inIncreaseAnimationSpeedCommand) { }

		public override CommandOptions Options => CommandOptions.Undoable;

		public override ICommandParameters CreateParameters() {
			return new AnimationCommandParameters();
		}
		protected override CommandReturns Invoke(ICommandContext inContext) {
			// A parameter of any other type, or one with no animation, fails and leaves everything
			// untouched.
			if (!(inContext.OriginalParameter is AnimationCommandParameters parameters))
				return CommandReturns.Failed;

			var animation = parameters.Animation;
			if (animation == null)
				return CommandReturns.Failed;

			// The step is added, not multiplied: a speed of 1.0 becomes 1.5, then 2.0, and the
			// shown code sets no upper limit.
			animation.Speed += 0.5f;
			return CommandReturns.Success;
		}
	}
}
