/*
 * Declares the callback for the templates directory change event, taking a sender and event
 * arguments.
 */
using GalriVo.Core.Services;
using GalriVo.Core.Types;
using GalriVo.Core.RW.Readers;

namespace GalriVo.Base.Storages
{
	public delegate void TemplatesDirectoryChangedEventHandler(object inSender, TemplatesDirectoryChangedEventArgs inEventArgs);
}
