/*
 * Declares a service that hands out the current and default VR and AR template files and template
 * directories. It raises events when the default template or the templates directory changes.
 */
using System;
using System.ComponentModel;
using GalriVo.Core.Services;
using GalriVo.Core.Types;
using GalriVo.Core.RW;
using GalriVo.Core.RW.Readers;

namespace GalriVo.Base.Storages
{
	public interface ITemplateDocumentsService : IService, IDisposable, INotifyPropertyChanged
	{
		IStorageFile GetTemplateVR();
		IStorageFile GetDefaultTemplateVR();
		IStorageFile GetTemplateAR();
		IStorageFile GetDefaultTemplateAR();
		string GetTemplatesDirectory();
		string GetDefaultTemplatesDirectory();

		event DefaultTemplateChangedEventHandler DefaultTemplateChanged;
		event TemplatesDirectoryChangedEventHandler TemplatesDirectoryChanged;
	}
}
