using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Licenses;

namespace GalriVo.Base.Rooms
{
  /// <summary>
  /// Defines a command that spatializes the audio.
  /// </summary>
  public sealed class SpatializeAudioCommand : Command
  {
    #region Overrides of Command

    /// <summary>
    /// Gets the title of the <see cref="Command"/>.
    /// </summary>
    /// <value>The title of the <see cref="Command"/>.</value>
    public sealed override string Title
    {
      // Shares its help id with the unspatialize command but has its own image.
      get { return Properties.Resources.Command_Room_SpatializeAudio; }
    }

    /// <summary>
    /// Gets the tool tip that describe the <see cref="Command"/>.
    /// </summary>
    /// <value>The tool tip that describe the <see cref="Command"/>.</value>
    public sealed override string ToolTip
    {
      get { return Properties.Resources.Command_Room_SpatializeAudio_Tooltip; }
    }

    /// <summary>
    /// Gets the help associated id.
    /// </summary>
    /// <value>The help associated id.</value>
    public sealed override string HelpId
    {
      get { return "D53F3985-DEA4-4497-812C-D0F37110C373"; }
    }

    /// <summary>
    /// Gets the name of the image resource.
    /// </summary>
    /// <value>The name of the image resource.</value>
    public sealed override string ImageResourceName
    {
      get { return "GalriVo.Base.Images.speaker.spatializedsound"; }
    }
    #endregion

    #region Overrides of Command

    /// <summary>
    /// Gets the types of the license that are not allowed with this command.
    /// </summary>
    /// <value>The types of the license that are not allowed with this command.</value>
    public override LicenseType[] NotAllowedLicenseTypes
    {
      // No license type is excluded from this command.
      get { return EmptyLicenseTypes; }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="SpatializeAudioCommand"/> class.
    /// </summary>
    public SpatializeAudioCommand()
      : base(typeof(SpatializeAudioCommand).FullName, "Command_Category_Room")
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SpatializeAudioCommand"/> class.
    /// </summary>
    /// <param name="inSpatializeAudioCommand">The <see cref="SpatializeAudioCommand"/> to copy.</param>
    public SpatializeAudioCommand(SpatializeAudioCommand inSpatializeAudioCommand)
      : base(inSpatializeAudioCommand)
    {
    }

    #endregion

    /// <summary>
    /// Invokes the command.
    /// </summary>
    protected override CommandReturns Invoke(ICommandContext inContext)
    {
      // No parameter is used; the room service switches itself into spatial mode.
      ApplicationContext.Current.RoomService.SpatializeAudio();

      return CommandReturns.Ok;
    }

    /// <summary>
    /// Can this commang be executed ?
    /// </summary>
    /// <param name="inParameter">A parameter for the command.</param>
    /// <returns><c>true</c> if the command can be executed; otherwise, <c>false</c>.</returns>
    public override bool CanExecute(object inParameter)
    {
      // Each check needs the one before it: no service, then not connected, then already spatial.
      if (ApplicationContext.Current.RoomService == null)
        return false;

      if (!ApplicationContext.Current.RoomService.IsConnected)
        return false;

      // Enabled only while audio is not spatial, so this command and the unspatialize command are
      // never enabled together.
      if (ApplicationContext.Current.RoomService.IsSpatialAudio)
        return false;

      return base.CanExecute(inParameter);
    }


    #region Overrides of Command

    /// <summary>
    /// Gets the command options.
    /// </summary>
    /// <value>The command options.</value>
    public override CommandOptions Options
    {
      // Switching audio is kept out of undo and redo, navigation and accept/reject.
      get { return CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportNavigation | CommandOptions.DoNotSupportAcceptReject; }
    }

    /// <summary>
    /// Gets the software feature to use/uncheck associated with this command. This allows to disable the command if needed.
    /// </summary>
    /// <value>The software feature associated with this command.</value>
    protected override string GetSoftwareFeature()
    {
      // Bound to the "System" feature, unlike the room commands, which use "Room".
      return "System";
    }

    protected override void OnRoomServicePropertyChanged(string inPropertyName)
    {
      // These two properties decide CanExecute, so a change to either must make the UI ask again.
      if (inPropertyName == "IsConnected" ||
        inPropertyName == "IsSpatialAudio")
      {
        this.OnCanExecuteChanged();
        // Returns without calling base for these properties, so base handling never sees them.
        return;
      }

      base.OnRoomServicePropertyChanged(inPropertyName);
    }

    #endregion
  }
}
