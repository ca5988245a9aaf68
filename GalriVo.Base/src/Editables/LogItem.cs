using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Data;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Core.Data;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Base.Editables
{
    /// <summary>
    /// Represents a log item.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class LogItem : Editable, ILogItemDataProvider, IEquatable<LogItem>
    {
        /// <summary>
        /// Type <see cref="Guid"/>.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("80ffcff4-6578-4ebb-9a6b-60f37688eb47");

        /// <summary>
        /// <see cref="LogItemData"/>.
        /// </summary>
        private LogItemData data;

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        [DataMember]
        public LogItemData Data
        {
            get
            {
                return this.data;
            }

            set
            {
                // Routed through SetValue rather than assigned directly so the change goes through
                // the base class's change tracking and raises the Data notification with
                // PropertyModifications.Data.
                this.SetValue(this.data, value, (v) => { this.data = v; this.OnPropertyChanged("Data", PropertyModifications.Data); }, "Data", true);
            }
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public LogItem()
        {
            // A fresh item always owns a data object, so Equals, Equalise and WriteRaw can use
            // data without a null check on this path.
            this.data = new LogItemData(this);
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="inReader">The reader.</param>
        protected LogItem(IReader inReader)
            : base(inReader)
        {
            // The key "Data" must match the one WriteRaw writes, or a saved item reads back with
            // different data.
            this.data = inReader.ReadReadable<LogItemData>("Data");
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="inLogItem">The <see cref="LogItem"/> to clone.</param>
        public LogItem(LogItem inLogItem)
            : this(inLogItem, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="inLogItem">The <see cref="LogItem"/> to clone.</param>
        /// <param name="inInfos">The <see cref="CopyingInfos"/>.</param>
        public LogItem(LogItem inLogItem, CopyingInfos inInfos)
            : base(inLogItem, inInfos)
        {
            // The data is cloned with this new item as owner, so the copy never shares a data
            // object with its source.
            this.data = (LogItemData)inLogItem.data.Clone(this);
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        public override string ToString()
        {
            // The null-conditional keeps ToString working when data is null, which the reader
            // paths can leave; the result is then the class name followed by a space.
            return LocalizedClassName + " " + this.data?.ToString();
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this
        /// instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Anything that is not a LogItem, null included, is unequal; a subclass instance
            // passes the pattern and is compared by content.
            if (!(obj is LogItem li))
            {
                return false;
            }
            return this.Equals(li);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        public override int GetHashCode()
        {
            // The hash is by reference, not by content, so two items that Equals reports equal can
            // hash differently; content equality cannot be relied on for hashed lookups.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Gets a value representing the undo redo manager of this instance.
        /// </summary>
        public override UndoRedo.IUndoRedoManager UndoRedoManager
        {
            // A null manager means this item keeps no undo and redo history of its own.
            get { return null; }
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        public bool Equals(LogItem other)
        {
            // This dereferences both data fields, so a null other or a null data throws instead of
            // returning false.
            if (!this.data.Equals(other.data))
            {
                return false;
            }
            return base.Equals(other);
        }

        /// <summary>
        /// Equalises the content of this instance to the content of the other instance.
        /// </summary>
        /// <param name="inOther">The other instance.</param>
        /// <returns>Whether the content of this instance has changed because of the equalise.</returns>
        public override bool Equalise(object inOther)
        {
            LogItem inst = inOther as LogItem;
            if (inst == null)
            {
                return false;
            }
            bool result = false;
            // The non-short-circuiting |= makes both the data and the base content always
            // equalised, even when the first already reported a change.
            result |= this.data.Equalise(inst.data);
            result |= base.Equalise(inst);
            return result;
        }

        /// <summary>
        /// Gets the known type. Implementation of a <see cref="KnownTypeAttribute"/>.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Named by the KnownType attribute on the class, so renaming this method breaks data
            // contract serialization; every factory-registered type becomes a known type.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Gets the type identifier.
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            // Saved data identifies this type by this Guid; changing it orphans items already
            // written.
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets a <see cref="InstanciateKnownObjectDelegate"/> for this type.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () =>
            {
                return new LogItem();
            };
        }

        /// <summary>
        /// Gets a <see cref="InstanciateWithReaderKnownObjectDelegate"/> for this type.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) =>
            {
                return new LogItem(reader);
            };
        }

        /// <summary>
        /// Gets all the types that could be encountered in a deserializing procedure.
        /// </summary>
        /// <returns>An array of <see cref="Type"/>.</returns>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(LogItem) };
        }

        /// <summary>
        /// Copy this instance.
        /// </summary>
        /// <remarks><see cref="Clone"/> covers the copy of all the data.</remarks>
        public override object Clone()
        {
            return new LogItem(this);
        }

        /// <summary>
        /// Copy this instance. Globally used for two editables (Cf. <see cref="CopyingInfos"/> members for more informations).
        /// </summary>
        public override object Copy(CopyingInfos inInfos)
        {
            return new LogItem(this, inInfos);
        }

        /// <summary>
        /// Writes the object to a writer in the raw variant of <see cref="IWritable"/> pattern.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long result = base.WriteRaw(inWriter);
            // The written size of the data is added to the base size so the caller gets the total
            // byte count; the base part is written first and ReadRaw reads it back in the same
            // order.
            result += inWriter.WriteWritable("Data", this.data);
            return result;
        }

        /// <summary>
        /// Reads the object from a writer.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Base state is read before "Data" to mirror the write order in WriteRaw.
            this.data = inReader.ReadReadable<LogItemData>("Data");
        }

        /// <summary>
        /// Gets a value representing a localized name for this class.
        /// </summary>
        public static string LocalizedClassName
        {
            get
            {
                return Properties.Resources.LogItem_LogItem;
            }
        }

        /// <summary>
        /// Gets a value representing the tooltip of this instance.
        /// </summary>
        protected override string GetToolTip()
        {
            // Throws if Data is null, unlike ToString, which guards against it.
            return this.Data.ToString();
        }

        /// <summary>
        /// Gets a value representing the image resource name of this instance.
        /// </summary>
        protected override string GetImageResourceName()
        {
            return "GalriVo.Base.Images.logitem";
        }

        /// <summary>
        /// Gets a value representing the data of this log item.
        /// </summary>
        ILogItemData ILogItemDataProvider.Data
        {
            get
            {
                return this.Data;
            }
        }

        /// <summary>
        /// Creates the view model.
        /// </summary>
        /// <param name="inContext">The <see cref="ICommandContext" />.</param>
        /// <param name="inOptions">The <see cref="EditableViewModel.ViewModelCreationOptions"/>.</param>
        public override IViewModel CreateViewModel(Commands.ICommandContext inContext, ViewModelCreationOptions inOptions)
        {
            // The context and options are not used; the view model is always built on this item
            // alone.
            return new EditableViewModel<LogItem>(this);
        }
    }
}
