/*
 * Contract for an executable command: identity, category and display data, licensing, shortcut and
 * speech, then execution either synchronously or as a task with an optional callback. A run is
 * carried by an ICommandContext created through GetNewInstance, and Terminate, Accept and Reject
 * each take that context and give back CommandReturns flags. Options flags describe how the
 * command may be hosted, and events report changes in whether it can execute or accept, and its
 * termination.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Assets;
using GalriVo.Base.Editables;
using GalriVo.Base.Licenses;
using GalriVo.Base.Types;
using GalriVo.Base.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace GalriVo.Base.Commands
{
    public interface ICommand : IDisplayable, IHelpIdProvider, INotifyPropertyChanged
    {
        IEnumerable<ICommandTask> Tasks { get; }
        string Identifier { get; }
        System.Type GetCommandType();
        string Category { get; }
        string SoftwareFeature { get; }
        /// <summary>
        /// Two license lists, one allowing and one excluding license types, kept as separate
        /// arrays.
        /// </summary>
        LicenseType[] AllowedLicenseTypes { get; }
        LicenseType[] NotAllowedLicenseTypes { get; }
        string AreaPath { get; }
        bool IsCheckable { get; set; }
        bool IsChecked { get; set; }
        Keys Shortcut { get; set; }
        string Speech { get; }
        object CommandParameter { get; set; }
        /// <summary>
        /// List of subItems for SplitButton
        /// </summary>
        List<object> SubItems { get; set; }
        /// <summary>
        /// Creates a fresh context for one run; the flag matches the context's IsExecutedAsync.
        /// </summary>
        ICommandContext GetNewInstance(bool inIsExecutedAsync);
        ICommandParameters CreateParameters();
        void Execute(object inParameter);
        ICommandTask ExecuteAsync(object inParameter);

        /// <summary>
        /// Same as the single-argument overload, but the callback receives the task.
        /// </summary>
        ICommandTask ExecuteAsync(object inParameter, Action<ICommandTask> inAfterExecute);
        
        /// <summary>
        /// Takes the return so far and gives back the final return, so the outcome can change here.
        /// </summary>
        CommandReturns Terminate(ICommandContext inContext, CommandReturns inCommandReturn);

        /// <summary>
        /// Accepts the command
        /// </summary>
        /// <param name="inContext">current command's context</param>
        /// <returns>Command Return</returns>
        CommandReturns Accept(ICommandContext inContext);

        /// <summary>
        /// Rejects the command
        /// </summary>
        /// <param name="inContext">current command's context</param>
        /// <returns>Command Return</returns>
        CommandReturns Reject(ICommandContext inContext);

        /// <summary>
        /// Determine if the command is acceptable
        /// </summary>
        /// <param name="inContext">current command's context</param>
        /// <returns>boolean Returns</returns>
        bool CanAcceptCommand(ICommandContext inContext);

        bool IsExecuting { get; }
        bool CanExecute(object inParameter);
        bool IsCommandAvailable(object inParameter = null);
        void FillNextCommandParameter(ICommandContext inCommandContext);
        /// <summary>
        /// Settable wrapper around this command; ICommandDecorator exposes the wrapped command.
        /// </summary>
        ICommandDecorator Decorator { get; set; }
        CommandOptions Options { get; }
        event EventHandler CanExecuteChanged;
        event EventHandler CanAcceptChanged;
        event CommandTerminatedEventHandler Terminated;
        /// <summary>
        /// Runs a recorded macro and returns the task for awaiting.
        /// </summary>
        System.Threading.Tasks.Task ExecuteMacroAsync(Macros.IMacro inMacro);
    }
}
