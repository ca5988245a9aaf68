/*
 * Frame values are exposed as query parameters through this type: it answers whether a value is
 * usable, builds LINQ predicates for equality filters, turns a Frame into invariant text and back,
 * and supplies the default. The query side and the text side are separate paths that share no
 * state. Query filters compare frames by origin with a tolerance, while AreEqualTyped defers to
 * Frame.Equals.
 */
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Parameters.Queries;
using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace GalriVo.Geometry.Parameters
{
    public class FrameParameterType : ParameterType<Frame>
    {
        public FrameParameterType()
        {
        }

        /// <summary>
        /// A non-FrameParameterType argument reaches the base comparison as null.
        /// </summary>
        public override bool Equals(object obj)
        {
            return base.Equals(obj as FrameParameterType);
        }

        /// <summary>
        /// The hash is identity-based, whatever the base equality decides.
        /// </summary>
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Null and any object that is not a boxed Frame both count as empty.
        /// </summary>
        public override bool IsNullOrEmpty(object inValue)
        {
            return !(inValue is Frame);
        }

        /// <summary>
        /// Only equality tests are offered, matching the two cases GetWhereExpressionTypedValue
        /// builds.
        /// </summary>
        public override bool CanUseCondition(ConditionOperator inConditionOperator)
        {
            return (inConditionOperator == ConditionOperator.IsEqual || inConditionOperator == ConditionOperator.IsNotEqual);
        }

        public override Expression<Func<Frame, Frame, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator)
        {
            switch (inConditionOperator)
            {
                case ConditionOperator.IsEqual:
                    {
                        // Only the origin Po is compared, axis by axis, with an absolute
                        // difference written as a conditional; the direction vectors are ignored.
                        // Example: X values 2.0 and 2.0000000005 differ by 5e-10 < 1e-09, so they
                        // match.
                        return (v, r) => (v.Po.X < r.Po.X ? r.Po.X - v.Po.X : v.Po.X - r.Po.X) < 1e-09 && (v.Po.Y < r.Po.Y ? r.Po.Y - v.Po.Y : v.Po.Y - r.Po.Y) < 1e-09 && (v.Po.Z < r.Po.Z ? r.Po.Z - v.Po.Z : v.Po.Z - r.Po.Z) < 1e-09;
                    }

                case ConditionOperator.IsNotEqual:
                    {
                        // Exact logical negation of the IsEqual predicate: one origin axis
                        // differing by 1e-09 or more is enough.
                        return (v, r) => !((v.Po.X < r.Po.X ? r.Po.X - v.Po.X : v.Po.X - r.Po.X) < 1e-09) || !((v.Po.Y < r.Po.Y ? r.Po.Y - v.Po.Y : v.Po.Y - r.Po.Y) < 1e-09) || !((v.Po.Z < r.Po.Z ? r.Po.Z - v.Po.Z : v.Po.Z - r.Po.Z) < 1e-09);
                    }

                // Callers get null for any operator CanUseCondition rejects.
                default:
                    return null;
            }
        }

        public override Expression<Func<TSource, Frame>> GetSelectExpressionTypedValue<TSource>(IParameterTypePath inParameterTypePath)
        {
            return inParameterTypePath.GetSelectorExpression<TSource, Frame>();
        }

        public override string SerializeTypedValue(Frame inValue)
        {
            return inValue.ToString("G", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads back the text of SerializeTypedValue: the origin and the three directions, twelve
        /// ';'-separated invariant numbers in parentheses.
        /// </summary>
        public override Frame DeserializeTypedValue(string inString)
        {
            // Parentheses and spaces are removed before splitting, so any grouping of the twelve
            // numbers is accepted.
            string[] values = inString.Replace("(", "").Replace(")", "").Replace(" ", "").Split(Frame.Separator);
            // A wrong count fails here, before any parsing.
            if (values.Length != 12)
            {
                throw new FormatException("A frame needs 12 values: " + inString);
            }

            var v = new double[12];
            for (int i = 0; i < 12; i++)
            {
                // Parsing is culture-invariant to match SerializeTypedValue; a malformed number
                // throws FormatException from double.Parse.
                v[i] = double.Parse(values[i], CultureInfo.InvariantCulture);
            }

            // Values 0–2 are the origin; 3–5, 6–8 and 9–11 are the three direction vectors, in
            // that order.
            return new Frame(new Point(v[0], v[1], v[2]), new UnitVector(v[3], v[4], v[5]), new UnitVector(v[6], v[7], v[8]), new UnitVector(v[9], v[10], v[11]));
        }

        public override Frame DefaultTypedValue => Frame.OXYZ;

        /// <summary>
        /// Uses Frame.Equals, not the origin-only tolerance test of the query predicates, so the
        /// two can disagree.
        /// </summary>
        public override bool AreEqualTyped(Frame inFirstValue, Frame inSecondValue)
        {
            return inFirstValue.Equals(inSecondValue);
        }
    }
}
