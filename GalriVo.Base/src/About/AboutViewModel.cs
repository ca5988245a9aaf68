/*
 * Exposes application, device, license and update details for display, reading each value from
 * ApplicationContext.Current on every get. The external component and license lists are copied
 * once into observable collections on first read and then kept. Update values fall back to an
 * empty string or false when there is no updater service. SearchUpdate relays the service's change
 * notifications for HaveUpdate and NewProductVersion only while its search call runs.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using GalriVo.Base.Context;
using GalriVo.Base.Data;
using GalriVo.Base.UI.ViewModels;

namespace GalriVo.Base.About
{
	public class AboutViewModel : ViewModel
	{
		/// <summary>
		/// Null until the matching property is first read; the constructor sets both fields to null
		/// so each collection is filled lazily.
		/// </summary>
		ObservableCollection<IExternalComponentData> externalComponents;
		ObservableCollection<ILicenseData> licenses;

		public string CompanyName
		{
			get { return ApplicationContext.Current.CompanyName; }
		}

		public string ProductName
		{
			get { return ApplicationContext.Current.ProductName; }
		}

		public string Plaform
		{
			get { return ApplicationContext.Current.Platform.ToString(); }
		}

		public string ApplicationVersion
		{
			get { return ApplicationContext.Current.ApplicationVersion; }
		}

		public string ApplicationFileVersion
		{
			get { return CurrentVersions.FileVersion.ToString(); }
		}

		public string DeviceId 
		{
			get { return ApplicationContext.Current.DeviceClientInfosHelper.Id; }
		}

		public string DeviceOperatingSystem 
		{
			get { return ApplicationContext.Current.DeviceClientInfosHelper.OperatingSystem; }
		}

		public string UserName
		{
			get { return ApplicationContext.Current.DeviceClientInfosHelper.UserName; }
		}

		public string SettingsDirectory
		{
			get { return ApplicationContext.Current.SettingsDirectory; }
		}

		public ObservableCollection<IExternalComponentData> ExternalComponents
		{
			get 
			{
				// This is a snapshot taken on first read: components added to the context later do
				// not appear, because the existing collection is returned as it is.
				if (this.externalComponents == null) 
				{
					this.externalComponents = new ObservableCollection<IExternalComponentData>();
					foreach (var externalComponent in ApplicationContext.Current.ExternalComponents) {
						this.externalComponents.Add(externalComponent);
					}
				}
				return this.externalComponents;
			}
		}

		public ObservableCollection<ILicenseData> Licenses
		{
			get 
			{
				if (this.licenses == null) 
				{
					this.licenses = new ObservableCollection<ILicenseData>();
					// Without a license service the collection stays empty, and it stays empty on
					// later reads because it is no longer null.
					if (ApplicationContext.Current.LicenseService != null)
					{
						foreach (var license in ApplicationContext.Current.LicenseService.Licenses) {
							this.licenses.Add(license);
						}
					}
				}
				return this.licenses;
			}
		}

		public string CurrentProductVersion {
			get { return ApplicationContext.Current.UpdaterService != null ? ApplicationContext.Current.UpdaterService.CurrentProductVersion : string.Empty; }
		}

		public string NewProductVersion {
			get { return ApplicationContext.Current.UpdaterService != null ? ApplicationContext.Current.UpdaterService.NewProductVersion : string.Empty; }
		}

		public bool HaveUpdate {
			get { return ApplicationContext.Current.UpdaterService != null && ApplicationContext.Current.UpdaterService.HaveUpdate; }
		}

		public AboutViewModel ()
		{
			this.externalComponents = null;
			this.licenses = null;
		}

		public void SearchUpdate()
		{
			if (ApplicationContext.Current.UpdaterService == null)
				return;

			// The handler is attached only for the search call and is removed in finally even if
			// the call throws, so notifications raised after SearchUpdate returns are not relayed.
			ApplicationContext.Current.UpdaterService.PropertyChanged += UpdaterServicePropertyChanged;
			try
			{
				ApplicationContext.Current.UpdaterService.SearchUpdate();
			}
			finally
			{
				ApplicationContext.Current.UpdaterService.PropertyChanged -= UpdaterServicePropertyChanged;
			}
		}

		void UpdaterServicePropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			// Names are matched ordinally and case-sensitively; changes to CurrentProductVersion
			// are not relayed.
			if (string.Equals(e.PropertyName, "HaveUpdate", System.StringComparison.Ordinal))
				OnPropertyChanged("HaveUpdate");

			else if (string.Equals(e.PropertyName, "NewProductVersion", System.StringComparison.Ordinal))
				OnPropertyChanged("NewProductVersion");
		}
	}
}
