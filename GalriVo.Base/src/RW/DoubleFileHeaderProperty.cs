/*
 * A header property holding a double, built the same way as the DateTime variant. The base class
 * handles the identifier and hidden flag; this class adds the value to equality, binary reading
 * and writing, and known-object registration under its own GUID. Unlike the date property it has
 * no empty marker, so IsEmpty is always false and zero is an ordinary value.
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
    public class DoubleFileHeaderProperty : FileHeaderProperty<double>, IEquatable<DoubleFileHeaderProperty>
    {
        #region Constructors
        public DoubleFileHeaderProperty()
            : base()
        {
            // Zero is only a default here; IsEmpty does not treat it as empty.
            this.value = 0.0;
        }

        public DoubleFileHeaderProperty(String inIdentifier, double inValue)
            : base(inIdentifier, inValue)
        { }

        public DoubleFileHeaderProperty(String inIdentifier, double inValue, bool inIsHidden)
            : base(inIdentifier, inValue, inIsHidden)
        { }

        protected DoubleFileHeaderProperty(IReader inReader)
            : base(inReader)
        {
            // Read after the identifier and hidden flag, which the base reader constructor
            // consumed.
            this.value = inReader.ReadDouble(nameof(value));
        }

        public DoubleFileHeaderProperty(DoubleFileHeaderProperty inDoubleFileHeaderProperty)
            : base(inDoubleFileHeaderProperty)
        {
            // The base copy constructor skips the value, so it is copied here.
            value = inDoubleFileHeaderProperty.value;
        }
        #endregion

        #region Class Methods
        public override bool Equals(object obj)
        {
            return Equals(obj as DoubleFileHeaderProperty);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region IFileHeaderProperty Members
        public override bool IsEmpty
        {
            get
            {
                // Every double counts as present, including zero.
                return false;
            }
        }

        public override string GetValueAsString()
        {
            // Formats with the current culture, so 1.5 may print as 1,5 where the decimal
            // separator is a comma. This suits display, not parsing back.
            return value.ToString();
        }
        #endregion

        #region IEquatable<DoubleFileHeaderProperty> Members
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public bool Equals(DoubleFileHeaderProperty other)
        {
            if (other == null)
                return false;

            // Values within EqualsWithTol's tolerance count as equal before the base compares
            // identifier and hidden flag.
            if (!value.EqualsWithTol(other.value))
                return false;

            return base.Equals(other);
        }
        #endregion

        #region IKnownObject Members
        private static readonly Guid TypeIdentifier = new Guid("CC16B56F-AF82-4B55-89EE-953AE4910631");

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return new InstanciateKnownObjectDelegate(() =>
            {
                return new DoubleFileHeaderProperty();
            });
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return new InstanciateWithReaderKnownObjectDelegate((IReader reader) =>
            {
                // Reader-path factory that builds the instance straight from the stream.
                return new DoubleFileHeaderProperty(reader);
            });
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(DoubleFileHeaderProperty) };
        }
        #endregion

        #region ICloneable Members
        public override object Clone()
        {
            return new DoubleFileHeaderProperty(this);
        }
        #endregion

        #region ISerializable Members
        protected override long WriteRaw(IWriter inWriter)
        {
            long tCount = base.WriteRaw(inWriter);

            // Written after the base fields. ReadRaw and the reader constructor read it in that
            // same position.
            tCount += inWriter.WriteDouble(nameof(value), value);

            return tCount;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            // Same order as WriteRaw: base fields first, then the value.
            this.value = inReader.ReadDouble(nameof(value));
        }
        #endregion
    }
}
