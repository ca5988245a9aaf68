/*
 * Links a face to one boundary Loop, recording whether that loop is the outer boundary and whether
 * it is walked backwards. Each of the three fields has three ways to change it: a public property
 * that always asks the base SetAddress or SetValue for undo-redo, a Set method that lets the
 * caller choose, and a Raw setter that only assigns the field. The loop is held as an address, so
 * data-contract serialization sees only BoundId, and the IReader/IWriter path reads and writes it
 * with ReadAddress and WriteAddress. GetPolyline and ComputeBox hand the work to the loop, and
 * only the polyline has the reversal flag applied.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Loops;
using GalriVo.Geometry.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Faces
{
    /// <summary>
    /// a bound relation between a <see cref="Loop"/> as boundary and a <see cref="Face"/> 
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public class FaceBound : Referenceable, IFaceBound, IEquatable<FaceBound>
    {
        /// <summary>
        /// known type determination function
        /// </summary>
        [PreserveAttribute]
        static private IEnumerable<Type> GetKnownType()
        {
            // Named by the KnownType attribute, so the data-contract serializer is offered every
            // type the application's known-object factory returns, not only FaceBound and its
            // nested enum.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// bound type
        /// </summary>
        [DataContract]
        public enum FaceBoundType : byte
        { 
            /// <summary>
            /// unknown type
            /// </summary>
            [EnumMember]
            Unknown = 0,
            /// <summary>
            /// outer type, means outer element
            /// </summary>
            [EnumMember]
            Outer = 1
        };

        /// <summary>
        /// Type identifier
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("AEAD2000-2B62-4846-A8F0-A3DF665E2F0B");

        /// <summary>
        /// bound property modifications
        /// </summary>
        private const PropertyModifications BoundPM = PropertyModifications.Value01;
        /// <summary>
        /// bound type property modifications
        /// </summary>
        private const PropertyModifications BoundTypePM = PropertyModifications.Value01;
        /// <summary>
        /// is reversed property modifications
        /// </summary>
        private const PropertyModifications IsReversedPM = PropertyModifications.Value01;

        /// <summary>
        /// bound loop
        /// </summary>
        private Loop bound;
        /// <summary>
        /// bound type
        /// </summary>
        private FaceBoundType boundType;
        /// <summary>
        /// is reversed flag
        /// </summary>
        private bool isReversed;

        /// <summary>
        /// bound loop
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public Loop Bound
        {
            get { return bound; }
            // Assigning through the property always requests undo-redo management; call SetBound
            // with false to change the loop without it.
            set { SetBound(value, true); }
        }
        /// <summary>
        /// set the bound loop
        /// </summary>
        public void SetBound(Loop inValue, bool inManageUndoRedo)
        {
            // The field is assigned only inside the callback handed to SetAddress, and that
            // callback also raises OnPropertyChanged with BoundPM; inManageUndoRedo is forwarded
            // exactly as given.
            SetAddress(this.bound, inValue, 
                v => { bound = v; OnPropertyChanged(nameof(Bound), BoundPM); }, 
                nameof(Bound), inManageUndoRedo);
        }
        /// <summary>
        /// set the bound loop, no undo redo management, internal use
        /// </summary>
        public void SetBoundRaw(Loop inValue)
        {
            // Assigns the field directly, with no SetAddress call and no OnPropertyChanged, so
            // listeners are not told of the change.
            bound = inValue;
        }

        /// <summary>
        /// bound loop's <see cref="Editables.IReferenceable.RefId"/>
        /// </summary>
        [DataMember]
        public int BoundId
        {
            // A missing loop is reported as -1, otherwise the loop's RefId; this id is what
            // data-contract serialization stores, since Bound itself is marked IgnoreDataMember.
            get { return (bound == null ? -1 : bound.RefId); }
            // The id goes to ResolveAddress, whose callback casts the resolved object to Loop, so
            // a resolved object of any other type makes that cast throw InvalidCastException.
            set { ResolveAddress(value, bound, r => bound = (Loop)r, nameof(Bound)); }
        }

        /// <summary>
        /// bound type
        /// </summary>
        [EnumByteParameterType(ResourceType = typeof(Resources), Name = nameof(Resources.FaceBound_BoundType), EnumType = typeof(FaceBoundType))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(FaceBoundType.Unknown)]
        public FaceBoundType BoundType
        {
            get { return boundType; }
            // The property always requests undo-redo; use SetBoundType with false to skip it.
            set { SetBoundType(value, true); }
        }
        /// <summary>
        /// set the bound type
        /// </summary>
        public void SetBoundType(FaceBoundType inValue, bool inManageUndoRedo)
        {
            // Value fields go through SetValue, while the Loop reference goes through SetAddress;
            // the callback assigns boundType and raises OnPropertyChanged with BoundTypePM.
            SetValue(boundType, inValue, 
                v => { boundType = v; OnPropertyChanged(nameof(BoundType), BoundTypePM); }, 
                nameof(BoundType), inManageUndoRedo);
        }
        /// <summary>
        /// set the bound type, no undo redo management, internal use
        /// </summary>
        public void SetBoundTypeRaw(FaceBoundType inValue)
        {
            // Direct assignment that skips SetValue and the change notification.
            boundType = inValue;
        }

        /// <summary>
        /// is reversed flag
        /// </summary>
        [BooleanParameterType(ResourceType = typeof(Resources), Name = nameof(Resources.FaceBound_IsReversed))]
        [DataMember(EmitDefaultValue = false)]
        public bool IsReversed
        {
            get { return isReversed; }
            set { SetIsReversed(value, true); }
        }
        /// <summary>
        /// set the is reversed flag
        /// </summary>
        public void SetIsReversed(bool inValue, bool inManageUndoRedo)
        {
            // The flag decides whether GetPolyline reverses the loop's polyline; it is routed
            // through SetValue, with IsReversedPM raised in the callback.
            SetValue(isReversed, inValue,
                v => { isReversed = v; OnPropertyChanged(nameof(IsReversed), IsReversedPM); }, 
                nameof(IsReversed), inManageUndoRedo);
        }
        /// <summary>
        /// set the is reversed flag, no undo redo management, internal use
        /// </summary>
        public void SetIsReversedRaw(bool inValue)
        {
            // Direct assignment that skips SetValue and the change notification.
            isReversed = inValue;
        }

        /// <inheritdoc/>
        public FaceBound()
        {
            // A default bound has no loop, type Unknown (so IsOuter is false) and forward
            // orientation; GetPolyline and ComputeBox throw NullReferenceException until a loop is
            // set.
            bound = null;
            boundType = FaceBoundType.Unknown;
            isReversed = false;
        }
        /// <inheritdoc/>
        public FaceBound(Loop inBound, FaceBoundType inBoundType, bool inIsReversed)
        {
            // Fields are assigned directly, so construction records no undo step and raises no
            // change notification.
            bound = inBound;
            boundType = inBoundType;
            isReversed = inIsReversed;
        }
        /// <summary>
        /// A bound of inBoundType along inBound, not reversed.
        /// </summary>
        public FaceBound(Loop inBound, FaceBoundType inBoundType)
            : this(inBound, inBoundType, false)
        {
        }
        /// <inheritdoc/>
        protected FaceBound(IReader inReader)
            : base(inReader)
        {
            // Reads the same three entries, under the same names, that WriteRaw writes; the loop
            // arrives through the ReadAddress callback rather than as a return value.
            inReader.ReadAddress<Loop>(nameof(Bound), this, r => bound = r);
            // The stored byte is cast straight back to FaceBoundType, so any byte other than 0 or
            // 1 becomes an unnamed enum value for which IsOuter is false.
            boundType = (FaceBoundType)inReader.ReadEnumAsByte(nameof(BoundType));
            isReversed = inReader.ReadBool(nameof(IsReversed));
        }
        /// <inheritdoc/>
        public FaceBound(FaceBound inFaceBound)
            : this(inFaceBound, null)
        { }
        /// <inheritdoc/>
        public FaceBound(FaceBound inFaceBound, CopyingInfos inInfos)
            : base(inFaceBound, inInfos)
        {
            // With copying infos and a loop present, the loop is replaced by inInfos.Copy(loop);
            // with null infos, as Clone passes, or a null loop, the new bound shares the very same
            // Loop instance. Example: Clone of a bound on loop L gives a bound on L, while
            // Copy(infos) gives one on whatever infos.Copy(L) returns.
            bound = (inInfos != null && inFaceBound.bound != null ? inInfos.Copy(inFaceBound.bound) : inFaceBound.bound);
            boundType = inFaceBound.boundType;
            isReversed = inFaceBound.isReversed;
        }
        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            // A null or non-FaceBound argument becomes null through the as cast and so compares
            // unequal.
            return (Equals(obj as FaceBound));
        }
        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // RuntimeHelpers.GetHashCode gives the identity-based hash, which ignores the fields
            // and so stays the same while Equalise or the setters change them.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <inheritdoc/>
        public override void Unreference(bool inManageUndoRedo)
        {
            // The loop reference is cleared, with the caller's undo-redo choice, before the base
            // class unreferences its own items.
            SetBound(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }

        /// <inheritdoc/>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // Base items come first, then the loop if one is set; a null bound adds nothing.
            foreach (IEditable lItem in base.GetReferencedItems())
            {
                yield return lItem;
            }
            if (bound != null)
            {
                yield return bound;
            }
        }

        /// <inheritdoc/>
        public bool IsOuter
        {
            // Only Outer counts; Unknown and any other byte value give false.
            get { return (boundType == FaceBoundType.Outer); }
        }
        /// <inheritdoc/>
        public ILoop GetLoop(out bool outIsReversed)
        {
            // The loop is returned as stored, so the caller must apply outIsReversed itself,
            // unlike GetPolyline, which applies it.
            outIsReversed = isReversed;
            return bound;
        }
        /// <inheritdoc/>
        public PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance)
        {
            // Passes null as the evaluation callback.
            return GetPolyline(inLinearTolerance, inAngularTolerance, null);
        }
        /// <inheritdoc/>
        public PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance, Func<Curve,Point,Point,bool> inEval)
        {
            // A null bound throws NullReferenceException here; inEval is passed to the loop
            // unchanged.
            PolylineCurve lPolylineCurve = bound.GetPolyline(inLinearTolerance, inAngularTolerance, inEval);
            if (lPolylineCurve != null)
            {
                // Reversal is done in place on the polyline the loop returned, and only when it
                // returned one; a null result comes back as null.
                if (isReversed)
                {
                    lPolylineCurve.Reverse();
                }
            }
            return lPolylineCurve;
        }
        /// <inheritdoc/>
        public void ComputeBox(Frame inFrame, double inLinearTolerance, double inAngularTolerance, ref Range3D inBox)
        {
            // isReversed is not consulted here, unlike GetPolyline; the caller's Range3D is passed
            // on to the loop by reference.
            bound.ComputeBox(inFrame, inLinearTolerance, inAngularTolerance, ref inBox);
        }

        /// <inheritdoc/>
        public override bool IsSimilar(object inOther)
        {
            FaceBound lOther = inOther as FaceBound;
            if (lOther == null) { return false; }
            // Loops are compared with Editable.AreSimilar, so two bounds on distinct but similar
            // loops can still match; type and orientation must be identical, and base.IsSimilar
            // decides last.
            if (!Editable.AreSimilar(this.bound, lOther.bound)) { return false; }
            if (this.boundType != lOther.boundType) { return false; }
            if (this.isReversed != lOther.isReversed) { return false; }
            return base.IsSimilar(lOther);
        }
        /// <inheritdoc/>
        public bool Equals(FaceBound other)
        {
            if (other == null) { return (false); }
            // Unlike IsSimilar, the two loops are compared here with the != operator.
            if (this.bound != other.bound) { return false; }
            if (this.boundType != other.boundType) { return false; }
            if (this.isReversed != other.isReversed) { return false; }
            return (base.Equals(other));
        }
        /// <inheritdoc/>
        public override bool Equalise(object inOther)
        {
            FaceBound lOther = inOther as FaceBound;
            if (lOther == null) { return (false); }
            bool lChanged = false;
            // Differences are copied through the public properties, so each change goes through
            // SetAddress or SetValue with undo-redo requested.
            if (this.bound != lOther.bound) { Bound = lOther.bound; lChanged = true; }
            if (this.boundType != lOther.boundType) { BoundType = lOther.boundType; lChanged = true; }
            if (this.isReversed != lOther.isReversed) { IsReversed = lOther.isReversed; lChanged = true; }
            // The non-short-circuit | makes base.Equalise run even when a field here has already
            // changed.
            return (lChanged | base.Equalise(inOther));
        }

        /// <inheritdoc/>
        public override Guid GetTypeIdentifier()
        {
            return (TypeIdentifier);
        }
        /// <inheritdoc/>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Factory that creates an empty FaceBound; the reader variant below uses the protected
            // reader constructor.
            return (() => { return (new FaceBound()); });
        }
        /// <inheritdoc/>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader => { return (new FaceBound(reader)); });
        }
        /// <inheritdoc/>
        public override Type[] GetKnownTypes()
        {
            // The nested FaceBoundType enum is listed together with the class.
            return new Type[] { typeof(FaceBound), typeof(FaceBoundType) };
        }
        /// <inheritdoc/>
        public override object Clone()
        {
            // Passes null infos, so the clone shares this bound's loop.
            return (new FaceBound(this));
        }
        /// <inheritdoc/>
        public override object Copy(CopyingInfos inInfos)
        {
            return (new FaceBound(this, inInfos));
        }
        /// <inheritdoc/>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            FaceBound lOther = inOther as FaceBound;
            if (lOther == null) { return (false); }
            // Only the type is checked here; the work is left to base.Replace.
            return (base.Replace(lOther, inInfos));
        }
        /// <inheritdoc/>
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // inInfos.Replace receives the current loop plus the old and new references, and any
            // change is applied through the callback, which calls SetBound with the value and
            // undo-redo flag it is given; the | keeps base.ReplaceReference running either way.
            bool lChanged = inInfos.Replace(this, bound, inOld, inNew, (v, b) => { SetBound(v, b); });
            return (lChanged | base.ReplaceReference(inOld, inNew, inInfos));
        }
        /// <inheritdoc/>
        protected override long WriteRaw(IWriter inWriter)
        {
            // Base entries are written first, then the loop address, the type as one byte and the
            // flag; the long result is the sum of what each write call returns.
            long lResult = base.WriteRaw(inWriter);
            lResult += inWriter.WriteAddress<Loop>(nameof(Bound), bound);
            lResult += inWriter.WriteEnumAsByte<FaceBoundType>(nameof(BoundType), (byte)boundType);
            lResult += inWriter.WriteBool(nameof(IsReversed), isReversed);
            return lResult;
        }
        /// <inheritdoc/>
        protected override void ReadRaw(IReader inReader)
        {
            // Mirrors WriteRaw: base first, then the same three entries in the same order.
            base.ReadRaw(inReader);
            inReader.ReadAddress<Loop>(nameof(Bound), this, r => bound = r);
            boundType = (FaceBoundType)inReader.ReadEnumAsByte(nameof(BoundType));
            isReversed = inReader.ReadBool(nameof(IsReversed));
        }
    }
}
