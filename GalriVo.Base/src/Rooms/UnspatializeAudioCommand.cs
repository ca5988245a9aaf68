using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Licenses;

namespace GalriVo.Base.Rooms
{
  /// <summary>
  /// Defines a command that unspatializes the audio.
  /// </summary>
  public sealed class UnspatializeAudioCommand : Command
  {
    #region Overrides of Command

    /// <summary>
    /// Gets the title of the <see cref="Command"/>.
    /// </summary>
    /// <value>The title of the <see cref="Command"/>.</value>
    public sealed override string Title
    {
      get { return Properties.Resources.Command_Room_UnspatializeAudio; }
    }

    /// <summary>
    /// Gets the tool tip that describe the <see cref="Command"/>.
    /// </summary>
    /// <value>The tool tip that describe the <see cref="Command"/>.</value>
    public sealed override string ToolTip
    {
      get { return Properties.Resources.Command_Room_UnspatializeAudio_Tooltip; }
    }

    /// <summary>
    /// Gets the help associated id.
    /// </summary>
    /// <value>The help associated id.</value>
    public sealed override string HelpId
    {
      // Same help id as the spatialize command, so both open the same help topic.
      get { return "D53F3985-DEA4-4497-812C-D0F37110C373"; }
    }

    /// <summary>
    /// Gets the name of the image resource.
    /// </summary>
    /// <value>The name of the image resource.</value>
    public sealed override string ImageResourceName
    {
      get { return "GalriVo.Base.Images.speaker.unspatializedsound"; }
    }

    #endregion

    #region Overrides of Command

    /// <summary>
    /// Gets the types of the license that are not allowed with this command.
    /// </summary>
    /// <value>The types of the license that are not allowed with this command.</value>
    public override LicenseType[] NotAllowedLicenseTypes
    {
      get { return EmptyLicenseTypes; }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="UnspatializeAudioCommand"/> class.
    /// </summary>
    public UnspatializeAudioCommand()
      : base(typeof(UnspatializeAudioCommand).FullName, "Command_Category_Room")
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnspatializeAudioCommand"/> class.
    /// </summary>
    /// <param name="inUnspatializeAudioCommand">The <see cref="UnspatializeAudioCommand"/> to copy.</param>
    public UnspatializeAudioCommand(UnspatializeAudioCommand inUnspatializeAudioCommand)
      : base(inUnspatializeAudioCommand)
    {
    }

    #endregion

    /// <summary>
    /// Invokes the command.
    /// </summary>
    protected override CommandReturns Invoke(ICommandContext inContext)
    {
      // Has no guard of its own and relies on CanExecute having been checked first.
      ApplicationContext.Current.RoomService.UnSpatializeAudio();

      return CommandReturns.Ok;
    }

    /// <summary>
    /// Can this commang be executed ?
    /// </summary>
    /// <param name="inParameter">A parameter for the command.</param>
    /// <returns><c>true</c> if the command can be executed; otherwise, <c>false</c>.</returns>
    public override bool CanExecute(object inParameter)
    {
      if (ApplicationContext.Current.RoomService == null)
        return false;

      if (!ApplicationContext.Current.RoomService.IsConnected)
        return false;

      // Enabled only while audio is spatial, the exact opposite of the spatialize command.
      if (!ApplicationContext.Current.RoomService.IsSpatialAudio)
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
      get { return CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportNavigation | CommandOptions.DoNotSupportAcceptReject; }
    }

    /// <summary>
    /// Gets the software feature to use/uncheck associated with this command. This allows to disable the command if needed.
    /// </summary>
    /// <value>The software feature associated with this command.</value>
    protected override string GetSoftwareFeature()
    {
      return "System";
    }

    protected override void OnRoomServicePropertyChanged(string inPropertyName)
    {
      // A change to either property can flip CanExecute, so the UI is told to ask again.
      if (inPropertyName == "IsConnected" ||
        inPropertyName == "IsSpatialAudio")
      {
        this.OnCanExecuteChanged();
        return;
      }

      base.OnRoomServicePropertyChanged(inPropertyName);
    }

    #endregion
  }
}
