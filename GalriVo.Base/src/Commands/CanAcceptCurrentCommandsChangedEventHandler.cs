namespace GalriVo.Base.Commands
{
    /// <summary>
    /// Represent the methods to a system to know if current command accept can run or not.
    /// </summary>
    /// <param name="sender">The sender that notify</param>
    /// <param name="e"><see cref="CanAcceptCurrentCommandsChangedEventArgs"/> instance with event parameters</param>
    public delegate void CanAcceptCurrentCommandsChangedEventHandler(object sender, CanAcceptCurrentCommandsChangedEventArgs e);
}
