using System.Reflection;
using GalriVo.Base;
using GalriVo.Base.Commands;
using GalriVo.Base.Documents;
using GalriVo.Base.Licenses;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Actions;
using GalriVo.Geometry.Commands;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Animations
{
	/// <summary>
	/// DecreaseAnimationSpeedCommand class.
	/// </summary>
	public sealed class DecreaseAnimationSpeedCommand : SceneDocumentCommand
	{
		/// <summary>
		/// Gets the title.
		/// </summary>
		/// <returns></returns>
		public override string Title
		{
			get { return Resources.Command_DecreaseAnimationSpeedCommand_Title; }
		}
		
		/// <summary>
		/// Gets the tool tip.
		/// </summary>
		/// <returns></returns>
		public override string ToolTip
		{
			get { return Resources.Command_DecreaseAnimationSpeedCommand_ToolTip; }
		}

		/// <summary>
		/// Gets the speech.
		/// </summary>
		/// <returns></returns>
		public override string Speech
		{
			get { return Resources.Command_DecreaseAnimationSpeedCommand_Speech; }
		}
		
		/// <summary>
		/// Gets the name of the image resource.
		/// </summary>
		/// <returns></returns>
		public override string ImageResourceName
		{
			get { return "GalriVo.Geometry.Images.animation.decrease.speed"; }
		}

		/// <summary>
		/// Gets the resource assembly.
		/// </summary>
		public override Assembly ResourceAssembly
		{
			get { return typeof(Stores).Assembly; }
		}

		/// <summary>
		/// Gets the not allowed license types.
		/// </summary>
		/// <value>
		/// The not allowed license types.
		/// </value>
		public override LicenseType[] NotAllowedLicenseTypes
		{
			get { return EmptyLicenseTypes; }
		}
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="DecreaseAnimationSpeedCommand" /> class.
		/// </summary>
		public DecreaseAnimationSpeedCommand() : base(typeof(DecreaseAnimationSpeedCommand).FullName, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="DecreaseAnimationSpeedCommand" /> class.
		/// </summary>
		/// <param name="inDecreaseAnimationSpeedCommand">The in decrease animation speed command.</param>
		public DecreaseAnimationSpeedCommand(DecreaseAnimationSpeedCommand inDecreaseAnimationSpeedCommand) : base(inDecreaseAnimationSpeedCommand)
		{
		}
		#endregion

		#region Functions

		/// <summary>
		/// Gets the command options.
		/// </summary>
		public override CommandOptions Options
		{
			// The command is always enabled. Invoke cancels when it has no animation.
			get { return CommandOptions.Enabled | CommandOptions.RootMenu | CommandOptions.RootToolBar; }
		}

		/// <summary>
		/// Creates the parameters.
		/// </summary>
		/// <returns></returns>
		public override ICommandParameters CreateParameters()
		{
			return new AnimationCommandParameters();
		}
		
		/// <summary>
		/// Invokes the command.
		/// </summary>
		/// <param name="inContext">The in context.</param>
		/// <returns></returns>
		protected override CommandReturns Invoke(ICommandContext inContext)
		{
			AnimationCommandParameters lParameters = inContext.OriginalParameter as AnimationCommandParameters;
			// Parameters of another type, or a missing animation, cancel the command without
			// changing anything.
			if (lParameters == null) return CommandReturns.Cancel;
			Animation lAnimation = lParameters.Animation;
			if (lAnimation == null) return CommandReturns.Cancel;
			float lSpeed = lAnimation.Speed - 0.5f;
			// Each step lowers the speed by 0.5 with a floor of 0.1. For example, 1.0 becomes 0.5,
			// and 0.5 becomes 0.0, which is clamped to 0.1 and stays there.
			if (lSpeed < 0.1f) lSpeed = 0.1f;
			// This uses the Speed setter, so the change records undo.
			lAnimation.Speed = lSpeed;
			return CommandReturns.Yes;
		}
		#endregion
	}
}
