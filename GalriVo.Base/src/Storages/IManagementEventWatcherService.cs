/*
 * Service whose only member is the EventArrived event.
 */
using GalriVo.Core.Services;

namespace GalriVo.Base.Storages
{
    public interface IManagementEventWatcherService : IService
    {
        event ManagementEventWatcherEventHandler EventArrived;
    }
}
