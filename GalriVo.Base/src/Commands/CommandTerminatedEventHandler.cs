/*
 * Handler signature for a command's Terminated event, receiving the ending command.
 */
namespace GalriVo.Base.Commands
{
    public delegate void CommandTerminatedEventHandler(ICommand inSender, CommandTerminatedEventArgs inEvent);
}
