/*
 * Sorts parameter types by ascending Order, lowest first; identical instances, a null operand or
 * matching Order values all tie at 0.
 */
using GalriVo.Base.Parameters.ParameterTypes;
using System.Collections.Generic;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// Class defining a comparer of <see cref="IParameterType"/> instances.
    /// </summary>
    public class ParameterTypeComparer : IComparer<IParameterType>
    {
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public int Compare(IParameterType x, IParameterType y)
        {
            if (object.ReferenceEquals(x, y))
            {
                return 0;
            }
            if (x == null || y == null)
            {
                return 0;
            }

            if (x.Order == y.Order)
            {
                return 0;
            }

            // Matching orders already returned 0, so reaching here means the orders differ and
            // x.Order above y.Order gives 1, while 2 against 7 yields -1.
            if (x.Order >= y.Order)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }
    }
}
