/*
 * Wraps a reference to a positionable scene object and offers its planes, axes and points through
 * one provider, optionally flipping the orientation of what it returns. Relative queries forward
 * to the target and reverse planes and axes when isReversed is set. Absolute queries take the
 * target's relative geometry and map it through the target's display positioning frame. The
 * isReversed flag is the only state added to the base reference, so every copy, comparison,
 * equalisation and read/write path handles it alongside the base call.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using GalriVo.Geometry.Providers;
using GalriVo.Base.Geometry;
using GalriVo.Base.Context;
using GalriVo.Base.Attributes;
using GalriVo.Geometry.Positioning;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Actions;
using GalriVo.Base.Types;
using GalriVo.Base.Editables;

namespace GalriVo.Geometry.Scenes
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class PositionableSceneObjectReference : BaseSceneObjectReference<IPositionableSceneObject>, IPositionableSceneObjectReference, IPlaneProviderReference, IAxisProviderReference, IPointProviderReference
    {
        #region Constants
        /// <summary>
        /// Constant identity of this type, returned by GetTypeIdentifier together with the
        /// instantiation delegates below.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("0B20A87E-941A-49EE-81B9-83D8A57F1F9B");

        #endregion

        #region Variables

        /// <summary>
        /// When true, relative planes and axes are reversed before being returned; every
        /// constructor that neither copies nor reads it sets it to false.
        /// </summary>
        private bool isReversed;
        #endregion

        /// <summary>
        /// Advertises axis, plane, point and layer capabilities as a single flag combination.
        /// </summary>
        public GeometryProviderTypes GeometryTypes { get { return GeometryProviderTypes.Axis | GeometryProviderTypes.Plane | GeometryProviderTypes.Point | GeometryProviderTypes.Layer; } }

        #region IPlaneProviderReference Members

        public IPlaneRefProvider PlaneRefProvider { get { return Target; } }
        /// <summary>
        /// These Has and Is queries return false rather than dereferencing when the reference has
        /// no target.
        /// </summary>
        public bool IsSpatialMappingResult { get { return Target != null && Target.IsSpatialMappingResult; } }
        public bool HasPlane(ProvidedPlaneType inPlaneType) { return Target != null && Target.HasPlane(inPlaneType); }
        /// <summary>
        /// Absolute getters need a non-null Target, since they read its relative geometry and
        /// convert it through its AbsoluteDisplayPositioningFrame with no null guard.
        /// </summary>
        public Plane GetAbsolutePlane(ProvidedPlaneType inPlaneType) { return Target.AbsoluteDisplayPositioningFrame.ToAbsolute(Target.GetRelativePlane(inPlaneType)); }
        /// <summary>
        /// Fetches the target's relative plane and, if this reference is reversed, calls Reverse on
        /// it before returning; Target must be non-null.
        /// </summary>
        public Plane GetRelativePlane(ProvidedPlaneType inPlaneType)
        {
            Plane lResult = Target.GetRelativePlane(inPlaneType);
            if (isReversed) lResult.Reverse();
            return lResult;
        }
        public BoundedPlane GetAbsoluteBoundedPlane(ProvidedPlaneType inPlaneType, Double inLinearTolerance, Double inAngularTolerance) { return Target.GetRelativeBoundedPlane(inPlaneType, inLinearTolerance, inAngularTolerance).ToAbsolute(Target.AbsoluteDisplayPositioningFrame); }
        public BoundedPlane GetRelativeBoundedPlane(ProvidedPlaneType inPlaneType, Double inLinearTolerance, Double inAngularTolerance)
        {
            BoundedPlane lResult = Target.GetRelativeBoundedPlane(inPlaneType, inLinearTolerance, inAngularTolerance);
            if (isReversed) lResult.Reverse();
            return lResult;
        }
        
        #endregion

        #region IAxisProviderReference Members

        public IAxisRefProvider AxisRefProvider { get { return Target; } }
        /// <summary>
        /// Explicit implementation, so the owner seen through IProviderReference is the referenced
        /// object itself.
        /// </summary>
        ISceneObject IProviderReference.Owner { get { return Target; } }
        public bool HasAxis(ProvidedAxisType inAxisType) { return Target != null && Target.HasAxis(inAxisType); }
        public Axis GetAbsoluteAxis(ProvidedAxisType inAxisType) { return Target.AbsoluteDisplayPositioningFrame.ToAbsolute(Target.GetRelativeAxis(inAxisType)); }
        public Axis GetRelativeAxis(ProvidedAxisType inAxisType)
        {
            Axis lResult = Target.GetRelativeAxis(inAxisType);
            if (isReversed) lResult.Reverse();
            return lResult;
        }
        public BoundedAxis GetRelativeBoundedAxis(ProvidedAxisType inAxisType, Double inLinearTolerance, Double inAngularTolerance)
        {
            BoundedAxis lResult = Target.GetRelativeBoundedAxis(inAxisType, inLinearTolerance, inAngularTolerance);
            if (isReversed) lResult.Reverse();
            return lResult;
        }
        /// <summary>
        /// Same conversion as the one-line absolute getters, split into steps: the relative bounded
        /// axis from the target, then mapped through the target's display frame.
        /// </summary>
        public BoundedAxis GetAbsoluteBoundedAxis(ProvidedAxisType inAxisType, Double inLinearTolerance, Double inAngularTolerance)
        {
            BoundedAxis lResult;
            lResult = Target.GetRelativeBoundedAxis(inAxisType, inLinearTolerance, inAngularTolerance);
            Frame lFrame = Target.AbsoluteDisplayPositioningFrame;
            lResult = lResult.ToAbsolute(lFrame);
            return lResult;
        }
        #endregion

        #region IPointProviderReference Members

        public IPointRefProvider PointRefProvider { get { return Target; } }
        public bool HasPoint(ProvidedPointType inPointType) { return Target != null && Target.HasPoint(inPointType); }
        public Point GetAbsolutePoint(ProvidedPointType inPointType) { return Target.AbsoluteDisplayPositioningFrame.ToAbsolute(Target.GetRelativePoint(inPointType)); }
        /// <summary>
        /// Points come straight from the target, with no reversal step.
        /// </summary>
        public Point GetRelativePoint(ProvidedPointType inPointType) { return Target.GetRelativePoint(inPointType); }

        #endregion

        #region Properties

        /// <summary>
        /// EmitDefaultValue=false omits the member when it is false, so reading such data leaves
        /// the field at its default, false.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [BooleanParameterType(Name = "PositionableSceneObjectReference_IsReversed", ResourceType = typeof(Properties.Resources))]
        public Boolean IsReversed { get { return isReversed; } set { SetIsReversed(value, true); } }
        /// <summary>
        /// Routes the change through SetValue, whose callback stores the value and raises
        /// PropertyChanged for IsReversed; the public setter passes true for undo/redo handling,
        /// while other callers can pass false.
        /// </summary>
        public void SetIsReversed(Boolean inValue, bool inManageUndoRedo)
        {
            this.SetValue(this.isReversed, inValue, v => { this.isReversed = v; this.OnPropertyChanged("IsReversed"); }, "IsReversed", inManageUndoRedo);
        }
        /// <summary>
        /// Assigns the field directly, with no PropertyChanged notification and nothing passed to
        /// SetValue.
        /// </summary>
        public void SetIsReversedRaw(Boolean inValue)
        {
            this.isReversed = inValue;
        }
        #endregion

        public IPositionableSceneObject PositionableSceneObject { get { return Target; } }
        public ISceneObject SceneObject { get { return Target; } }

        public PositionableSceneObjectReference()
        {
            this.isReversed = false;
        }
        public PositionableSceneObjectReference(IPositionableSceneObject inPositionableSceneObject, Boolean inIsReversed)
            : base(inPositionableSceneObject)
        {
            this.isReversed = inIsReversed;
        }
        /// <summary>
        /// Used by the reader delegate: files older than version 1.0.38 hold no IsReversed entry,
        /// so the flag falls back to false, while newer files are read under that key.
        /// </summary>
        private PositionableSceneObjectReference(IReader inReader)
            : base(inReader)
        {
            if (inReader.FileVersion.IsBefore(1, 0, 38)) isReversed = false;
            else isReversed = inReader.ReadBool("IsReversed");
        }
        /// <summary>
        /// Both copy constructors take the flag from the source after the base constructor has run.
        /// </summary>
        public PositionableSceneObjectReference(PositionableSceneObjectReference inPositionableSceneObjectReference)
            : base(inPositionableSceneObjectReference)
        {
            isReversed = inPositionableSceneObjectReference.isReversed;
        }
        public PositionableSceneObjectReference(PositionableSceneObjectReference inPositionableSceneObjectReference, CopyingInfos inInfos)
            : base(inPositionableSceneObjectReference, inInfos)
        {
            isReversed = inPositionableSceneObjectReference.isReversed;
        }
        /// <inheritdoc/>
        public override bool Equals(object obj) { return Equals(obj as PositionableSceneObjectReference); }
        /// <inheritdoc/>
        public override Int32 GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Another type, or the same type with a different flag, is not similar; otherwise the base
        /// decides.
        /// </summary>
        public override bool IsSimilar(object inOther)
        {
            PositionableSceneObjectReference lOther = inOther as PositionableSceneObjectReference;
            if (lOther == null) return false;
            if (isReversed != lOther.isReversed) return false;
            return base.IsSimilar(lOther);
        }
        /// <summary>
        /// Equality needs the same type, the same flag and base equality; GetHashCode uses only the
        /// base hash, which stays consistent because equal objects share it.
        /// </summary>
        public bool Equals(PositionableSceneObjectReference other)
        {
            if (other == null) { return false; }
            if (isReversed != other.isReversed) { return false; }
            return base.Equals(other);
        }
        /// <summary>
        /// Makes this instance match inOther and reports whether anything changed. The flag goes
        /// through the IsReversed setter, so the change is notified and undo-managed. The
        /// non-short-circuit | makes base.Equalise run even when the flag already changed; for
        /// example, differing flags with equal bases give true | false = true.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            PositionableSceneObjectReference lOther = inOther as PositionableSceneObjectReference;
            if (lOther == null) return false;
            bool lResult = false;
            if (isReversed != lOther.isReversed)
            {
                IsReversed = lOther.isReversed;
                lResult = true;
            }
            return lResult | base.Equalise(inOther);
        }
        /// <summary>
        /// Named in the KnownType attribute, so DataContract serialization calls it to learn which
        /// types it may meet; it returns every type registered in the current application's
        /// known-object factory.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType() { return ApplicationContext.Current.KnownObjectFactory.GetAll(); }
        public override Guid GetTypeIdentifier() { return TypeIdentifier; }
        /// <summary>
        /// Factory hooks: one builds a default instance, the other builds from a reader through the
        /// private reader constructor.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() { return () => { return new PositionableSceneObjectReference(); }; }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() { return (r) => { return new PositionableSceneObjectReference(r); }; }
        public override Type[] GetKnownTypes() { return new Type[] { typeof(PositionableSceneObjectReference) }; }
        public override object Clone() { return new PositionableSceneObjectReference(this); }
        public override object Copy(CopyingInfos inInfos) { return new PositionableSceneObjectReference(this, inInfos); }
        /// <summary>
        /// Rejects another type with false; otherwise the base replacement does the work.
        /// </summary>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            PositionableSceneObjectReference lOther = inOther as PositionableSceneObjectReference;
            if (lOther == null) return false;
            return base.Replace(lOther, inInfos);
        }

        /// <summary>
        /// Writes base data first and then the flag, summing the values each write returns; ReadRaw
        /// must read in the same order and under the same key.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long lReturn = base.WriteRaw(inWriter);
            lReturn += inWriter.WriteBool("IsReversed", isReversed);
            return lReturn;
        }
        /// <summary>
        /// Mirrors WriteRaw: base data first, then the flag, with the same pre-1.0.38 fallback as
        /// the reader constructor.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            if (inReader.FileVersion.IsBefore(1, 0, 38)) isReversed = false;
            else isReversed = inReader.ReadBool("IsReversed");
        }
    }
}
