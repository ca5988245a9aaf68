/*
 * Serves as the abstract base for referenceable vectors whose value is produced by the subclass
 * through GetVector. Every IVector member and geometric query makes its own GetVector call, so
 * each result follows whatever the subclass computes at that moment. Subclasses call
 * OnVectorChanged after their data changes so that listeners of the derived properties are told as
 * well. They also implement the reverse operations. Equality, similarity and equalisation here
 * only check that the other object is a VectorRef and then defer to Referenceable.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;

namespace GalriVo.Geometry
{
    /// <summary>
    /// The debugger display reads X, Y and Z, each of which calls GetVector.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    [DebuggerDisplay("({X}, {Y}, {Z})")]
    public abstract class VectorRef : Referenceable, IVector, IEquatable<VectorRef>
    {
        /// <summary>
        /// The new modifier hides an inherited member named Vx; each read returns a freshly
        /// computed Vector from GetVector.
        /// </summary>
        public new Vector Vx
        {
            get { return GetVector(); }
        }

        //
        // IVector
        //
        public double X { get { return GetVector().X; } }
        public double Y { get { return GetVector().Y; } }
        public double Z { get { return GetVector().Z; } }
        /// <summary>
        /// Reading several of these properties calls GetVector once per property, so a subclass
        /// with a costly GetVector pays that cost on every read.
        /// </summary>
        public double Norm { get { return GetVector().Norm; } }
        public double SqrNorm { get { return GetVector().SqrNorm; } }

        protected VectorRef() { }
        protected VectorRef(IReader inReader) : base(inReader) { }
        protected VectorRef(VectorRef inVectorRef, CopyingInfos inInfos)
            : base(inVectorRef, inInfos)
        { }

        //
        // System.Object
        //
        public override bool Equals(object obj) { return Equals(obj as VectorRef); }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        /// <summary>
        /// Only inInfos' named property is reported as affecting the referenceable; Vx, X, Y, Z,
        /// Norm and SqrNorm are then reported without impact, so one data change counts once while
        /// all derived bindings still refresh.
        /// </summary>
        protected virtual void OnVectorChanged(string inPropertyName)
        {
            OnPropertyChanged(inPropertyName, PropertyModifications.WithImpactOnReferenceable);
            OnPropertyChanged("Vx", PropertyModifications.WithoutImpactOnReferenceable);
            OnPropertyChanged("X", PropertyModifications.WithoutImpactOnReferenceable);
            OnPropertyChanged("Y", PropertyModifications.WithoutImpactOnReferenceable);
            OnPropertyChanged("Z", PropertyModifications.WithoutImpactOnReferenceable);
            OnPropertyChanged("Norm", PropertyModifications.WithoutImpactOnReferenceable);
            OnPropertyChanged("SqrNorm", PropertyModifications.WithoutImpactOnReferenceable);
        }

        public bool IsNull() { return GetVector().IsNull(); }
        public bool IsNull(double inTol) { return GetVector().IsNull(inTol); }
        public double GetAngle(Vector inVector) { return GetVector().GetAngle(inVector); }
        public double GetAngle(Vector inVector, Vector inVn) { return GetVector().GetAngle(inVector, inVn); }
        public bool IsParallelTo(Vector inV) { return GetVector().IsParallelTo(inV); }
        public bool IsParallelTo(Vector inV, bool inSense) { return GetVector().IsParallelTo(inV, inSense); }
        public bool IsParallelTo(Vector inV, double inAngTol) { return GetVector().IsParallelTo(inV, inAngTol); }
        public bool IsParallelTo(Vector inV, bool inSense, double inAngTol) { return GetVector().IsParallelTo(inV, inSense, inAngTol); }
        public bool IsOrthoTo(Vector inV) { return GetVector().IsOrthoTo(inV); }
        public bool IsOrthoTo(Vector inV, double inAngTol) { return GetVector().IsOrthoTo(inV, inAngTol); }

        //
        // IObject
        //
        public override bool IsSimilar(object inOther)
        {
            // No vector comparison is made at this level; a subclass that stores data must compare
            // it itself, as UnitVectorRef does for its own field.
            VectorRef lOther = inOther as VectorRef;
            if (lOther == null)
                return false;

            return base.IsSimilar(lOther);
        }

        // IEquatable<VectorRef>
        public bool Equals(VectorRef other)
        {
            if (other == null)
                return false;

            return base.Equals(other);
        }

        /// <summary>
        /// returns true if difference pertains to Data
        /// </summary>
        /// <param name="inOther"></param>
        /// <returns>returns true if Data has been modified</returns>
        public override bool Equalise(object inOther)
        {
            VectorRef lOther = inOther as VectorRef;
            if (lOther == null)
                return false;

            // Only the base result is returned, so nothing vector-specific is copied here.
            return base.Equalise(inOther);
        }
        /// <summary>
        /// Subclasses provide two forms: one that takes the undo/redo flag, and a Raw form with no
        /// flag.
        /// </summary>
        public abstract void Reverse(bool inManageUndoRedo);
        public abstract void ReverseRaw();

        /// <summary>
        /// Subclasses define the vector value here; every public member of this class reads it
        /// through this method.
        /// </summary>
        protected abstract Vector GetVector();

        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        public override Type[] GetKnownTypes()
        {
            // Lists only the abstract VectorRef type itself.
            return new Type[] { typeof(VectorRef) };
        }
    }
}
