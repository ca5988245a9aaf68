/*
 * Names the two watcher event kinds; by implicit numbering Inserted is 0 and Removed is 1.
 */
using GalriVo.Core.Services;
using GalriVo.Core.Types;
using GalriVo.Core.RW.Readers;

namespace GalriVo.Base.Storages
{
	public enum ManagementEventWatcherEventType : byte
	{
		Inserted,
		Removed
	}
}
