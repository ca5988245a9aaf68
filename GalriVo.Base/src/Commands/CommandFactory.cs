/*
 * Presents the command instances held by the InstancesFactory base as an ICommandFactory, passing
 * each lookup to the base Get methods.
 */
using System;
using System.Collections.Generic;
using GalriVo.Base.Types;

namespace GalriVo.Base.Commands
{
    public class CommandFactory : InstancesFactory<ICommand>, ICommandFactory
    {
        #region Constructors

        #endregion

        #region Methods


        /// <summary>
        /// Get the instances of commands
        /// </summary>
        /// <returns>The instances</returns>
        public virtual List<ICommand> GetAllCommands()
        {
            return ItemList;
        }

        public virtual ICommand GetCommand(Type inType)
        {
            return Get(inType);
        }

        public virtual TCommand GetCommand<TCommand>() where TCommand : ICommand
        {
            return Get<TCommand>();
        }

        public virtual TCommandDecorator GetCommandDecorator<TCommandDecorator>(Type inType) where TCommandDecorator : ICommand
        {
            var command = Get(inType);
            // Returns default, which is null for reference types, when Get yields null or a
            // command that is not a TCommandDecorator. A failed cast therefore does not throw.
            return command is TCommandDecorator ? (TCommandDecorator)command : default(TCommandDecorator);
        }
        #endregion
    }
}
