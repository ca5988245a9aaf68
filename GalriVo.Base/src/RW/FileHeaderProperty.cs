/*
 * Abstract base for one named header entry with a value of type TValue and a hidden flag. It
 * stores and serializes the identifier and hidden flag itself. Subclasses handle the value's
 * serialization, copying, emptiness test and text form, writing and reading the value after
 * calling the base WriteRaw and ReadRaw. Write and Read are thin public entry points that forward
 * to those virtual methods, so subclasses extend the stored format by overriding them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.RW
{
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public abstract class FileHeaderProperty<TValue> : IRWFileHeaderProperty, IEquatable<FileHeaderProperty<TValue>>
    {
        #region Constructors

        protected FileHeaderProperty()
            :base()
        {
            // The value keeps default(TValue) here; subclass constructors assign their own
            // default.
            this.identifier = null;
            this.isHidden = false;
        }

        protected FileHeaderProperty(String inIdentifier, TValue inValue)
            :base()
        {
            this.identifier = inIdentifier;
            this.isHidden = false;
            this.value = inValue;
        }

        protected FileHeaderProperty(String inIdentifier, TValue inValue, bool inIsHidden)
            : base()
        {
            this.identifier = inIdentifier;
            this.isHidden = inIsHidden;
            this.value = inValue;
        }

        /// <summary>
        /// Reads only the identifier and hidden flag. The subclass constructor reads the value
        /// next, matching the order WriteRaw uses.
        /// </summary>
        protected FileHeaderProperty(IReader inReader)
            : base()
        {
            this.identifier = inReader.ReadString(nameof(Identifier));
            this.isHidden = inReader.ReadBool(nameof(IsHidden));
        }

        /// <summary>
        /// Copies the identifier and hidden flag but not the value; each subclass copy constructor
        /// assigns that.
        /// </summary>
        protected FileHeaderProperty(FileHeaderProperty<TValue> inFileHeaderProperty)
            :base()
        {
            this.identifier = inFileHeaderProperty.identifier;
            this.isHidden = inFileHeaderProperty.isHidden;
        }
        #endregion

        #region IFileHeaderProperty Members
        protected string identifier;
        public string Identifier
        {
            get
            {
                return identifier;
            }
        }

        public abstract bool IsEmpty { get; }

        public Type PropertyType
        {
            get
            {
                return typeof(TValue);
            }
        }

        public abstract string GetValueAsString();


        protected TValue value;
        public TValue Value
        {
            get
            {
                return value;
            }
        }
        #endregion

        #region Class Methods
        public override string ToString()
        {
            // For example, identifier "Scale" with value 2 gives "Scale : 2".
            return String.Format("{0} : {1}", identifier, value);
        }

        /// <summary>
        /// Compares only the identifier, ordinally, and the hidden flag. Subclass Equals methods
        /// check the value before calling this.
        /// </summary>
        public bool Equals(FileHeaderProperty<TValue> other)
        {
            if (other == null)
                return false;

            if (!String.Equals(this.identifier, other.identifier, StringComparison.Ordinal))
                return false;
            if (!this.isHidden.Equals(other.isHidden))
                return false;

            return true;
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion






        #region ICloneable Members
        public abstract object Clone();
        #endregion

        #region IKnownObject Members
        public abstract Guid GetTypeIdentifier();

        public abstract InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate();

        public abstract InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate();

        public abstract Type[] GetKnownTypes();
        #endregion

        #region ISerializable Members
        protected bool isHidden;
        public bool IsHidden
        {
            get
            {
                return isHidden;
            }
        }

        public long Write(IWriter inWriter)
        {
            return WriteRaw(inWriter);
        }

        protected virtual long WriteRaw(IWriter inWriter)
        {
            // The identifier goes first, then the hidden flag; ReadRaw and the reader constructor
            // expect this order.
            long tCount = inWriter.WriteString(nameof(Identifier), ref identifier);
            tCount += inWriter.WriteBool(nameof(IsHidden), isHidden);
            return tCount;
        }


        public void Read(IReader inReader)
        {
            ReadRaw(inReader);
        }

        protected virtual void ReadRaw(IReader inReader)
        {
            this.identifier = inReader.ReadString(nameof(Identifier));
            this.isHidden = inReader.ReadBool(nameof(IsHidden));
        }


        /// <summary>
        /// Empty by default; subclasses may override it to act on the reader once reading is done.
        /// </summary>
        public virtual void AfterRead(IReader inReader)
        { }
        #endregion
    }
}
