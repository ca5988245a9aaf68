/*
 * Relates two representations and can chain up to two nested relationships, which are searched for
 * representations and transformations. GetRep1 and GetRep2 try the direct representation first,
 * then the same side of Relationship1, then of Relationship2. They return the first value of the
 * requested type, or null. The base transformation getters return null, and HaveTransformation and
 * TryGetTransformation look only at the nested relationships, never at this object itself.
 */
namespace GalriVo.RW.Step.Items
{
    public class RepresentationRelationship<TRepresentation> : IRepresentationRelationship
        where TRepresentation : class
    {
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public TRepresentation? Rep1 { get; set; }
        /// <summary>
        /// These explicit interface members expose the typed representations as object, so a nested
        /// relationship of any representation type can be searched by the typed lookups.
        /// </summary>
        object? IRepresentationRelationship.Rep1 { get { return Rep1; } }
        public TRepresentation? Rep2 { get; set; }
        object? IRepresentationRelationship.Rep2 { get { return Rep2; } }
        public IRepresentationRelationship? Relationship1 { get; set; }
        public IRepresentationRelationship? Relationship2 { get; set; }
        public T1? GetRep1<T1>() where T1 : class
        {
            T1? r = Rep1 as T1;
            if (r != null)
                return r;
            if (Relationship1 != null)
                r = Relationship1.Rep1 as T1;
            // Relationship2 is consulted only when neither Rep1 nor Relationship1 produced a T1.
            // For example, if Rep1 is of another type and Relationship1 is null, the search falls
            // through to Relationship2.
            if (r != null)
                return r;
            if (Relationship2 != null)
                r = Relationship2.Rep1 as T1;
            return r;
        }

        public T1? GetRep2<T1>() where T1 : class
        {
            T1? r = Rep2 as T1;
            if (r != null)
                return r;
            if (Relationship1 != null)
                r = Relationship1.Rep2 as T1;
            if (r != null)
                return r;
            if (Relationship2 != null)
                r = Relationship2.Rep2 as T1;
            return r;
        }

        public bool HaveTransformation()
        {
            if (Relationship1?.GetTransformationObject() != null)
                return true;
            if (Relationship2?.GetTransformationObject() != null)
                return true;
            return false;
        }
        public bool TryGetTransformation<T1>(out T1? outTransformation) where T1 : class
        {
            outTransformation = null;
            if (Relationship1 != null)
                outTransformation = Relationship1.GetTransformation<T1>();
            // Relationship2 is asked only if Relationship1 is null or yields no T1. The returned
            // flag simply reports whether the out value ended up non-null.
            if (outTransformation == null && Relationship2 != null)
                outTransformation = Relationship2.GetTransformation<T1>();
            return outTransformation != null;
        }

        public virtual T1? GetTransformation<T1>() where T1 : class
        {
            return null;
        }
        public virtual object? GetTransformationObject() { return null; }

        public T2? GetRepresentationRelationship<T2>() where T2 : class, IRepresentationRelationship
        {
            // The order of the arms matters: this object wins when it is itself a T2, otherwise
            // Relationship1 is tried, then Relationship2, and null is returned if none match.
            return this switch
            {
                T2 x => x,
                var x when x.Relationship1 is T2 y => y,
                var x when x.Relationship2 is T2 z => z,
                _ => null,
            };
        }
    }
}
