/*
 * Base UI appearance, identified only by a UI item identifier string. Equality compares that
 * string ordinally, while the hash code is the reference identity. Write and Read are fixed entry
 * points that call the protected virtual WriteRaw and ReadRaw; subclasses extend those by calling
 * the base method first. The virtual known-object members report a type identifier and creation
 * delegates, and subclasses override them to describe themselves.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using ICloneable = GalriVo.Base.Types.ICloneable;

namespace GalriVo.Base.UI.Appearances
{
    [DataContract]
    [KnownType("GetKnownType")]
    public class ItemAppearance : 
        IEquatable<ItemAppearance>, 
        ICloneable,
        IWritable, 
        IKnownObject, 
        IReadable
    {
        #region Accessors && Properties

        #region UiItemIdentifier

        private string uiItemIdentifier;

        [DataMember]
        public string UiItemIdentifier
        {
            get
            {
                return uiItemIdentifier;
            }

            set
            {
                uiItemIdentifier = value;
            }
        }

        #endregion

        #endregion

        #region Methods

        #region Ctors

        public ItemAppearance()
        {
            // New instances start with an empty identifier rather than null.
            uiItemIdentifier = string.Empty;
        }

        /// <summary>
        /// Stores the argument as given, null included.
        /// </summary>
        public ItemAppearance(string inUiItemIdentifier)
        {
            uiItemIdentifier = inUiItemIdentifier;
        }

        #endregion

        #region Readable Ctors

        protected ItemAppearance(IReader inReader)
        {
            uiItemIdentifier = inReader.ReadString("UiItemIdentifier");
        }

        #endregion

        #region Copy Ctors

        public ItemAppearance(ItemAppearance inItemAppearance)
        {
            uiItemIdentifier = inItemAppearance.uiItemIdentifier;
        }

        #endregion

        #region Equals

        /// <summary>
        /// Any object that is not an ItemAppearance becomes null, which the typed Equals rejects.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as ItemAppearance);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        #region KnownObject

        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion

        #region IEquatable

        /// <summary>
        /// Ordinal, case-sensitive comparison; two null identifiers count as equal, and the runtime
        /// type of the two objects is not compared.
        /// </summary>
        public bool Equals(ItemAppearance other)
        {
            if (other == null)
            {
                return false;
            }

            if (!string.Equals(uiItemIdentifier, other.uiItemIdentifier, StringComparison.Ordinal))
            {
                return false;
            }

            return true;
        }

        #endregion

        #region IKnownObject

        /// <summary>
        /// Constant identifier returned by GetTypeIdentifier; subclasses override that method to
        /// report their own.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid(0x58450056, 0x2638, 0x4E43, 0xBE, 0x73, 0x52, 0xA8,
                                                               0xB4, 0x36, 0xE0, 0x30);

        public virtual Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }


        public virtual InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new ItemAppearance();
        }

        public virtual InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new ItemAppearance(reader);
        }

        public virtual Type[] GetKnownTypes()
        {
            return new Type[] { typeof(ItemAppearance) };
        }

        #endregion

        #region ICloneable

        public virtual object Clone()
        {
            return new ItemAppearance(this);
        }

        #endregion

        #region IWritable

        /// <summary>
        /// Non-virtual entry point, so subclasses change the written data through WriteRaw instead.
        /// </summary>
        public long Write(IWriter inWriter)
        {
            return WriteRaw(inWriter);
        }

        protected virtual long WriteRaw(IWriter inWriter)
        {
            // The field is passed by ref, so the writer call may assign a new value to the stored
            // identifier.
            return inWriter.WriteString("UiItemIdentifier", ref uiItemIdentifier);
        }

        #endregion

        #region IReadable

        public void Read(IReader inReader)
        {
            ReadRaw(inReader);
        }

        protected virtual void ReadRaw(IReader inReader)
        {
            // Reads under the same name WriteRaw writes.
            uiItemIdentifier = inReader.ReadString("UiItemIdentifier");
        }

        /// <summary>
        /// Empty hook called after reading; ApplicationAppearance does not override it.
        /// </summary>
        public virtual void AfterRead(IReader inReader)
        {
            
        }

        #endregion

        #endregion
    }
}
