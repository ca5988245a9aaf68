/*
 * Command instance factory that lists all commands and looks one up by runtime type, by generic
 * type, or as a decorator.
 */
using GalriVo.Core.Types;

namespace GalriVo.Base.Commands
{
    public interface ICommandFactory : IInstancesFactory<ICommand>
    {
        System.Collections.Generic.List<ICommand> GetAllCommands();
        ICommand GetCommand(System.Type inType);
        TCommand GetCommand<TCommand>() where TCommand : ICommand;
        TCommandDecorator GetCommandDecorator<TCommandDecorator>(System.Type inType) where TCommandDecorator : ICommand; 
    }
}
