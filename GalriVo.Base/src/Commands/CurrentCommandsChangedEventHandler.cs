namespace GalriVo.Base.Commands
{
    /// <summary>
    /// Represent the methods to a system to know if any current command exists.
    /// </summary>
    /// <param name="sender">The sender that notify</param>
    /// <param name="e"><see cref="CurrentCommandsChangedEventArgs"/> instance with event parameters</param>
    public delegate void CurrentCommandsChangedEventHandler(object sender, CurrentCommandsChangedEventArgs e);
}
