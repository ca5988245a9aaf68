/*
 * Holds one curve parameter as an editable, serializable trimming point. The number is kept in a
 * single double field. It is changed with undo support through Value and SetValue, or directly
 * through SetValueRaw. A given curve's ParameterToRange turns it into a trimming parameter.
 * Equality, similarity and equalising compare the number within the EqualsWithTol tolerance before
 * deferring to the base class. Persistence writes the base data and then the double, and reading
 * follows the same order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Geometry.Curves
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class CurveParameterValue : Referenceable, IEquatable<CurveParameterValue>, ITrimmingPoint
    {
        #region variables

        [DataMember(EmitDefaultValue = false)]
        public double Value
        {
            get { return value; }
            // Here value is the setter's incoming value, not the field; it is forwarded with undo
            // management on.
            set { SetValue(value, true); }
        }

        private double value;

        public void SetValue(double inValue, bool inManageUndoRedo)
        {
            // this.value is the old field value; the lambda assigns the new one and raises the
            // Value change notification.
            SetValue(this.value, inValue, v =>
            {
                value = v;
                OnPropertyChanged("Value", PropertyModifications.Value);
            }, "Value", inManageUndoRedo);
        }

        public void SetValueRaw(double inValue)
        {
            // Sets the field with no SetValue call and no change notification.
            value = inValue;
        }

        #endregion

        #region Constructors

        public CurveParameterValue()
        {
            value = 0;
        }

        public CurveParameterValue(double inValue)
        {
            value = inValue;
        }

        /// <summary>
        /// Private, so it is reached only through the reader delegate below; it reads the base data
        /// first, then the double.
        /// </summary>
        private CurveParameterValue(IReader inReader) : base(inReader)
        {
            value = inReader.ReadDouble("Value");
        }

        public CurveParameterValue(CurveParameterValue inCurveParameterValue)
            : this(inCurveParameterValue, null)
        {
        }

        public CurveParameterValue(CurveParameterValue inCurveParameterValue, CopyingInfos inInfos)
            : base(inCurveParameterValue, inInfos)
        {
            value = inCurveParameterValue.value;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as CurveParameterValue);
        }

        #endregion

        public double GetTrimmingParameter(ICurve inCurve)
        {
            // The stored number is passed to the curve's ParameterToRange and that result is
            // returned, so the same value can give different trimming parameters on different
            // curves.
            return inCurve.ParameterToRange(value);
        }

        public ITrimmingPoint CopyAbsolute(Frame inFrame)
        {
            // The frame is not used; the copy holds the same parameter value.
            return new CurveParameterValue(this);
        }

        public override bool IsSimilar(object inOther)
        {
            var other = inOther as CurveParameterValue;
            if (other == null)
                return false;
            // Tolerance comparison, so values that differ by less than the EqualsWithTol tolerance
            // count as the same.
            if (!value.EqualsWithTol(other.value))
                return false;
            return base.IsSimilar(other);
        }

        public bool Equals(CurveParameterValue other)
        {
            if (other == null)
                return false;
            if (!value.EqualsWithTol(other.value))
                return false;
            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            var other = inOther as CurveParameterValue;
            if (other == null)
                return false;
            var equalised = false;
            if (!value.EqualsWithTol(other.value))
            {
                // For example, comparing 0.5 with 0.75 sets Value to 0.75 through the property,
                // with undo on, and reports true.
                Value = other.value;
                equalised = true;
            }
            // Uses | rather than || so that base.Equalise always runs, even after the value has
            // changed.
            return equalised | base.Equalise(inOther);
        }

        //called through reflexion.
        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }


        #region KnownObjectBase

        private static readonly Guid TypeIdentifier = new Guid("FA093BDF-8A85-4DE2-91FE-F48305DEF6DC");

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new CurveParameterValue();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // The class is sealed and its reader constructor is private, so this delegate is how
            // an instance is built from stored data.
            return reader => new CurveParameterValue(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new[] {typeof (CurveParameterValue)};
        }

        public override object Clone()
        {
            return new CurveParameterValue(this);
        }

        #endregion

        #region ICopyable

        public override object Copy(CopyingInfos inInfos)
        {
            return new CurveParameterValue(this, inInfos);
        }

        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            var other = inOther as CurveParameterValue;
            if (other == null)
                return false;
            return base.Replace(other, inInfos);
        }

        #endregion

        #region IWritable

        protected override long WriteRaw(IWriter inWriter)
        {
            var bytesCount = base.WriteRaw(inWriter);
            // The double comes after the base data, so ReadRaw must read in this order.
            bytesCount += inWriter.WriteDouble("Value", value);
            return bytesCount;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            value = inReader.ReadDouble("Value");
        }

        #endregion
    }
}
