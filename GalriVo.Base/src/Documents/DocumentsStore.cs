/*
 * Holds one process-wide store that tracks which document is current and turns that document's
 * state changes into dedicated events. Assigning CurrentDocument goes through SetValueExt into
 * ChangeCurrentDocument, which moves the PropertyChanged subscription from the old document to the
 * new one. It then raises CurrentDocumentChanged, a PropertyChanged notification and the three
 * state events, so listeners can resync in one pass. While a document is current, its IsModifying,
 * IsModified and IsReadOnly notifications are re-raised as the matching store events.
 * CreateDefaultDocument gets a document from the factory, names and initializes it, then makes it
 * current through the same setter.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace GalriVo.Base.Documents
{
    public sealed class DocumentsStore : UnRWEditable
    {
        #region Private Static Members

        /// <summary>
        /// The is thread safe singleton instance.
        /// </summary>
        private static DocumentsStore instance;

        /// <summary>
        /// The thread safe lock
        /// </summary>
        private static readonly object ThreadLock = new object();

        #endregion // Private Static Members

        #region Public Static Properties

        /// <summary>
        /// Gets the current thread safe unique instance
        /// </summary>
        public static DocumentsStore Current
        {
            get
            {
                // The lock makes the null check and the creation one step, so two threads arriving
                // first cannot each build an instance; the field is only ever assigned here, so
                // returning it after the lock reads a settled value.
                lock (ThreadLock)
                {
                    // Set the static instance property if not already set
                    if (instance == null)
                    {
                        instance = new DocumentsStore();
                    }
                }

                return instance;
            }
        }

        #endregion // Public Static Properties

        #region Private members

        /// <summary>
        /// The current document
        /// </summary>
        private IDocument currentDocument;
        /// <summary>
        /// Counter for default document names; it starts at 0 and is only incremented, so names
        /// never repeat within the process.
        /// </summary>
        private int idxDocument;

        #endregion // Private members

        #region Public properties

        public IDocument CurrentDocument
        {
            get { return this.currentDocument; }
            set
            {
                // ChangeCurrentDocument is passed as the setter, so the subscription swap and all
                // notifications live in one place; the default IDocument comparer decides
                // equality.
                this.SetValueExt(
                    this.currentDocument,
                    value,
                    v => { this.ChangeCurrentDocument(v); },
                    EqualityComparer<IDocument>.Default,
                    nameof(this.CurrentDocument),
                    true);
            }
        }

        #endregion // Public properties

        #region Constructors

        // Private constructor for singleton pattern
        private DocumentsStore()
        {
            this.idxDocument = 0;
            this.currentDocument = null;
        }

        #endregion // Constructors

        #region Public Methods

        public IDocument CreateDefaultDocument(Type inType)
        {
            IDocument newDocument = ApplicationContext.GetDocumentFactory().GetDocument(inType);
            // Uses the counter's value before incrementing it: the first call yields "document 0"
            // and leaves the counter at 1, the next yields "document 1".
            newDocument.UserName = $"{"document"} {this.idxDocument++}";

            // Initialization happens before the document becomes current, so handlers of
            // CurrentDocumentChanged never see an uninitialized document.
            newDocument.InitializeDefaultDocument();

            // Assigns through the property rather than the field so the event subscription and
            // change notifications run.
            this.CurrentDocument = newDocument;

            return newDocument;
        }

        #endregion // Public Methods

        #region Events

        private void ChangeCurrentDocument(IDocument inDocument)
        {
            // Unsubscribing first stops the outgoing document from still feeding state events into
            // the store after it is replaced.
            if (this.currentDocument != null)
            {
                // Remove on property changed
                this.currentDocument.PropertyChanged -= this.OnCurrentDocumentPropertyChanged;
            }

            // Captured before the field is overwritten so the event arguments can carry both the
            // previous and the new document.
            IDocument previousDocument = this.currentDocument;

            this.currentDocument = inDocument;

            if (this.currentDocument != null)
            {
                // Add on property changed
                this.currentDocument.PropertyChanged += this.OnCurrentDocumentPropertyChanged;
            }

            this.OnCurrentDocumentChanged(previousDocument);
        }

        public event CurrentDocumentChangedEventHandler CurrentDocumentChanged;
        private void OnCurrentDocumentChanged(IDocument inPreviousDocument)
        {
            // Fires even when the new current document is null; handlers must accept null in the
            // event arguments.
            this.CurrentDocumentChanged?.Invoke(this, new CurrentDocumentChangedEventArgs(inPreviousDocument, this.currentDocument));

            // The three state events that follow are raised unconditionally so listeners refresh
            // their state for the newly current document.
            this.OnPropertyChanged(nameof(this.CurrentDocument), PropertyModifications.Geometry);

            // Define other values
            this.OnCurrentDocumentIsModifyingChanged();
            this.OnCurrentDocumentIsModifiedChanged();
            this.OnCurrentDocumentIsReadOnlyChanged();
        }

        public event CurrentDocumentIsModifyingChangedEventHandler CurrentDocumentIsModifyingChanged;
        private void OnCurrentDocumentIsModifyingChanged()
        {
            this.CurrentDocumentIsModifyingChanged?.Invoke(this, new CurrentDocumentIsModifyingChangedEventArgs(this.currentDocument));
        }

        public event CurrentDocumentIsModifiedChangedEventHandler CurrentDocumentIsModifiedChanged;
        private void OnCurrentDocumentIsModifiedChanged()
        {
            this.CurrentDocumentIsModifiedChanged?.Invoke(this, new CurrentDocumentIsModifiedChangedEventArgs(this.currentDocument));
        }

        public event CurrentDocumentIsReadOnlyChangedEventHandler CurrentDocumentIsReadOnlyChanged;
        private void OnCurrentDocumentIsReadOnlyChanged()
        {
            this.CurrentDocumentIsReadOnlyChanged?.Invoke(this, new CurrentDocumentIsReadOnlyChangedEventArgs(this.currentDocument));
        }

        private void OnCurrentDocumentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // nameof is resolved at compile time to the bare property name, so this does not read
            // CurrentDocument and is safe while it is null; property names other than these three
            // are ignored.
            if (string.Equals(nameof(this.CurrentDocument.IsModifying), e.PropertyName, StringComparison.Ordinal))
            {
                this.OnCurrentDocumentIsModifyingChanged();
            }
            else if (string.Equals(nameof(this.CurrentDocument.IsModified), e.PropertyName, StringComparison.Ordinal))
            {
                this.OnCurrentDocumentIsModifiedChanged();
            }
            else if (string.Equals(nameof(this.CurrentDocument.IsReadOnly), e.PropertyName, StringComparison.Ordinal))
            {
                this.OnCurrentDocumentIsReadOnlyChanged();
            }
        }

        #endregion // Events properties

        #region ICloneable

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override object Clone()
        {
            // The store is a singleton, so producing a second instance by cloning is refused
            // outright.
            throw new InvalidOperationException("DocumentsStore is not cloneable");
        }

        #endregion // ICloneable

        #region ICopyable

        /// <summary>
        /// Creates a new object that is a copy.
        /// </summary>
        /// <param name="inInfos">The copy infos. The documentation should explain the behavior when those values are null</param>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override object Copy(CopyingInfos inInfos)
        {
            // Refused for the same reason as Clone: a copy would be a second store.
            throw new InvalidOperationException("DocumentsStore is not copyable");
        }

        #endregion // ICopyable
    }
}
