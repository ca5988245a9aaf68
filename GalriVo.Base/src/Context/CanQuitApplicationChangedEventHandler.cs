namespace GalriVo.Base.Context
{
    /// <summary>
    /// Represent the methods to a system to know if application can be closed or not.
    /// </summary>
    /// <param name="sender">The sender that notify</param>
    /// <param name="e"><see cref="CanQuitApplicationChangedEventArgs"/> instance with event parameters</param>
    public delegate void CanQuitApplicationChangedEventHandler(object sender, CanQuitApplicationChangedEventArgs e);
}
