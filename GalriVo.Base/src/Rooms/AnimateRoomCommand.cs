using GalriVo.Base.Commands;
using GalriVo.Base.Context;

namespace GalriVo.Base.Rooms
{
  /// <summary>
  /// Defines a command that animates the room.
  /// </summary>
  public sealed class AnimateRoomCommand : Command
  {
    #region Overrides of Command

    /// <summary>
    /// Gets the title of the <see cref="Command"/>.
    /// </summary>
    /// <value>The title of the <see cref="Command"/>.</value>
    public sealed override string Title
    {
      get { return Properties.Resources.Command_Room_Animate; }
    }

    /// <summary>
    /// Gets the tool tip that describe the <see cref="Command"/>.
    /// </summary>
    /// <value>The tool tip that describe the <see cref="Command"/>.</value>
    public sealed override string ToolTip
    {
      get { return Properties.Resources.Command_Room_Animate_Tooltip; }
    }

    /// <summary>
    /// Gets the help associated id.
    /// </summary>
    /// <value>The help associated id.</value>
    public sealed override string HelpId
    {
      get { return "782B41B8-423D-4529-BD1E-7BDD3B049645"; }
    }

    /// <summary>
    /// Gets the name of the image resource.
    /// </summary>
    /// <value>The name of the image resource.</value>
    public sealed override string ImageResourceName
    {
      get { return "GalriVo.Base.Images.meeting.organizer2"; }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AnimateRoomCommand"/> class.
    /// </summary>
    public AnimateRoomCommand()
      : base(typeof(AnimateRoomCommand).FullName, "Command_Category_Room")
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AnimateRoomCommand"/> class.
    /// </summary>
    /// <param name="inAnimateRoomCommand">The <see cref="AnimateRoomCommand"/> to copy.</param>
    public AnimateRoomCommand(AnimateRoomCommand inAnimateRoomCommand)
      : base(inAnimateRoomCommand)
    {
    }

    #endregion

    /// <summary>
    /// Invokes the command.
    /// </summary>
    protected override CommandReturns Invoke(ICommandContext inContext)
    {
      // Asks the room service to make this user the animator; the result of the request is not
      // checked.
      ApplicationContext.Current.RoomService.AnimateRoom();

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

      // Disabled once the user already has the Animator flag, whatever other roles they have.
      if (ApplicationContext.Current.RoomService.Roles.HasFlag(RoomRoles.Animator))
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
      return "Room";
    }

    protected override void OnRoomServicePropertyChanged(string inPropertyName)
    {
      // "Roles" is watched here instead of the audio state, because the role decides CanExecute.
      if (inPropertyName == "IsConnected" ||
        inPropertyName == "Roles")
      {
        this.OnCanExecuteChanged();
        return;
      }

      base.OnRoomServicePropertyChanged(inPropertyName);
    }

    #endregion
  }
}
