using GalriVo.Base.Extensions;


using GalriVo.Base.Commands;
using GalriVo.Base.Types;
using GalriVo.Base.Data;
using GalriVo.Base.Context;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;

namespace GalriVo.Base.Rooms
{
  /// <summary>
  /// A command that shows the connected users.
  /// </summary>
  public sealed class ShowConnectedUsersCommand : Command
  {
    #region Overrides of Command

    /// <summary>
    /// Gets the title of the <see cref="Command"/>.
    /// </summary>
    /// <value>The title of the <see cref="Command"/>.</value>
    public sealed override string Title
    {
      // Title and tooltip come from resources, so they follow the UI culture.
      get { return Properties.Resources.Command_ShowConnectedUsersCommand_Title; }
    }

    /// <summary>
    /// Gets the tool tip that describe the <see cref="Command"/>.
    /// </summary>
    /// <value>The tool tip that describe the <see cref="Command"/>.</value>
    public sealed override string ToolTip
    {
      get { return Properties.Resources.Command_ShowConnectedUsersCommand_ToolTip; }
    }

    /// <summary>
    /// Gets the speech associated with the <see cref="Command"/>.
    /// </summary>
    /// <value>The speech associated with the <see cref="Command"/>.</value>
    public override string Speech
    {
      get
      {
        return Properties.Resources.Command_ShowConnectedUsersCommand_Speech;
      }
    }

    /// <summary>
    /// Gets the help associated id.
    /// </summary>
    /// <value>The help associated id.</value>
    public sealed override string HelpId
    {
      // Fixed help id; it must stay in step with the help content that uses it.
      get { return "73817D3B-40BE-4464-9A57-C9A49B2AF093"; }
    }

    /// <summary>
    /// Gets the name of the image resource.
    /// </summary>
    /// <value>The name of the image resource.</value>
    public sealed override string ImageResourceName
    {
      get { return "GalriVo.Base.Images.connected.speakers"; }
    }

    /// <summary>
    /// Gets the resource assembly.
    /// </summary>
    /// <value>The resource assembly.</value>
    public sealed override System.Reflection.Assembly ResourceAssembly
    {
      // The image is looked up in the assembly that holds Stores.
      get { return typeof(Base.Stores).Assembly; }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ShowConnectedUsersCommand"/> class.
    /// </summary>
    public ShowConnectedUsersCommand()
      : base(typeof(ShowConnectedUsersCommand).FullName, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ShowConnectedUsersCommand"/> class.
    /// </summary>
    /// <param name="inShowConnectedUsersCommand">The <see cref="ShowConnectedUsersCommand"/> to copy.</param>
    public ShowConnectedUsersCommand(ShowConnectedUsersCommand inShowConnectedUsersCommand)
      : base(inShowConnectedUsersCommand)
    {
    }

    #endregion

    #region Overrides of Command

    /// <summary>
    /// Gets the command options.
    /// </summary>
    /// <value>The command options.</value>
    public override CommandOptions Options
    {
      // While this command is current, no other command can become current.
      get { return CommandOptions.DoNotSupportAnotherCurrentCommand; }
    }

    /// <summary>
    /// Create the view model used to popup an UI to configure the
    /// parameters of the command.
    /// </summary>
    /// <returns>The view model used to popup UI.</returns>
    protected override IViewModel CreateViewModel(ICommandContext inContext)
    {
      // The view model has no state; the panel is driven by the view.
      return new ShowConnectedUsersViewModel();
    }

    /// <summary>
    /// Invokes the command.
    /// </summary>
    protected override CommandReturns Invoke(ICommandContext inContext)
    {
      // Opening the editor is the whole action, and its result is returned to the caller
      // unchanged.
      return inContext.Edit(ViewCreationOptions.None);
    }

    /// <summary>
    /// Can this commang be executed ?
    /// </summary>
    /// <param name="inParameter">A parameter for the command.</param>
    /// <returns><c>true</c> if the command can be executed; otherwise, <c>false</c>.</returns>
    public override bool CanExecute(object inParameter)
    {
      // RoomService is not null-checked here, unlike the audio commands, so this expects a room
      // service to exist.
      if (!ApplicationContext.Current.RoomService.IsConnected)
        return false;

      // The base check runs only when connected.
      return base.CanExecute(inParameter);
    }
    #endregion
  }
}
