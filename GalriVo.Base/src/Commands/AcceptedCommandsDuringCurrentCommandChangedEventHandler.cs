namespace GalriVo.Base.Commands
{
    /// <summary>
    /// Represent the methods to a collection of accepted commands during current command execution changes.
    /// </summary>
    /// <param name="sender">The sender that notify</param>
    /// <param name="e">Event args</param>
    public delegate void AcceptedCommandsDuringCurrentCommandChangedEventHandler(ICommandNavigator sender, AcceptedCommandsDuringCurrentCommandChangedEventArgs e);
}
