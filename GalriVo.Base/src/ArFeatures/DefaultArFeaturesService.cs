using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Helpers;
using GalriVo.Base.Options;
using GalriVo.Base.Services;
using GalriVo.Base.Types;
using GalriVo.Base.UI;
using GalriVo.Core.Services;

namespace GalriVo.Base.ArFeatures
{
	/// <summary>
	/// Ar features service
	/// </summary>
	public class DefaultArFeaturesService : Service, IArFeaturesService
	{
		/// <summary>
		/// Guards against opening a second capture prompt while one is still showing; it is cleared
		/// when the prompt task ends.
		/// </summary>
		private bool environmentCaptureMsgBoxIsOpen = false;
		private ArFeaturesOptions arFeaturesOptions = null;
		private IXRManagementService xrManagementService = null;
		/// <summary>
		/// True once an environment capture has been requested.
		/// </summary>
		protected bool haveRequestEnvironmentCapture = false;

		/// <summary>
		/// Default constructor
		/// </summary>
		public DefaultArFeaturesService() : base()
		{ }
		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="inArFeaturesService">The other items.</param>
		public DefaultArFeaturesService(DefaultArFeaturesService inArFeaturesService) : this(inArFeaturesService, null)
		{ }
		/// <summary>
		/// Copy from outside of a project constructor
		/// </summary>
		/// <param name="inArFeaturesService">The other items.</param>
		/// <param name="inInfos">The copying infos.</param>
		public DefaultArFeaturesService(DefaultArFeaturesService inArFeaturesService, CopyingInfos inInfos) : base(inArFeaturesService, inInfos)
		{ }

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="GalriVo.Base.ArFeatures.DefaultArFeaturesService"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="GalriVo.Base.ArFeatures.DefaultArFeaturesService"/>.</returns>
		public override string ToString()
		{
			return "DefaultArFeaturesService";
		}
		/// <summary>
		/// Determines whether the specified <see cref="GalriVo.Base.ArFeatures.DefaultArFeaturesService"/> is equal to the current <see cref="GalriVo.Base.ArFeatures.DefaultArFeaturesService"/>.
		/// </summary>
		/// <param name="obj">The <see cref="GalriVo.Base.ArFeatures.DefaultArFeaturesService"/> to compare with the current <see cref="GalriVo.Base.ArFeatures.DefaultArFeaturesService"/>.</param>
		/// <returns><c>true</c> if the specified <see cref="GalriVo.Base.ArFeatures.DefaultArFeaturesService"/> is equal to the current
		/// <see cref="GalriVo.Base.ArFeatures.DefaultArFeaturesService"/>; otherwise, <c>false</c>.</returns>
		public override bool Equals(object obj)
		{
			return this.Equals(obj as DefaultArFeaturesService);
		}
		/// <summary>
		/// Serves as a hash function for a <see cref="GalriVo.Base.ArFeatures.DefaultArFeaturesService"/> object.
		/// </summary>
		/// <returns>A hash code for this instance that is suitable for use in hashing algorithms and data structures such as a hash table.</returns>
		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		#region IService
		/// <summary>
		/// Starts up this instance.
		/// </summary>
		protected override bool DoRun()
		{
			// The options may be missing, so the handler is only attached when they exist.
			this.arFeaturesOptions = ApplicationContext.Current.OptionsManager.Get<ArFeaturesOptions>();
			if(this.arFeaturesOptions != null)
				this.arFeaturesOptions.PropertyChanged += ArFeaturesOptionsPropertyChanged;

			// The XR management service is used without a null check here and in DoShutdown, so it
			// has to exist when the service runs.
			this.xrManagementService = ApplicationContext.Current.XRManagementService;
			this.xrManagementService.XRModeChanged += XrManagementServiceXRModeChanged;

			return base.DoRun();
		}
		/// <summary>
		/// Shutdowns this instance.
		/// </summary>
		protected override bool DoShutdown()
		{
			if(this.arFeaturesOptions != null)
				this.arFeaturesOptions.PropertyChanged -= ArFeaturesOptionsPropertyChanged;

			// Detaching mirrors DoRun so the service stops hearing mode changes after shutdown.
			this.xrManagementService.XRModeChanged -= XrManagementServiceXRModeChanged;
			
			return base.DoShutdown();
		}
		#endregion

