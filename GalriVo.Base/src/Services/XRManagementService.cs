/*
 * Describes the device's XR support to the rest of the application. It holds fixed capabilities
 * and two optional subsystem type names, set once at construction, and raises an XRModeChanged
 * event. That event is driven by PassthroughOptions: DoRun subscribes to the options object's
 * property changes and DoShutdown unsubscribes, so events flow only between Run and Shutdown. When
 * "PassthroughEnable" changes, the handler raises XRModeChanged with no payload, so listeners must
 * query the service again. Equality covers capabilities plus the inherited status check, while
 * hashing uses object identity.
 */
using System.ComponentModel;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Options;
using GalriVo.Base.Properties;
using GalriVo.Base.Types;

namespace GalriVo.Base.Services
{
    /// <summary>
    /// XR Management Service
    /// </summary>
    public class XRManagementService :
        Service,
        IXRManagementService
    {
        /// <summary>
        /// Capabilities
        /// </summary>
        private readonly XRCapabilities capabilities;

        /// <summary>
        /// Camera Subsystem TypeName
        /// </summary>
        private readonly string cameraSubsystemTypeName;

        /// <summary>
        /// Occlusion Subsystem TypeName
        /// </summary>
        private readonly string occlusionSubsystemTypeName;

        /// <summary>
        /// Gets the XR capabilities
        /// </summary>
        public virtual XRCapabilities GetXRCapabilities()
        {
            return this.capabilities;
        }

        /// <summary>
        /// Gets the XR mode
        /// </summary>
        public virtual XRMode GetXRMode()
        {
            // Reports Unknown here; because the method is virtual, derived classes can override it
            // to report a real mode.
            return XRMode.Unknown;
        }

        /// <summary>
        /// Gets the camera subsystem type name
        /// </summary>
        public string GetCameraSubsystemTypeName()
        {
            return this.cameraSubsystemTypeName;
        }

        /// <summary>
        /// Gets the occlusion subsystem type name
        /// </summary>
        public string GetOcclusionSubsystemTypeName()
        {
            return this.occlusionSubsystemTypeName;
        }

        /// <summary>
        /// XR mode changed event
        /// </summary>
        public event XRModeChangedEventHandler XRModeChanged;

        /// <summary>
        /// Constructor
        /// </summary>
        public XRManagementService()
        {
            // No capabilities and no subsystem type names, so the getters return None and null.
            this.capabilities = XRCapabilities.None;
            this.cameraSubsystemTypeName = null;
            this.occlusionSubsystemTypeName = null;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public XRManagementService(XRCapabilities inXRCapabilities)
        {
            this.capabilities = inXRCapabilities;
            this.cameraSubsystemTypeName = null;
            this.occlusionSubsystemTypeName = null;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public XRManagementService(
                XRCapabilities inXRCapabilities,
                string inCameraSubsystemTypeName,
                string inOcclusionSubsystemTypeName)
        {
            // Either type name may be null, as the shorter constructors also leave them.
            this.capabilities = inXRCapabilities;
            this.cameraSubsystemTypeName = inCameraSubsystemTypeName;
            this.occlusionSubsystemTypeName = inOcclusionSubsystemTypeName;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public XRManagementService(XRManagementService inXRManagementService)
            : this(inXRManagementService, null)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public XRManagementService(XRManagementService inXRManagementService, CopyingInfos inInfos)
            : base(inXRManagementService, inInfos)
        {
            // The copy takes all three values as they are, alongside the status already copied by
            // the Service constructor.
            this.capabilities = inXRManagementService.capabilities;
            this.cameraSubsystemTypeName = inXRManagementService.cameraSubsystemTypeName;
            this.occlusionSubsystemTypeName = inXRManagementService.occlusionSubsystemTypeName;
        }

        /// <summary>
        /// Stringify
        /// </summary>
        public override string ToString()
        {
            return Resources.NotificationsService_Title;
        }

        /// <summary>
        /// Equals
        /// </summary>
        public override bool Equals(object obj)
        {
            // A null argument or one of another type becomes null here, which makes the typed
            // overload return false.
            return Equals(obj as XRManagementService);
        }

        /// <summary>
        /// Equals
        /// </summary>
        public bool Equals(XRManagementService other)
        {
            if (other == null)
            {
                return false;
            }

            // Only capabilities are compared here; the two subsystem type names take no part in
            // equality.
            if (this.capabilities != other.capabilities)
            {
                return false;
            }

            // Service.Equals compares status first, then falls through to the inherited editable
            // comparison.
            return base.Equals(other);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        public override int GetHashCode()
        {
            // Identity-based hash, so each instance hashes differently whatever its field values.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// DoRun
        /// </summary>
        protected override bool DoRun()
        {
            // The handler is attached before base.DoRun sets Status to Running. If no
            // PassthroughOptions is registered, the service still runs but never raises
            // XRModeChanged.
            var options = ApplicationContext.Current.OptionsManager.Get<PassthroughOptions>();
            if (options != null)
            {
                options.PropertyChanged += Handle_PassThroughOptions_PropertyChanged;
            }

            return base.DoRun();
        }

        /// <summary>
        /// DoShutdown
        /// </summary>
        protected override bool DoShutdown()
        {
            // Fetches the options object again and removes the same handler, so mode events stop
            // after shutdown.
            var options = ApplicationContext.Current.OptionsManager.Get<PassthroughOptions>();
            if (options != null)
            {
                options.PropertyChanged -= Handle_PassThroughOptions_PropertyChanged;
            }

            return base.DoShutdown();
        }

        /// <summary>
        /// Equalise
        /// </summary>
        public override bool Equalise(object inOther)
        {
            // Objects of any other type return false before reaching the base comparison.
            var other = inOther as XRManagementService;
            if (other == null)
            {
                return false;
            }

            return base.Equalise(other);
        }

        /// <summary>
        /// Clone
        /// </summary>
        public override object Clone()
        {
            // Clone and Copy both go through the single-argument copy constructor, which passes
            // null CopyingInfos to the base; the inInfos given to Copy is not forwarded.
            return new XRManagementService(this);
        }

        /// <summary>
        /// Copy
        /// </summary>
        public override object Copy(CopyingInfos inInfos)
        {
            return new XRManagementService(this);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        protected override void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Raises the XRModeChanged event.
        /// </summary>
        protected virtual void OnXRModeChanged()
        {
            // The event carries only the sender; with no subscribers the null-conditional call
            // does nothing.
            this.XRModeChanged?.Invoke(this);
        }

        /// <summary>
        /// Handles passthrough options property changed
        /// </summary>
        private void Handle_PassThroughOptions_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Matches the exact, case-sensitive property name; changes to any other passthrough
            // option are ignored.
            if (string.Equals("PassthroughEnable", e.PropertyName, System.StringComparison.InvariantCulture))
            {
                // Property has changed, so raise our own event.
                OnXRModeChanged();
            }
        }
    }
}
