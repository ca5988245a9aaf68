/*
 * A command that wraps another command, exposed as DecoratedCommand.
 */
using GalriVo.Base.Types;

namespace GalriVo.Base.Commands
{
    public interface ICommandDecorator : ICommand
    {
        ICommand DecoratedCommand { get; }
    }
}