		#region IArFeaturesService
		private IArPlanesManager arPlanesManager = null;
		private IArMeshesManager arMeshesManager = null;
		private IArAnchorsManager arAnchorsManager = null;
		/// <inheritdocs />
		public IArPlanesManager ArPlanesManager
		{
			get
			{
				return arPlanesManager;
			}
		}
		/// <inheritdocs />
		public IArMeshesManager ArMeshesManager
		{
			get
			{
				return arMeshesManager;
			}
		}
		/// <inheritdocs />
		public IArAnchorsManager ArAnchorsManager
		{
			get
			{
				return arAnchorsManager;
			}
		}

		private bool createArItems = true;
		/// <inheritdocs />
		public bool CreateArItems
		{
			get { return this.createArItems; }
			// Setting the same value raises nothing; only a real change reaches the managers and
			// listeners.
			protected set
			{
				if(this.createArItems == value)
					return;

				this.createArItems = value;
				this.OnCreateArItemsChanged(this.createArItems);
			}
		}
		/// <inheritdocs />
		public bool CreateArPlanes
		{
			// These pass-throughs read and write the options object, so they fail when no options
			// were found at run time.
			get { return this.arFeaturesOptions.CreateArPlanes; }
			set
			{
				this.arFeaturesOptions.CreateArPlanes = value;
			}
		}
		/// <inheritdocs />
		public bool CreateArMeshes
		{
			get { return this.arFeaturesOptions.CreateArMeshes; }
			set
			{
				this.arFeaturesOptions.CreateArMeshes = value;
			}
		}
		/// <inheritdocs />
		public double MeshDensity
		{
			get { return this.arFeaturesOptions.MeshDensity; }
			set
			{
				this.arFeaturesOptions.MeshDensity = value;
			}
		}
		/// <inheritdocs />
		public bool CreateArAnchors
		{
			get { return this.arFeaturesOptions.CreateArAnchors; }
			set
			{
				this.arFeaturesOptions.CreateArAnchors = value;
			}
		}
		/// <inheritdocs />
		public XRMode XRMode
		{
			get
			{
				return xrManagementService.GetXRMode();
			}
		}

		/// <inheritdocs />
		public bool RegisterPlanesManager(IArPlanesManager inHelper)
		{
			this.arPlanesManager = inHelper;

			return true;
		}

		/// <inheritdocs />
		public bool UnregisterPlanesManager(IArPlanesManager inHelper)
		{
			// The slot is cleared even when another manager is passed, and the result only says
			// whether it was the registered one.
			bool wasRemoved = (inHelper == this.arPlanesManager);
			this.arPlanesManager = null;

			return wasRemoved;
		}

		/// <inheritdocs />
		public bool RegisterMeshesManager(IArMeshesManager inHelper)
		{
			this.arMeshesManager = inHelper;

			return true;
		}

		/// <inheritdocs />
		public bool UnregisterMeshesManager(IArMeshesManager inHelper)
		{
			bool wasRemoved = (inHelper == this.arMeshesManager);
			this.arMeshesManager = null;

			return wasRemoved;
		}

		/// <inheritdocs />
		public bool RegisterAnchorsManager(IArAnchorsManager inHelper)
		{
			this.arAnchorsManager = inHelper;

			return true;
		}

		/// <inheritdocs />
		public bool UnregisterAnchorsManager(IArAnchorsManager inHelper)
		{
			bool wasRemoved = (inHelper == this.arAnchorsManager);
			this.arAnchorsManager = null;

			return wasRemoved;
		}
		#endregion

		#region IEnvironmentCapture
		/// <inheritdocs />
		public bool CanRequestEnvironmentCapture
		{
			get
			{					
				IARSceneHelper arSceneHelper = ApplicationContext.Current.FindHelper<IARSceneHelper>();
				if (arSceneHelper == null)
					return false;
				
				return arSceneHelper.CanRequestSceneCapture;
			}
		}
		
