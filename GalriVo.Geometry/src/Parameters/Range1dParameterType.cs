/*
 * Range1D values are adapted to the parameter and query framework. This type reports whether a
 * value is set and builds equality predicates with a 1e-09 tolerance on both bounds. It writes
 * ranges as invariant "G" text and reads them back through Range1D.Parse. Like the frame type, its
 * hash is identity-based.
 */
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Parameters.Queries;
using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace GalriVo.Geometry.Parameters
{
    public class Range1DParameterType : ParameterType<Range1D>
    {
        public Range1DParameterType()
        {
        }

        /// <summary>
        /// A non-Range1DParameterType argument is passed to the base comparison as null.
        /// </summary>
        public override bool Equals(object obj)
        {
            return base.Equals(obj as Range1DParameterType);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// True for null and for anything that is not a boxed Range1D; an empty range that is still
        /// a Range1D counts as present.
        /// </summary>
        public override bool IsNullOrEmpty(object inValue)
        {
            return !(inValue is Range1D);
        }

        /// <summary>
        /// Only IsEqual and IsNotEqual have predicates below.
        /// </summary>
        public override bool CanUseCondition(ConditionOperator inConditionOperator)
        {
            return (inConditionOperator == ConditionOperator.IsEqual || inConditionOperator == ConditionOperator.IsNotEqual);
        }

        public override Expression<Func<Range1D, Range1D, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator)
        {
            switch (inConditionOperator)
            {
                case ConditionOperator.IsEqual:
                    {
                        // Both bounds must lie within 1e-09 of the reference. Example: Min 1.0
                        // against 1.0000000005 passes, but Max 5.0 against 5.00000001 fails.
                        return (v, r) => (v.Min < r.Min ? r.Min - v.Min : v.Min - r.Min) < 1e-09 && (v.Max < r.Max ? r.Max - v.Max : v.Max - r.Max) < 1e-09;
                    }

                case ConditionOperator.IsNotEqual:
                    {
                        // True as soon as either bound differs by 1e-09 or more.
                        return (v, r) => !((v.Min < r.Min ? r.Min - v.Min : v.Min - r.Min) < 1e-09) || !((v.Max < r.Max ? r.Max - v.Max : v.Max - r.Max) < 1e-09);
                    }

                // Unsupported operators yield null rather than an exception.
                default:
                    return null;
            }
        }

        public override Expression<Func<TSource, Range1D>> GetSelectExpressionTypedValue<TSource>(IParameterTypePath inParameterTypePath)
        {
            return inParameterTypePath.GetSelectorExpression<TSource, Range1D>();
        }

        public override string SerializeTypedValue(Range1D inValue)
        {
            return inValue.ToString("G", CultureInfo.InvariantCulture);
        }

        public override Range1D DeserializeTypedValue(string inString)
        {
            // Parsing is left entirely to Range1D.Parse.
            return Range1D.Parse(inString);
        }

        public override Range1D DefaultTypedValue => Range1D.Empty;

        /// <summary>
        /// Exact Range1D.Equals, independent of the tolerance used in query predicates.
        /// </summary>
        public override bool AreEqualTyped(Range1D inFirstValue, Range1D inSecondValue)
        {
            return inFirstValue.Equals(inSecondValue);
        }
    }
}
