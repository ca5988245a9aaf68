/*
 * Holds two QR-code switches: whether to load the associated file, and whether to create a QR code
 * when a file is saved. They default to true and false. The same defaults are set again in
 * OnDeserializing because data-contract deserialization does not run constructors. Property edits
 * and Equalise go through SetValue with a change callback, while constructors and ReadRaw assign
 * fields directly. Persistence writes the base state, then LoadAssociatedFile, then
 * CreateQRCodeWhenSaveFile. The reader constructor and ReadRaw read back in that same order.
 * Title, description and image come from resources, and the view model is a generic editable view
 * model over this instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.Context;

namespace GalriVo.Base.Options
{
    /// <summary>
    /// QRCode options.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class QRCodeOptions : Options, IEquatable<QRCodeOptions>
    {
        #region Private Attributes

        /// <summary>
        /// Fixed identity returned by GetTypeIdentifier for the known-object mechanism.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("64D675A4-2F30-4201-97D0-72C70EAF1B6C");

        private bool loadAssociatedFile;
        private bool createQRCodeWhenSaveFile;
		#endregion

		#region Properties

        /// <summary>
        /// The attribute points at a Properties.Resources entry by name, and DataMember puts the
        /// property in the data contract.
        /// </summary>
        [BooleanParameterType(Name = "QRCodeOptions_LoadAssociatedFile", ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public bool LoadAssociatedFile
        {
            get { return this.loadAssociatedFile; }
            set
            {
                // The assignment and the Data change notification happen only inside the callback
                // passed to SetValue.
                this.SetValue(this.loadAssociatedFile, value,
                    delegate(bool b)
                    {
                        this.loadAssociatedFile = b;
                        this.OnPropertyChanged("LoadAssociatedFile", PropertyModifications.Data);
                    },
                    "LoadAssociatedFile", true);
            }
        }

        [BooleanParameterType(Name = "QRCodeOptions_CreateQRCodeWhenSaveFile", ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public bool CreateQRCodeWhenSaveFile
        {
            get { return this.createQRCodeWhenSaveFile; }
            set
            {
                // Same pattern as LoadAssociatedFile: SetValue gets the old value, the new value,
                // a callback that stores and notifies, and the name.
                this.SetValue(this.createQRCodeWhenSaveFile, value,
                    delegate (bool b)
                    {
                        this.createQRCodeWhenSaveFile = b;
                        OnPropertyChanged("CreateQRCodeWhenSaveFile", PropertyModifications.Data);
                    },
                    "CreateQRCodeWhenSaveFile", true);
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="QRCodeOptions"/> class.
        /// </summary>
        public QRCodeOptions()
        {
            // Construction defaults. OnDeserializing repeats them for data-contract
            // deserialization.
            loadAssociatedFile = true;
            createQRCodeWhenSaveFile = false;
        }

        /// <summary>
        /// Used by the reader delegate. After the base reads, the two booleans are read in the
        /// order WriteRaw wrote them.
        /// </summary>
        private QRCodeOptions(IReader inReader)
            : base(inReader)
        {
            loadAssociatedFile = inReader.ReadBool("LoadAssociatedFile");
            createQRCodeWhenSaveFile = inReader.ReadBool("CreateQRCodeWhenSaveFile");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QRCodeOptions"/> class.
        /// </summary>
        /// <param name="inQRCodeOptions">The in options.</param>
        public QRCodeOptions(QRCodeOptions inQRCodeOptions)
            : this(inQRCodeOptions, null)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QRCodeOptions"/> class.
        /// </summary>
        /// <param name="inQRCodeOptions">The in options.</param>
        public QRCodeOptions(QRCodeOptions inQRCodeOptions, CopyingInfos inInfos)
            : base(inQRCodeOptions, inInfos)
        {
            // Copies both flags directly. CopyingInfos only goes to the base, and the one-argument
            // constructor passes null.
            loadAssociatedFile = inQRCodeOptions.loadAssociatedFile;
            createQRCodeWhenSaveFile = inQRCodeOptions.createQRCodeWhenSaveFile;
        }
        #region IEditable Members

        public override string Title
        {
            // Both texts come from the resource file, so they follow its localisation.
            get { return Properties.Resources.QRCodeOptions_Title; }
        }

        public override string Descr
        {
            get { return Properties.Resources.QRCodeOptions_Descr; }
        }

        protected override string GetImageResourceName()
        {
            return "GalriVo.Base.Images.qrcode.options";
        }

        #endregion

        #region Object Members

        public override bool Equals(object obj)
        {
            var other = obj as QRCodeOptions;
            if (other == null) return false;
            return Equals(other);
        }

        public override int GetHashCode()
        {
            // Packs the two flags into bits 0 and 1, giving 0 to 3. For example, load true and
            // create false give 1, and both true give 3. Instances that Equals treats as equal
            // share the flags, so they hash alike.
            return (loadAssociatedFile ? 1 : 0) | (createQRCodeWhenSaveFile ? 2 : 0);
        }

        /// <summary>
        /// Data-contract deserialization does not call constructors. Setting the defaults here
        /// gives members missing from the stream the same values a new instance would have.
        /// </summary>
        protected override void OnDeserializing(StreamingContext inContext)
        {
            base.OnDeserializing(inContext);
            loadAssociatedFile = true;
            createQRCodeWhenSaveFile = false;
        }

        #endregion

        #region IViewModelable Members

        public override IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions)
        {
            // The context and creation options are not used. The view model always wraps this
            // instance.
            return new EditableViewModel<QRCodeOptions>(this);
        }
        
        #endregion

        #region IEquatable<QRCodeOptions> Members

        public bool Equals(QRCodeOptions other)
        {
            if (other == null) return false;
            // Both flags must match before the base comparison runs.
            if (loadAssociatedFile != other.loadAssociatedFile) return false;
            if (createQRCodeWhenSaveFile != other.createQRCodeWhenSaveFile) return false;
            return base.Equals(other);
        }

        #endregion

        #region IEqualizable

        /// <summary>
        /// Copies each differing flag through its property so notifications fire, and returns true
        /// if any flag or the base state changed. A non-QRCodeOptions argument returns false and
        /// changes nothing.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            var other = inOther as QRCodeOptions;
            if (other == null) return false;
            var modified = false;
            if (loadAssociatedFile != other.loadAssociatedFile)
            {
                LoadAssociatedFile = other.loadAssociatedFile;
                modified = true;
            }
            if (createQRCodeWhenSaveFile != other.createQRCodeWhenSaveFile)
            {
                CreateQRCodeWhenSaveFile = other.createQRCodeWhenSaveFile;
                modified = true;
            }
            // The non-short-circuit |= keeps base.Equalise running even after a flag changed.
            modified |= base.Equalise(other);
            return modified;
        }
        #endregion

        #region IKnownObjectable Members

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Named by the class-level KnownType attribute. It lists every type from the
            // application's known-object factory for the serializer.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Empty-instance factory carrying the defaults true and false.
            return () => new QRCodeOptions();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new QRCodeOptions(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(QRCodeOptions) };
        }

        #endregion

        #region ICloneable Members

        public override object Clone()
        {
            return new QRCodeOptions(this);
        }

        #endregion

        #region ICopiable members

        public override object Copy(CopyingInfos inInfos)
        {
            return new QRCodeOptions(this, inInfos);
        }
        #endregion

        #region IWritable Members

        /// <summary>
        /// The order is base, LoadAssociatedFile, CreateQRCodeWhenSaveFile. The total is the sum
        /// the writer calls report.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            var totalWritten = base.WriteRaw(inWriter);
            totalWritten += inWriter.WriteBool("LoadAssociatedFile", loadAssociatedFile);
            totalWritten += inWriter.WriteBool("CreateQRCodeWhenSaveFile", createQRCodeWhenSaveFile);
            return totalWritten;
        }

        #endregion

        #region IReadable Members

        protected override void ReadRaw(IReader inReader)
        {
            // Must read in the exact order WriteRaw used. The fields are assigned directly,
            // without notification.
            base.ReadRaw(inReader);
            loadAssociatedFile = inReader.ReadBool("LoadAssociatedFile");
            createQRCodeWhenSaveFile = inReader.ReadBool("CreateQRCodeWhenSaveFile");
        }

        #endregion
    }
}
