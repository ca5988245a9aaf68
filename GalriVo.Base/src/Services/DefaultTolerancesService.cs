/*
 * Tracks which tolerances provider applies: a default one read from the options manager when the
 * service runs, and a current one that follows the active document. Running the service loads the
 * default and subscribes to the document store's current-document event, and shutdown
 * unsubscribes. Each document change sets Current to the new document when it implements
 * ITolerancesProvider and to null otherwise. GetTolerancesProvider prefers Current and falls back
 * to Default. Equality, Equalise and copying work on the two provider references.
 */
using System;
using System.Runtime.CompilerServices;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Options;
using GalriVo.Base.Context;
using GalriVo.Base.Commands;
using GalriVo.Base.Types;

namespace GalriVo.Base.Services
{
    public sealed class DefaultTolerancesService : Service, IDefaultTolerancesService
    {
        /// <summary>
        /// Fallback provider, filled in DoRun from options registered under the ITolerancesProvider
        /// type; it stays null when none is found.
        /// </summary>
        private ITolerancesProvider _default;
        /// <summary>
        /// Provider taken from the active document, or null when that document does not implement
        /// ITolerancesProvider.
        /// </summary>
        private ITolerancesProvider _current;
        public ITolerancesProvider Default
        {
            get
            {
                return _default;
            }
            set
            {
                // Assigning the same reference again returns early, so listeners are notified only
                // on a real change.
                if (ReferenceEquals(_default, value))
                    return;
                _default = value;
                OnPropertyChanged("Default", PropertyModifications.Data);
            }
        }
        public ITolerancesProvider Current
        {
            get { return _current; }
            set
            {
                if (ReferenceEquals(_current, value))
                    return;
                _current = value;
                OnPropertyChanged("Current", PropertyModifications.Data);
            }
        }
        public DefaultTolerancesService()
            : base()
        {
            _default = null;
            _current = null;
        }
        public DefaultTolerancesService(DefaultTolerancesService inDefaultTolerancesService)
            : this(inDefaultTolerancesService, null)
        {
        }
        /// <summary>
        /// The copy shares the source's provider references; it does not subscribe to document
        /// changes unless it is run itself.
        /// </summary>
        public DefaultTolerancesService(DefaultTolerancesService inDefaultTolerancesService, CopyingInfos inInfos)
            : base(inDefaultTolerancesService, inInfos)
        {
            _default = inDefaultTolerancesService._default;
            _current = inDefaultTolerancesService._current;
        }
        public override string ToString()
        {
            return Properties.Resources.NotificationsService_Title;
        }
        public override bool Equals(object obj)
        {
            return Equals(obj as DefaultTolerancesService);
        }
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }
        protected override bool DoRun()
        {
            IOptions options;
            // Writes the field directly, so no Default change notification is raised; when the
            // lookup fails the earlier value is kept.
            if (ApplicationContext.Current.OptionsManager.TryFind(typeof(ITolerancesProvider), out options))
                _default = (ITolerancesProvider)options;
            // Must be balanced by the unsubscribe in DoShutdown, or the store keeps calling this
            // service after shutdown.
            DocumentsStore.Current.CurrentDocumentChanged += OnCurrentDocumentChanged;
            return base.DoRun();
        }
        protected override bool DoShutdown()
        {
            DocumentsStore.Current.CurrentDocumentChanged -= OnCurrentDocumentChanged;
            return base.DoShutdown();
        }
        /// <summary>
        /// For example, with a document that is not a provider active, Current is null and Default
        /// is returned, which may itself be null.
        /// </summary>
        public ITolerancesProvider GetTolerancesProvider()
        {
            if (_current != null)
                return _current;
            return _default;
        }
        public bool Equals(DefaultTolerancesService other)
        {
            if (other == null)
                return false;
            // Providers are compared by reference, not by content.
            if (!ReferenceEquals(_default, other._default))
                return false;
            if (!ReferenceEquals(_current, other._current))
                return false;
            return base.Equals(other);
        }
        /// <summary>
        /// Takes the other service's references through the property setters so that change
        /// notifications fire; returns true if this level or the base changed anything.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            DefaultTolerancesService other = inOther as DefaultTolerancesService;
            if (other == null)
                return false;
            bool modified = false;
            if (!ReferenceEquals(_default, other._default))
            {
                Default = other._default;
                modified = true;
            }
            if (!ReferenceEquals(_current, other._current))
            {
                Current = other._current;
                modified = true;
            }
            modified |= base.Equalise(other);
            return modified;
        }
        public override object Clone()
        {
            return new DefaultTolerancesService(this);
        }
        public override object Copy(CopyingInfos inInfos)
        {
            return new DefaultTolerancesService(this);
        }
        protected override void Dispose(bool disposing)
        {
            // Nothing to do
        }
        private void OnCurrentDocumentChanged(object sender, CurrentDocumentChangedEventArgs e)
        {
            // The 'as' cast yields null for documents that are not providers, which clears Current
            // and lets the default apply.
            Current = e.CurrentDocument as ITolerancesProvider;
        }
    }
}
