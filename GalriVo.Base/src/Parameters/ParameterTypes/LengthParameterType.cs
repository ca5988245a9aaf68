/*
 * Numeric parameter type whose values carry a length unit, defaulting to Meter. Equality compares
 * the unit and then the bounds checked by NumericParameterType. Value comparison uses the length
 * tolerance from Maths.Tolerances instead of an exact match.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using GalriVo.Base.Commands;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.Parameters.Validation;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI;
using GalriVo.Base.UI.ViewModels;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    /// <summary>
    /// Describes a length. Inherits from <see cref="NumericParameterType"/>.
    /// </summary>
    public sealed class LengthParameterType : NumericParameterType
    {
        #region Properties

        /// <summary>
        /// Unit the values are expressed in. Equals compares it.
        /// </summary>
        public Length Unit { get; set; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="LengthParameterType"/> class.
        /// </summary>
        public LengthParameterType()
        {
            Unit = Length.Meter;
        }

        #region Object Members

        public override bool Equals(object obj)
        {
            var other = obj as LengthParameterType;
            if (other == null) return false;
            // A different unit makes the types unequal even when the bounds match.
            if (Unit != other.Unit) return false;
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        #region ParameterType<double> Members

        public override bool AreEqualTyped(double inFirstValue, double inSecondValue)
        {
            // Two values count as equal when EqualsWithTol accepts them within the length
            // tolerance.
            return inFirstValue.EqualsWithTol(inSecondValue, Maths.Tolerances.Length);
        }
        #endregion
    }
}
