/*
 * A header property holding a DateTime, with DateTime.MinValue as its empty marker.
 * FileHeaderProperty handles the identifier and hidden flag; this class adds the value to equality
 * and to binary reading and writing. It also registers itself with the known-object factory under
 * a fixed GUID, with a reader-based factory that rebuilds it from a stream. Writing puts the base
 * fields first and the value last, and both read paths follow that order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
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
    public class DateTimeFileHeaderProperty : FileHeaderProperty<DateTime>, IEquatable<DateTimeFileHeaderProperty>
    {
        #region Constructors
        public DateTimeFileHeaderProperty()
            : base()
        {
            // MinValue is the empty marker tested by IsEmpty.
            value = DateTime.MinValue;
        }

        public DateTimeFileHeaderProperty(String inIdentifier, DateTime inValue)
            : base(inIdentifier, inValue)
        { }

        public DateTimeFileHeaderProperty(String inIdentifier, DateTime inValue, bool inIsHidden)
            : base(inIdentifier, inValue, inIsHidden)
        { }

        /// <summary>
        /// The base reader constructor has already consumed the identifier and hidden flag, so the
        /// value is next in the stream.
        /// </summary>
        protected DateTimeFileHeaderProperty(IReader inReader)
            : base(inReader)
        {
            this.value = inReader.ReadDateTime(nameof(value));
        }

        public DateTimeFileHeaderProperty(DateTimeFileHeaderProperty inDateTimeFileHeaderProperty)
            : base(inDateTimeFileHeaderProperty)
        {
            // The base copy constructor does not copy the value, so this constructor must.
            value = inDateTimeFileHeaderProperty.value;
        }
        #endregion

        #region Class Methods
        public override bool Equals(object obj)
        {
            return Equals(obj as DateTimeFileHeaderProperty);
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
                return value.Equals(DateTime.MinValue);
            }
        }

        public DateTime PropertyValue { get { return value; } }

        public override string GetValueAsString()
        {
            // Shows the date only, without the time. The '/' in the format becomes the current
            // culture's date separator, so the text varies between machines and suits display
            // rather than parsing.
            return value.ToString("dd/MM/yyyy", CultureInfo.CurrentCulture);
        }
        #endregion

        #region IEquatable<DateTimeFileHeaderProperty> Members
        public bool Equals(DateTimeFileHeaderProperty other)
        {
            if (other == null)
                return false;

            // Compared with EqualsWithTol, so dates within that method's tolerance count as equal.
            if (!value.EqualsWithTol(other.value))
                return false;

            return base.Equals(other);
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion

        #region IKnownObject Members
        private static readonly Guid TypeIdentifier = new Guid("A7A50D27-2BA0-4A9E-B56D-4B4F93BEE06C");

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return new InstanciateKnownObjectDelegate(() =>
            {
                return new DateTimeFileHeaderProperty();
            });
        }

        /// <summary>
        /// Reader-path factory: builds the instance directly from the stream through the protected
        /// reader constructor.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return new InstanciateWithReaderKnownObjectDelegate((IReader reader) =>
            {
                return new DateTimeFileHeaderProperty(reader);
            });
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(DateTimeFileHeaderProperty) };
        }
        #endregion

        #region ICloneable Members
        public override object Clone()
        {
            return new DateTimeFileHeaderProperty(this);
        }
        #endregion

        #region ISerializable Members
        protected override long WriteRaw(IWriter inWriter)
        {
            long tCount = base.WriteRaw(inWriter);

            // Adds the count reported for the date to the base count, so the total covers
            // identifier, hidden flag and value.
            tCount += inWriter.WriteDateTime(nameof(value), ref value);

            return tCount;
        }

        protected override void ReadRaw(IReader inReader)
        {
            // Same order as WriteRaw: base fields first, then the date.
            base.ReadRaw(inReader);

            this.value = inReader.ReadDateTime(nameof(this.value));
        }
        #endregion
    }
}
