/*
 * One command task with an identifier, a status and a progress value, notifying property changes.
 */
using GalriVo.Core.Types;
using System.ComponentModel;

namespace GalriVo.Base.Commands
{
    public interface ICommandTask : INotifyPropertyChanged
    {
        int Id { get; }
        
        CommandTaskStatus Status { get; }

        ProgressValue Progress { get; }
    }
}
