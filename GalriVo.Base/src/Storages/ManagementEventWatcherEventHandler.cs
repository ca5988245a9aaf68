/*
 * Declares the callback signature for watcher events; it receives the watcher service and the
 * event arguments.
 */
using GalriVo.Core.Services;
using GalriVo.Core.Types;
using GalriVo.Core.RW.Readers;

namespace GalriVo.Base.Storages
{
	public delegate void ManagementEventWatcherEventHandler(IManagementEventWatcherService inSender, ManagementEventWatcherEventArgs inEventArgs);
}
