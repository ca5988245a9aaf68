using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.Parameters.Validation;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using System;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace GalriVo.Base.Editables
{
    /// <summary>
    /// Unrw editable.
    /// </summary>
    public abstract class UnRWEditable : Editable
    {
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        protected UnRWEditable() { }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        protected UnRWEditable(UnRWEditable inRWEditable, CopyingInfos inInfos) : base(inRWEditable, inInfos) { }

        #endregion

        #region Object overrides

        /// <summary>
        /// Override Equals.
        /// </summary>
        /// <param name="obj">Second object.</param>
        public override bool Equals(object obj)
        {
            // Any argument that is not an UnRWEditable, including null, gives FALSE.
            return Equals(obj as UnRWEditable);
        }

        /// <summary>
        /// Returns hashcode.
        /// </summary>
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }
        #endregion

        #region IEquatable<UnRWEditable> Members
        /// <summary>
        /// Similarity here is the same test as Equals, after a type check.
        /// </summary>
        public override bool IsSimilar(object inOther)
        {
            UnRWEditable value = inOther as UnRWEditable;
            if (value == null)
                return false;

            return Equals(value);
        }
        /// <summary>
        /// Returns TRUE if two instances are equals.
        /// </summary>
        /// <param name="other">First.</param>
        /// <returns>TRUE if equals, FALSE otherwise.</returns>
        public bool Equals(UnRWEditable other)
        {
            if (other == null)
                return false;

            return base.Equals(other);
        }

        /// <summary>
        /// Returns TRUE if two instances are equals.
        /// </summary>
        /// <param name="inOther">Other value.</param>
        /// <returns>TRUE or FALSE.</returns>
        public override bool Equalise(object inOther)
        {
            UnRWEditable value = inOther as UnRWEditable;
            if (value == null)
                return false;

            return base.Equalise(inOther);
        }
        #endregion

        #region IReplaceable Members

        /// <summary>
        /// Replace references.
        /// </summary>
        /// <param name="inOther">Other value.</param>
        /// <param name="inInfos">Replacing informations.</param>
        /// <returns>TRUE if other is an UnRWEditable, FALSE otherwise.</returns>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            UnRWEditable value = inOther as UnRWEditable;
            if (value == null)
                return false;

            // No fields are replaced at this level. Any UnRWEditable argument returns TRUE.
            return true;
        }

        #endregion

        #region KnownTypes
        /// <summary>
        /// Get unique identifier of this instance type.
        /// Not IgnoreEntityFramework.
        /// </summary>
        /// <returns>Instance type unique identifier.</returns>
        public override Guid GetTypeIdentifier()
        {
            // These objects have no type identifier or activators of their own, and they register
            // no known types.
            return Guid.Empty;
        }
        /// <summary>
        /// Create a new instance of this object (provide activator).
        /// </summary>
        /// <returns>New instance of this type.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => null;
        }
        /// <summary>
        /// Initialise WithRW reader.
        /// </summary>
        /// <returns>Reader.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => null;
        }
        /// <summary>
        /// Get known types.
        /// </summary>
        /// <returns>Known types.</returns>
        public override Type[] GetKnownTypes()
        {
            return new Type[0];
        }

        #endregion

        #region Serialisation raw

        /// <summary>
        /// Raw serialization unused.
        /// </summary>
        /// <param name="inWriter">Writer.</param>
        /// <returns>Length or 0.</returns>
        protected override long WriteRaw(IWriter inWriter)
        {
            // Writing and reading through the raw serializer always throw for this type, so Write
            // and Read on instances throw as well.
            throw new InvalidOperationException("UnRWEditable can not be writen");
        }

        /// <summary>
        /// Raw deserialization unsued.
        /// </summary>
        /// <param name="inReader">Reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            throw new InvalidOperationException("UnRWEditable can not be readen");
        }

        #endregion
    }
}
