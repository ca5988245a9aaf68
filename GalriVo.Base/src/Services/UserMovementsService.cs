/*
 * Keeps an IsUserMovementsEnable flag that is the inverse of the passthrough option. On run it
 * fetches PassthroughOptions from the options manager, sets the flag, and subscribes to the
 * options' property changes; shutdown removes that subscription. Each PassthroughEnable change is
 * routed through the virtual OnPassthroughEnableChanged, which sets the flag and so raises a
 * change notification. Equality, equalisation and copying consider only the flag, never the
 * options reference.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Options;

namespace GalriVo.Base.Services
{
    public class UserMovementsService : Service, IUserMovementsService
    {
        /// <summary>
        /// Held so the handler can read the live value and so the subscription can be removed at
        /// shutdown; null before the service runs.
        /// </summary>
        private PassthroughOptions passthroughOptions;
        private bool isUserMovementsEnable;
        public bool IsUserMovementsEnable
        {
            get { return isUserMovementsEnable; }
            set
            {
                if (isUserMovementsEnable == value)
                    return;
                isUserMovementsEnable = value;
                OnPropertyChanged("IsUserMovementsEnable", PropertyModifications.Data);
            }
        }
        public UserMovementsService()
            : base()
        {
            passthroughOptions = null;
            // Movements count as enabled until DoRun has read the options.
            isUserMovementsEnable = true;
        }
        public UserMovementsService(UserMovementsService inUserMovementsService)
            : this(inUserMovementsService, null)
        {
        }
        public UserMovementsService(UserMovementsService inUserMovementsService, CopyingInfos inInfos)
            : base(inUserMovementsService, inInfos)
        {
            // The copy takes only the flag; it has no options reference or subscription until it
            // runs itself.
            passthroughOptions = null;
            isUserMovementsEnable = inUserMovementsService.isUserMovementsEnable;
        }
        public override string ToString()
        {
            return Properties.Resources.NotificationsService_Title;
        }
        public override bool Equals(object obj)
        {
            return Equals(obj as UserMovementsService);
        }
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }
        protected override bool DoRun()
        {
            passthroughOptions = ApplicationContext.Current.OptionsManager.Get<PassthroughOptions>();
            // For example, passthrough on gives false, and passthrough off or no options at all
            // gives true; the setter notifies only when the value changes.
            IsUserMovementsEnable = passthroughOptions == null || !passthroughOptions.PassthroughEnable;
            if (passthroughOptions != null)
                passthroughOptions.PropertyChanged += PassthroughOptionsPropertyChanged;
            return base.DoRun();
        }
        protected override bool DoShutdown()
        {
            if (passthroughOptions != null)
                passthroughOptions.PropertyChanged -= PassthroughOptionsPropertyChanged;
            return base.DoShutdown();
        }
        public bool Equals(UserMovementsService other)
        {
            if (other == null)
                return false;
            // Only the flag is compared; the held options object plays no part in equality.
            if (isUserMovementsEnable != other.isUserMovementsEnable)
                return false;
            return base.Equals(other);
        }
        public override bool Equalise(object inOther)
        {
            UserMovementsService other = inOther as UserMovementsService;
            if (other == null)
                return false;
            // Returns true if the flag was changed here or if the base reported a change.
            bool modified = false;
            if (isUserMovementsEnable != other.isUserMovementsEnable)
            {
                IsUserMovementsEnable = other.isUserMovementsEnable;
                modified = true;
            }
            modified |= base.Equalise(other);
            return modified;
        }
        public override object Clone()
        {
            return new UserMovementsService(this);
        }
        public override object Copy(CopyingInfos inInfos)
        {
            return new UserMovementsService(this);
        }
        protected override void Dispose(bool disposing)
        {
            // Nothing to do
        }
        /// <summary>
        /// Virtual so a subclass can react differently; the default maps passthrough on to
        /// movements off.
        /// </summary>
        protected virtual void OnPassthroughEnableChanged(bool inPassthroughEnable)
        {
            IsUserMovementsEnable = !inPassthroughEnable;
        }
        private void PassthroughOptionsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The current value is read back from the options rather than taken from the event
            // arguments, and it is treated as false if the options are gone.
            if (string.Equals("PassthroughEnable", e.PropertyName, StringComparison.InvariantCulture))
                OnPassthroughEnableChanged(passthroughOptions != null && passthroughOptions.PassthroughEnable);
        }
    }
}
