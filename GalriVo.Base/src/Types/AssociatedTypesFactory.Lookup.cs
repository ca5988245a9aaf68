using System;
using GalriVo.Base.Extensions;

namespace GalriVo.Base.Types
{
    public abstract partial class AssociatedTypesFactory<T>
    {
        /// <summary>
        /// Returns the provider type associated to <paramref name="inType"/>, or null if none.
        /// Strict: the associated type must be <paramref name="inType"/> itself. Otherwise the
        /// association of the nearest base type or interface of <paramref name="inType"/> also
        /// counts (derived types come first in <see cref="Associations"/>, so the first match is
        /// the most specific one).
        /// </summary>
        /// <param name="inType">The associated Type.</param>
        /// <param name="inStrict">If true the <paramref name="inType"/> must be equals to the associated Type.</param>
        public virtual Type GetTypeByAssociatedType(Type inType, bool inStrict)
        {
            if (inType == null)
            {
                return null;
            }
            var exact = this.ExactAssociations;
            if (exact == null)
            {
                return null;
            }
            if (exact.TryGetValue(inType, out Type result))
            {
                return result;
            }
            if (inStrict)
            {
                return null;
            }
            foreach (var association in this.Associations)
            {
                if (inType.ImplementsOrIsSubclassOf(association.Key))
                {
                    return association.Value;
                }
            }
            return null;
        }
    }
}