		/// <inheritdocs />
		public bool RequestEnvironmentCapture()
		{
			// The request is made at most once per instance: later calls return true and show
			// nothing, even if capture was unavailable the first time.
			if(haveRequestEnvironmentCapture) return true;
			haveRequestEnvironmentCapture = true;

			if(!CanRequestEnvironmentCapture) 
				return false;

			if(environmentCaptureMsgBoxIsOpen)
				return true;

			environmentCaptureMsgBoxIsOpen = true;
			// The prompt runs on a background task so this method returns at once; true means the
			// request was taken, not that the user agreed.
			Task.Run(async () =>
			{
				// It is important to delay open of msgbox, to return from the loading to the event loop to be able to dispatch the message box opening task first, otherwise it will failed and return None immediatly as the previous message box.
				await Task.Delay(3000).ConfigureAwait(false);

				try
				{
					return ApplicationContext.MessageBox(null, GalriVo.Base.Properties.Resources.DefaultArFeaturesService_EnvironmentCapture_Title, GalriVo.Base.Properties.Resources.DefaultArFeaturesService_EnvironmentCapture_Question, MsgBoxButton.OkCancel, MsgBoxIcon.Question, MsgBoxReturn.None);
				}
				catch(Exception)
				{
					// A failing message box counts as a refusal, so no capture is started.
					return MsgBoxReturn.Cancel;
				}
			}).ContinueWith((Task<MsgBoxReturn> t) =>
			{
				try
				{
					// Only an explicit Ok starts capture; None, Cancel or a failure leaves the
					// scene unchanged.
					if(t.Result == MsgBoxReturn.Ok)
					{
						IARSceneHelper arSceneHelper = ApplicationContext.Current.FindHelper<IARSceneHelper>();
						if (arSceneHelper == null)
							return;
						
						arSceneHelper.RequestSceneCapture();
					}
				}
				finally
				{
					// Cleared in finally so a later call is not blocked if the capture request
					// throws.
					environmentCaptureMsgBoxIsOpen = false;
				}
			}).ConfigureAwait(false);

			return true;
		}
		#endregion

		#region IEquatable
		/// <summary>
		/// Determines whether the specified <see cref="GalriVo.Base.ArFeatures.DefaultArFeaturesService"/> is equal to the current <see cref="GalriVo.Base.ArFeatures.DefaultArFeaturesService"/>.
		/// </summary>
		/// <param name="other">The <see cref="GalriVo.Base.ArFeatures.DefaultArFeaturesService"/> to compare with the current <see cref="GalriVo.Base.ArFeatures.DefaultArFeaturesService"/>.</param>
		/// <returns><c>true</c> if the specified <see cref="GalriVo.Base.ArFeatures.DefaultArFeaturesService"/> is equal to the current
		/// <see cref="GalriVo.Base.ArFeatures.DefaultArFeaturesService"/>; otherwise, <c>false</c>.</returns>
		public bool Equals(DefaultArFeaturesService other)
		{
			if(other == null) return false;

			return base.Equals(other);
		}
		/// <inheritdocs />
		public override bool Equalise(object inOther)
		{
			DefaultArFeaturesService other = inOther as DefaultArFeaturesService;
			if(other == null) return false;

			return base.Equalise(other);
		}
		#endregion
		#region ICloneable & IID2Copiable
		/// <inheritdocs />
		public override object Clone()
		{
			return new DefaultArFeaturesService(this);
		}
		/// <inheritdocs />
		public override object Copy(CopyingInfos inInfos)
		{
			return new DefaultArFeaturesService(this);
		}
		#endregion

		/// <summary>
		/// Dispose the specified disposing.
		/// </summary>
		/// <param name="disposing">If set to <c>true</c> disposing.</param>
		protected override void Dispose(bool disposing)
        {
        }

