/*
 * Adds the on-surface variant of the composite curve and has no fields of its own. Its
 * constructors, comparison, equalising and replacing each check that the other object is a
 * CompositeCurveOnSurface and otherwise hand the work to the base class. What it adds is the type
 * identifier, the factory delegates that create blank or reader-built instances, and the copy and
 * clone paths. There is no WriteRaw or ReadRaw override, so the stored form is whatever the base
 * class writes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Geometry.Curves
{
    [DataContract]
    [KnownType("GetKnownType")]
    public class CompositeCurveOnSurface : CompositeCurve, IEquatable<CompositeCurveOnSurface>
    {
        #region Constructors

        public CompositeCurveOnSurface()
        {
        }

        /// <summary>
        /// There is nothing of its own to read, so the base reader constructor consumes all the
        /// stored data.
        /// </summary>
        protected CompositeCurveOnSurface(IReader inReader) : base(inReader)
        {
        }

        public CompositeCurveOnSurface(CompositeCurveOnSurface inCompositeCurveOnSurface)
            : this(inCompositeCurveOnSurface, null)
        {
        }

        /// <summary>
        /// inInfos may be null, since the one-argument copy constructor passes null.
        /// </summary>
        public CompositeCurveOnSurface(CompositeCurveOnSurface inCompositeCurveOnSurface, CopyingInfos inInfos)
            : base(inCompositeCurveOnSurface, inInfos)
        {
        }

        public override bool Equals(object obj)
        {
            // An object of another type turns into null through as and so compares unequal.
            return Equals(obj as CompositeCurveOnSurface);
        }

        public override int GetHashCode()
        {
            // Identity hash, which later edits to the curve do not change.
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        public override bool IsSimilar(object inOther)
        {
            // A plain CompositeCurve that is not a CompositeCurveOnSurface fails the cast and is
            // never similar.
            var other = inOther as CompositeCurveOnSurface;
            if (other == null)
                return false;
            return base.IsSimilar(other);
        }

        public bool Equals(CompositeCurveOnSurface other)
        {
            if (other == null)
                return false;
            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            var other = inOther as CompositeCurveOnSurface;
            if (other == null)
                return false;
            return base.Equalise(inOther);
        }

        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            var other = inOther as CompositeCurveOnSurface;
            if (other == null)
                return false;
            return base.Replace(other, inInfos);
        }

        //called through reflexion.
        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            // Named by KnownTypeAttribute; returns every type held by the known-object factory.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }


        #region KnownObjectBase

        private static readonly Guid TypeIdentifier = new Guid("8DA22917-4683-451F-B803-F2588DF7325B");

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new CompositeCurveOnSurface();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new CompositeCurveOnSurface(reader);
        }

        public override Type[] GetKnownTypes()
        {
            // Only this class is listed, because it has no nested type to add.
            return new[] {typeof (CompositeCurveOnSurface)};
        }

        public override object Clone()
        {
            return new CompositeCurveOnSurface(this);
        }

        #endregion

        #region ICopyable

        public override object Copy(CopyingInfos inInfos)
        {
            return new CompositeCurveOnSurface(this, inInfos);
        }

        #endregion
    }
}
