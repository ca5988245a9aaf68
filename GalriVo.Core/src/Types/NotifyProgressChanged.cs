/*
 * Declares the progress event that file readers and converters carry.
 */
namespace GalriVo.Core.Types
{
    public delegate void ProgressChangedEventHandler(object sender, ProgressChangedEventArgs e);

    public interface INotifyProgressChanged
    {
        event ProgressChangedEventHandler ProgressChanged;
    }
}
