/*
 * Triple holds a name and three real coordinates for point items, and converts them to and from
 * syntax. Writing appends the three coordinates as one real list after the base parameters.
 * AssignTo fills an existing instance from a two-entry list holding a name and a coordinate list,
 * and it accepts between MinimumValueCount and three coordinates. Equality compares the
 * coordinates with a tolerance and the names exactly.
 */
using System;
using System.Collections.Generic;
using GalriVo.Base.Extensions;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    /// <summary>
	/// Base item with three real values.
	/// </summary>
    public abstract class Triple : Point, IEquatable<Triple>
    {
        #region Constructors
        protected Triple()
            : this(string.Empty, 0.0, 0.0, 0.0)
        {
        }
        protected Triple(string name, double x, double y, double z)
        {
            Name = name;
            X = x;
            Y = y;
            Z = z;
            // The parameterless constructor chains here, so every Triple starts with ValueCount 3.
            ValueCount = 3;
        }

        #endregion Constructors

        #region Properties

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        /// <summary>
        /// Number of values read: 2 for a planar item, 3 for a spatial one; the mapper writes back
        /// only that many.
        /// </summary>
        public int ValueCount { get; set; }

        #endregion

        internal override IEnumerable<Syntax> GetParameters(StepWriter writer)
        {
            foreach (Syntax p in base.GetParameters(writer))
            {
                yield return p;
            }
            // The coordinates form one nested list parameter rather than three separate
            // parameters.
            yield return new SyntaxList(new RealSyntax(X), new RealSyntax(Y), new RealSyntax(Z));
        }

        /// <summary>
        /// Missing trailing coordinates fall back to GetRealValueOrDefault; for example, a
        /// two-value list with MinimumValueCount 2 sets X and Y from the list and Z from that
        /// method's default.
        /// </summary>
        internal static Triple AssignTo(Triple triple, SyntaxList values)
        {
            values.AssertListCount(2);
            triple.Name = values.Values[0].GetStringValue();
            SyntaxList valueList = values.Values[1].GetValueList();
            valueList.AssertListCount(triple.MinimumValueCount, 3);
            triple.X = valueList.GetRealValueOrDefault(0);
            triple.Y = valueList.GetRealValueOrDefault(1);
            triple.Z = valueList.GetRealValueOrDefault(2);
            return triple;
        }

        /// <summary>
        /// The fewest coordinates AssignTo accepts for a given subtype.
        /// </summary>
        protected abstract int MinimumValueCount { get; }

        #region Equals, GetHashCode

        public bool Equals(Triple other)
        {
            if (other is null)
            {
                return false;
            }

            // A null other already returned false above; the name must then match exactly, while
            // each coordinate only has to agree within EqualsWithTol.
            return X.EqualsWithTol( other.X) &&
                   Y.EqualsWithTol(other.Y) &&
                   Z.EqualsWithTol(other.Z) &&
                   Name == other.Name;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Triple);
        }

        public override int GetHashCode()
        {
            // Combines the three coordinate hashes with XOR and leaves the name out.
            return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
        }

        #endregion

    }
}
