/*
 * A command that also exposes its asynchronous tasks, alongside display, help and property-change
 * contracts.
 */
using GalriVo.Base.Types;
using System.Collections.Generic;
using System.ComponentModel;

namespace GalriVo.Base.Commands
{
    public interface IAsyncCommand : ICommand, IDisplayable, IHelpIdProvider, INotifyPropertyChanged
    {
        IEnumerable<IAsyncCommandTask> AsyncTasks { get; }
    }
}
