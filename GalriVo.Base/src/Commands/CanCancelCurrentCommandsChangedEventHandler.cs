namespace GalriVo.Base.Commands
{
    /// <summary>
    /// Represent the methods to a system to know if current command cancel can run or not.
    /// </summary>
    /// <param name="sender">The sender that notify</param>
    /// <param name="e"><see cref="CanCancelCurrentCommandsChangedEventArgs"/> instance with event parameters</param>
    public delegate void CanCancelCurrentCommandsChangedEventHandler(object sender, CanCancelCurrentCommandsChangedEventArgs e);
}
