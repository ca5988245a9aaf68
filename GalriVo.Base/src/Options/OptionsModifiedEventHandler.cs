/*
 * Signature for handlers told that an options manager's options were modified.
 */
namespace GalriVo.Base.Options
{
    public delegate void OptionsModifiedEventHandler(IOptionsManager sender, OptionsModifiedEventArgs e);
}
