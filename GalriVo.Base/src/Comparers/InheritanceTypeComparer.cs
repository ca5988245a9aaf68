using GalriVo.Base.Extensions;
using System;
using System.Collections.Generic;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// Class defining a comparer of <see cref="Type"/> taking into account inheritance.
    /// </summary>
    public sealed class InheritanceTypeComparer : IComparer<Type>
    {
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public int Compare(Type x, Type y)
        {
            // Compares reference...
            if (x == y)
            {
                // The same type compares equal to itself.
                return 0;
            }

            // Deal with inheritance...
            bool xIsDerivedFromY = x.ImplementsOrIsSubclassOf(y);
            // Both directions are tested, because for unrelated types both results are false.
            bool yIsDerivedFromX = y.ImplementsOrIsSubclassOf(x);

            // A derived type or implementer sorts before its base type or interface.
            if (xIsDerivedFromY == true && yIsDerivedFromX == false)
            {
                return -1;
            }
            else if (xIsDerivedFromY == false && yIsDerivedFromX == true)
            {
                // A base type sorts after the types derived from it.
                return 1;
            }

            // Compares...
            return String.CompareOrdinal(x.FullName, y.FullName);
        }
    }
}
