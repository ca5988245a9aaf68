/*
 * Holds a live reference to one point of a points-cloud shape: it keeps the shape object and the
 * point index, and gives geometry consumers that point and the shape's frame. The public setters
 * go through SetByReference or SetValue, with optional undo/redo and a property-change notice. The
 * Raw setters assign directly, and SetPointsCloudShapeRaw still updates back references.
 * CreateIdentifier turns the reference into a PointInCloudIdentifier for storage, and that
 * identifier's TryCreateReference rebuilds a reference from a document. Writing stores the base
 * data, then the shape by reference, then the index, and both reading paths take them in that
 * order.
 */
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Extensions;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Geom = GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Clouds
{
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public sealed class PointInCloudReference : Reference, IPointProviderReference, IFrameProviderReference, System.IEquatable<PointInCloudReference>
    {
        /// <summary>
        /// Returned by GetTypeIdentifier as this type's identity among known objects.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("EEB728AD-3C29-4A67-AF41-394434127698");

        private IPointsCloudShape pointsCloudShape;
        private int pointId;

        /// <summary>
        /// Shape owner of the point in cloud.
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public IPointsCloudShape PointsCloudShape
        {
            get { return this.pointsCloudShape; }
            set { SetPointsCloudShape(value, true); }
        }

        public void SetPointsCloudShape(IPointsCloudShape inValue, bool inManageUndoRedo)
        {
            // The old and new shapes both go to SetByReference, which runs the lambda to store the
            // shape and raise PropertyChanged; inManageUndoRedo decides whether the change is
            // recorded for undo.
            this.SetByReference(this.pointsCloudShape, inValue, v => { this.pointsCloudShape = v; OnPropertyChanged(nameof(this.PointsCloudShape)); }, nameof(this.PointsCloudShape), inManageUndoRedo);
        }

        public void SetPointsCloudShapeRaw(IPointsCloudShape inValue)
        {
            // Back references are switched while the field still holds the old shape, so the old
            // value must be read before the assignment; no notice is raised and nothing is
            // recorded for undo.
            this.ModifyBackReferencesRaw(this.pointsCloudShape, inValue, nameof(this.PointsCloudShape));
            this.pointsCloudShape = inValue;
        }

        /// <summary>
        /// Index of the point in cloud.
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public int PointId
        {
            get { return this.pointId; }
            set
            {
                SetPointId(value, true);
            }
        }

        public void SetPointId(int inValue, bool inManageUndoRedo)
        {
            // Same pattern as SetPointsCloudShape, but through SetValue, because an int index has
            // no back references to maintain.
            this.SetValue(this.pointId, inValue, v =>
            {
                this.pointId = v;
                OnPropertyChanged(nameof(this.PointId));
            },
                nameof(this.PointId), inManageUndoRedo);
        }

        public void SetPointIdRaw(int inValue)
        {
            // Assigns without a notice or an undo record.
            this.pointId = inValue;
        }

        /// <summary>
        /// With no shape and index -1, HasPoint returns false.
        /// </summary>
        public PointInCloudReference()
        {
            this.pointsCloudShape = null;
            this.pointId = -1;
        }

        /// <summary>
        /// Assigns the fields directly, so no back references are registered and no notices are
        /// raised.
        /// </summary>
        public PointInCloudReference(IPointsCloudShape inOwner, int inPointId)
        {
            this.pointsCloudShape = inOwner;
            this.pointId = inPointId;
        }

        public PointInCloudReference(string inPropertyName, PropertyModifications inReferenceModifications)
            : base(inPropertyName, inReferenceModifications)
        {
            this.pointsCloudShape = null;
            this.pointId = -1;
        }

        private PointInCloudReference(IReader inReader)
            : base(inReader)
        {
            // The base data is read first, then the shape is read by reference and assigned in a
            // callback rather than returned, and only then is the index read.
            inReader.ReadByReference<IPointsCloudShape>(nameof(this.PointsCloudShape), this.Editable, r => { this.pointsCloudShape = r; }, this.ReferenceModifications);
            this.pointId = inReader.ReadInt(nameof(this.PointId));
        }

        /// <summary>
        /// Create a copy of the specified point in cloud reference.
        /// </summary>
        /// <param name="inPointInCloudReference">The point in cloud reference to copy.</param>
        public PointInCloudReference(PointInCloudReference inPointInCloudReference) : base(inPointInCloudReference)
        {
            this.pointsCloudShape = inPointInCloudReference.pointsCloudShape;
            this.pointId = inPointInCloudReference.pointId;
        }

        /// <summary>
        /// Create a copy of the specified point in cloud reference.
        /// </summary>
        /// <param name="inPointInCloudReference">The point in cloud reference to copy.</param>
        /// <param name="inInfos">Copying informations.</param>
        public PointInCloudReference(PointInCloudReference inPointInCloudReference, CopyingInfos inInfos) : base(inPointInCloudReference, inInfos)
        {
            // When copying infos are given and a shape is set, the copy points at whatever
            // inInfos.Copy returns for that shape; otherwise it keeps the same shape object. The
            // index is copied unchanged in both cases.
            this.pointsCloudShape = inInfos != null && inPointInCloudReference.pointsCloudShape != null ? inInfos.Copy(inPointInCloudReference.pointsCloudShape) : inPointInCloudReference.pointsCloudShape;
            this.pointId = inPointInCloudReference.pointId;
        }

        #region Methods - Others

        public override bool Equals(object obj)
        {
            return this.Equals(obj as PointInCloudReference);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        protected override string GetReferenceDescription()
        {
            // The point index is formatted into the localized description resource.
            return string.Format(GalriVo.Geometry.Properties.Resources.PointInCloudReference_Description_F1, this.pointId);
        }

        public override IReferenceable GetTarget()
        {
            return this.pointsCloudShape;
        }

        public override IReferenceableIdentifier CreateIdentifier()
        {
            // Reads the shape's Identifier, so a shape must be set; the index is carried over as
            // it is, including -1.
            return new PointInCloudIdentifier(pointsCloudShape, pointId);
        }

        /// <summary>
        /// Yields the base items first, then the shape when one is set.
        /// </summary>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (var tEditableItem in base.GetReferencedItems())
                yield return tEditableItem;

            if (this.pointsCloudShape is not null)
                yield return pointsCloudShape;
        }
        #endregion Methods - Others
        #region ISimilar Members

        public override bool IsSimilar(object inOther)
        {
            PointInCloudReference tOtherReference = inOther as PointInCloudReference;
            if (tOtherReference == null)
                return false;

            // Stops at the first mismatch: the shape is checked with ReferenceSimilar, then the
            // index, and only then base.IsSimilar.
            if (!this.pointsCloudShape.ReferenceSimilar(tOtherReference.pointsCloudShape))
                return false;

            if (this.pointId != tOtherReference.pointId)
                return false;

            return base.IsSimilar(tOtherReference);
        }
        #endregion ISimilar Members
        #region IEquatable<PointInCloudReference> Members

        public bool Equals(PointInCloudReference other)
        {
            if (other == null)
                return false;

            // Both operands are typed as an interface, so != compares object identity: a different
            // shape object fails even if it looks the same.
            if (this.pointsCloudShape != other.pointsCloudShape)
                return false;

            if (this.pointId != other.pointId)
                return false;

            return true;
        }
        #endregion IEquatable<PointInCloudReference> Members
        #region IEqualisable Members

        /// <summary>
        /// Copies the other reference's shape and index through the public setters, so each change
        /// is notified and recorded for undo. It reports true if anything changed here or in the
        /// base.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            PointInCloudReference tOtherReference = inOther as PointInCloudReference;
            if (tOtherReference == null)
                return false;

            bool rEdited = false;

            if (this.pointsCloudShape != tOtherReference.pointsCloudShape)
            {
                this.PointsCloudShape = tOtherReference.pointsCloudShape;
                rEdited = true;
            }

            if (this.pointId != tOtherReference.pointId)
            {
                this.PointId = tOtherReference.pointId;
                rEdited = true;
            }

            // A single | is used so that base.Equalise always runs, even when a field here was
            // already changed.
            return rEdited | base.Equalise(inOther);
        }
        #endregion IEqualisable Members
        #region IKnownObject Members

        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => { return new PointInCloudReference(); };
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => { return new PointInCloudReference(reader); };
        }

        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(PointInCloudReference) };
        }
        #endregion IKnownObject Members
        #region ICloneable Members

        public override object Clone()
        {
            return new PointInCloudReference(this);
        }
        #endregion ICloneable Members
        #region ICopyable Members
        /// <inheritdoc/>
        public override object Copy(CopyingInfos inInfos)
        {
            return new PointInCloudReference(this, inInfos);
        }
        #endregion ICopyable Members
        #region IReplaceable Members
        /// <inheritdoc/>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            PointInCloudReference tOtherReference = inOther as PointInCloudReference;
            if (tOtherReference == null)
                return false;

            // Only the type is checked here; the rest of the replacement is left to the base
            // class.
            return base.Replace(tOtherReference, inInfos);
        }

        /// <inheritdoc/>
        public override bool ReplaceReference(Base.Editables.IReferenceable inOld, Base.Editables.IReferenceable inNew, ReplacingInfos inInfos)
        {
            // inInfos.Replace is given the current shape, the old and new targets, and a setter;
            // the setter passes the undo flag b on to SetPointsCloudShape. A single | again makes
            // sure the base also runs.
            bool rEdited = inInfos.Replace(this, this.pointsCloudShape, inOld, inNew, (v, b) => SetPointsCloudShape(v, b));

            return rEdited | base.ReplaceReference(inOld, inNew, inInfos);
        }
        #endregion IReplaceable Members
        #region IWritable Members
        /// <inheritdoc/>
        protected override long WriteRaw(IWriter inWriter)
        {
            // The base data comes first, then the shape by reference, then the index; ReadRaw and
            // the reader constructor rely on this order.
            long rWroteBytes = base.WriteRaw(inWriter);
            rWroteBytes += inWriter.WriteByReference(nameof(this.PointsCloudShape), this.pointsCloudShape);
            rWroteBytes += inWriter.WriteInt(nameof(this.PointId), this.pointId);

            return rWroteBytes;
        }

        /// <inheritdoc/>
        protected override void ReadRaw(IReader inReader)
        {
            // Mirrors WriteRaw: base data, then the shape through the callback, then the index.
            base.ReadRaw(inReader);

            inReader.ReadByReference<IPointsCloudShape>(nameof(this.PointsCloudShape), this.Editable, r => { this.pointsCloudShape = r; }, this.ReferenceModifications);
            this.pointId = inReader.ReadInt(nameof(this.PointId));
        }
        #endregion IWritable Members
        #region IGeometryProvider Members

        /// <summary>
        /// Both flags are set, because this reference supplies a point and the shape's frame.
        /// </summary>
        public GeometryProviderTypes GeometryTypes => GeometryProviderTypes.Point | GeometryProviderTypes.Frame;

        #endregion IGeometryProvider Members
        #region IProviderReference Members

        public ProviderReferenceType ReferenceType => ProviderReferenceType.CloudPoint;

        public ISceneObject Owner => this.pointsCloudShape;

        #endregion IProviderReference Members
        #region IPointProvider Members

        /// <summary>
        /// No point-ref provider is offered; the point comes from GetRelativePoint and
        /// GetAbsolutePoint.
        /// </summary>
        public IPointRefProvider PointRefProvider => null;

        public bool HasPoint(ProvidedPointType inPointType)
        {
            // inPointType is ignored. The result is true whenever a shape is set and the index
            // isn't -1; -1 is the only index treated as having no point.
            return this.pointsCloudShape is not null && this.pointId != -1;
        }

        public Geom.Point GetAbsolutePoint(ProvidedPointType inPointType)
        {
            ISceneObject tSceneObject = this.Owner;
            Geom.Point rPoint = GetRelativePoint(inPointType);
            // The point relative to the shape is mapped through the shape's
            // AbsoluteDisplayPositioningFrame, so Owner must be set; inPointType has no effect.
            return tSceneObject.AbsoluteDisplayPositioningFrame.ToAbsolute(rPoint);
        }

        public Geom.Point GetRelativePoint(ProvidedPointType inPointType)
        {
            // The shape's GetPoint result for the stored index is cast to Geom.Point.
            return (Geom.Point)this.pointsCloudShape.GetPoint(pointId);
        }
        #endregion IPointProvider Members
        #region IFrameProvider Members
        public IFrameRefProvider FrameRefProvider => this.PointsCloudShape;

        public bool HasFrame(ProvidedFrameType inFrameType)
        {
            // Whether a frame exists is decided by the shape; with no shape the answer is false.
            return this.PointsCloudShape != null && this.PointsCloudShape.HasFrame(inFrameType);
        }

        public Geom.Frame GetRelativeFrame(ProvidedFrameType inFrameType)
        {
            if (this.PointsCloudShape == null)
                return Geom.Frame.OXYZ;

            return this.PointsCloudShape.GetRelativeFrame(inFrameType);
        }

        /// <inheritdoc/>
        public Geom.Frame GetAbsoluteFrame(ProvidedFrameType inFrameType)
        {
            // The shape's display frame is read directly, so a shape must be set here. The
            // relative frame from GetRelativeFrame is then mapped into absolute space.
            Geom.Frame tOwnerFrame = PointsCloudShape.AbsoluteDisplayPositioningFrame;
            Geom.Frame rFrame = this.GetRelativeFrame(inFrameType);
            rFrame = tOwnerFrame.ToAbsolute(rFrame);
            return rFrame;
        }
        #endregion IFrameProvider Members
    }
}
