namespace GalriVo.Core.Types
{
    /// <summary>
    /// Represents the method that will handle the ProgressChanged event of an <see cref="INotifyProgressChanged"/>.
    /// </summary>
    /// <param name="sender">The <see cref="INotifyProgressChanged"/> that raised the event.</param>
    /// <param name="e">The <see cref="ProgressChangedEventArgs"/> that provides the event data.</param>
    public delegate void ProgressChangedEventHandler(object sender, ProgressChangedEventArgs e);
}