		/// <summary>
		/// Raises the CreateArPlanesChanged event.
		/// </summary>
		protected virtual void OnCreateArPlanesChanged(bool inCreateArPlanes)
		{
			if (this.arPlanesManager != null)
				this.arPlanesManager.OnCreateArPlanesChanged(inCreateArPlanes);

			OnPropertyChanged("CreateArPlanes", PropertyModifications.Data);
		}

		/// <summary>
		/// Raises the CreateArMeshesChanged event.
		/// </summary>
		protected virtual void OnCreateArMeshesChanged(bool inCreateArMeshes)
		{
			if (this.arMeshesManager != null)
				this.arMeshesManager.OnCreateArMeshesChanged(inCreateArMeshes);

			OnPropertyChanged("CreateArMeshes", PropertyModifications.Data);
		}

		/// <summary>
		/// Raises the MeshDensityChanged event.
		/// </summary>
		protected virtual void OnMeshDensityChanged(double inMeshDensity)
		{
			if (this.arMeshesManager != null)
				this.arMeshesManager.OnMeshDensityChanged(inMeshDensity);

			OnPropertyChanged("MeshDensity", PropertyModifications.Data);
		}

		/// <summary>
		/// Raises the CreateArAnchorsChanged event.
		/// </summary>
		protected virtual void OnCreateArAnchorsChanged(bool inCreateArAnchors)
		{
			if (this.arAnchorsManager != null)
				this.arAnchorsManager.OnCreateArAnchorsChanged(inCreateArAnchors);
			
			OnPropertyChanged("CreateArAnchors", PropertyModifications.Data);
		}

		/// <summary>
		/// Raises the XRModeChanged event.
		/// </summary>
		protected virtual void OnXRModeChanged(XRMode inXRMode)
		{
			if (this.arPlanesManager != null)
				this.arPlanesManager.OnXRModeChanged(inXRMode);
			if (this.arMeshesManager != null)
				this.arMeshesManager.OnXRModeChanged(inXRMode);
			if (this.arAnchorsManager != null)
				this.arAnchorsManager.OnXRModeChanged(inXRMode);

			OnPropertyChanged("XRMode", PropertyModifications.Data);
		}

		/// <summary>
		/// Raises the CreateArItemsChanged event.
		/// </summary>
		protected virtual void OnCreateArItemsChanged(bool inCreateArItems)
		{
			if (this.arPlanesManager != null)
				this.arPlanesManager.OnCreateArItemsChanged(inCreateArItems);
			if (this.arMeshesManager != null)
				this.arMeshesManager.OnCreateArItemsChanged(inCreateArItems);
			if (this.arAnchorsManager != null)
				this.arAnchorsManager.OnCreateArItemsChanged(inCreateArItems);

			OnPropertyChanged("CreateArItems", PropertyModifications.Data);
		}

		private void ArFeaturesOptionsPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// The plane, mesh, density and anchors options are forwarded to the managers.
			if(string.Equals("CreateArMeshes", e.PropertyName, StringComparison.InvariantCulture))
			{
				OnCreateArMeshesChanged(this.arFeaturesOptions != null && this.arFeaturesOptions.CreateArMeshes);
			}
			else if(string.Equals("CreateArPlanes", e.PropertyName, StringComparison.InvariantCulture))
			{
				OnCreateArPlanesChanged(this.arFeaturesOptions != null && this.arFeaturesOptions.CreateArPlanes);
			}
			else if(string.Equals("MeshDensity", e.PropertyName, StringComparison.InvariantCulture))
			{
				// Unlike the other branches, this one reads the options without a null check.
				OnMeshDensityChanged(this.arFeaturesOptions.MeshDensity);
			}
			else if(string.Equals("CreateArAnchors", e.PropertyName, StringComparison.InvariantCulture))
			{
				OnCreateArAnchorsChanged(this.arFeaturesOptions != null && this.arFeaturesOptions.CreateArAnchors);
			}
		}

		private void XrManagementServiceXRModeChanged(IXRManagementService sender)
		{
			// The mode is read from the sender, so managers see the mode at the time of the event.
			OnXRModeChanged(sender.GetXRMode());
		}
	}
}
