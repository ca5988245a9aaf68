using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Extensions;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace GalriVo.Geometry.Edges
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class EdgeReference : Reference, IEdgeProviderReference, IFrameProviderReference
    {
        private static readonly Guid TypeIdentifier = new Guid("386890DF-ED21-487A-8D39-227AA63F801B");

        #region Properties

        #region WithFacesShape

        private IWithFacesShape withFacesShape;

        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public IWithFacesShape WithFacesShape
        {
            get { return withFacesShape; }
            set { SetWithFacesShape(value, true); }
        }

        /// <summary>
        /// Routes the change through SetByReference with the old value, the new value, the property
        /// name and the undo flag. The callback stores the field and raises PropertyChanged, so the
        /// notification fires whenever the base helper applies the value.
        /// </summary>
        public void SetWithFacesShape(IWithFacesShape inValue, bool inManageUndoRedo)
        {
            this.SetByReference(withFacesShape, inValue, v =>
            {
                this.withFacesShape = v;
                OnPropertyChanged("WithFacesShape");
            }, "WithFacesShape", inManageUndoRedo);
        }

        /// <summary>
        /// Raw variant. ModifyBackReferencesRaw moves back references from the old shape to the new
        /// one, then the field is assigned. No undo entry and no PropertyChanged notification are
        /// produced, so this suits loading or internal rebuilding rather than user edits.
        /// </summary>
        public void SetWithFacesShapeRaw(IWithFacesShape inValue)
        {
            this.ModifyBackReferencesRaw(withFacesShape, inValue, "WithFacesShape");
            this.withFacesShape = inValue;
        }

        #endregion

        #region Face

        /// <summary>
        /// Face of WithFacesShape that holds FaceBound. IndexOfFace and GetReferenceDescription
        /// locate it inside the shape, and GetRelativeFrame takes its frames from it.
        /// </summary>
        private Face face;

        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public Face Face
        {
            get { return face; }
            set { SetFace(value, true); }
        }

        /// <summary>
        /// Same pattern as SetWithFacesShape: the undo flag decides whether SetByReference records
        /// the change, and the callback raises PropertyChanged for "Face".
        /// </summary>
        public void SetFace(Face inValue, bool inManageUndoRedo)
        {
            this.SetByReference(face, inValue, v =>
            {
                this.face = v;
                OnPropertyChanged("Face");
            }, "Face", inManageUndoRedo);
        }

        /// <summary>
        /// Moves back references from the old face to the new one, then assigns, without undo or
        /// notification.
        /// </summary>
        public void SetFaceRaw(Face inValue)
        {
            this.ModifyBackReferencesRaw(face, inValue, "Face");
            this.face = inValue;
        }

        #endregion

        #region FaceBound
        /// <summary>
        /// One bound of Face; GetReferenceDescription looks it up in Face.BoundList and searches
        /// its Bound list for Edge.
        /// </summary>
        private FaceBound faceBound;

        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public FaceBound FaceBound
        {
            get { return faceBound; }
            set { SetFaceBound(value, true); }
        }


        public void SetFaceBound(FaceBound inValue, bool inManageUndoRedo)
        {
            this.SetByReference(faceBound, inValue, v =>
            {
                this.faceBound = v;
                OnPropertyChanged("FaceBound");
            }, "FaceBound", inManageUndoRedo);
        }

        /// <summary>
        /// Moves back references from the old bound to the new one, then assigns, without undo or
        /// notification.
        /// </summary>
        public void SetFaceBoundRaw(FaceBound inValue)
        {
            this.ModifyBackReferencesRaw(faceBound, inValue, "FaceBound");
            this.faceBound = inValue;
        }

        #endregion

        #region Edge

        /// <summary>
        /// The referenced edge itself. Every point, axis, direction and curve query delegates to
        /// it, and while it is null each Has* check returns false.
        /// </summary>
        private Edge edge;

        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public Edge Edge
        {
            get { return edge; }
            set { SetEdge(value, true); }
        }

        public void SetEdge(Edge inValue, bool inManageUndoRedo)
        {
            this.SetByReference(edge, inValue, v =>
            {
                this.edge = v;
                OnPropertyChanged("Edge");
            }, "Edge", inManageUndoRedo);
        }

        /// <summary>
        /// Moves back references from the old edge to the new one, then assigns, without undo or
        /// notification.
        /// </summary>
        public void SetEdgeRaw(Edge inValue)
        {
            this.ModifyBackReferencesRaw(edge, inValue, "Edge");
            this.edge = inValue;
        }

        #endregion

        #region IsReversed

        /// <summary>
        /// When true, axes and directions obtained from the edge are flipped before they are
        /// returned. Points, frames and curves are passed through unchanged.
        /// </summary>
        private bool isReversed;

        /// <summary>
        /// EmitDefaultValue = false leaves the member out of data-contract output when it is false.
        /// BooleanParameterType exposes it as a named boolean parameter through the resource
        /// string.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [BooleanParameterType(Name = nameof(Resources.EdgeReference_IsReversed), ResourceType = typeof(Resources))]
        public bool IsReversed
        {
            get { return isReversed; }
            set { SetIsReversed(value, true); }
        }

        /// <summary>
        /// Uses SetValue rather than SetByReference because a bool carries no back references to
        /// maintain.
        /// </summary>
        public void SetIsReversed(bool inValue, bool inManageUndoRedo)
        {
            this.SetValue(isReversed, inValue, v =>
            {
                this.isReversed = v;
                OnPropertyChanged("IsReversed");
            }, "IsReversed", inManageUndoRedo);
        }

        /// <summary>
        /// Plain assignment with no undo entry, no notification and no back-reference bookkeeping.
        /// </summary>
        public void SetIsReversedRaw(bool inValue)
        {
            this.isReversed = inValue;
        }

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Empty reference with no chain and no reversal. GetInstanciateKnownObjectDelegate creates
        /// instances through this constructor.
        /// </summary>
        public EdgeReference()
        {
            this.withFacesShape = null;
            this.face = null;
            this.faceBound = null;
            this.edge = null;
            this.isReversed = false;
        }

        /// <summary>
        /// Assigns the fields directly instead of going through the setters, so nothing is recorded
        /// for undo, no PropertyChanged is raised and no back references are updated. The chain is
        /// not checked here: GetReferenceDescription expects Face inside the shape, FaceBound in
        /// Face.BoundList and Edge in FaceBound.Bound.
        /// </summary>
        public EdgeReference(IWithFacesShape inOwner, Face inFace, FaceBound inFaceBound, Edge inEdge, bool inIsReversed = false)
        {
            this.withFacesShape = inOwner;
            this.face = inFace;
            this.faceBound = inFaceBound;
            this.edge = inEdge;
            this.isReversed = inIsReversed;
        }

        /// <summary>
        /// The property name and modification set go to the base class; the chain fields start
        /// empty, as in the default constructor.
        /// </summary>
        public EdgeReference(string inPropertyName, PropertyModifications inReferenceModifications)
            : base(inPropertyName, inReferenceModifications)
        {
            this.withFacesShape = null;
            this.face = null;
            this.faceBound = null;
            this.edge = null;
            this.isReversed = false;
        }

        //Read with reader
        private EdgeReference(IReader inReader)
            : base(inReader)
        {
            // Each reference comes back through a callback that assigns the field, using Editable
            // and ReferenceModifications for resolution. The read order matches the write order in
            // WriteRaw.
            inReader.ReadByReference<IWithFacesShape>("WithFacesShape", Editable, r => this.withFacesShape = r, ReferenceModifications);
            inReader.ReadByReference<Face>("Face", Editable, r => this.face = r, ReferenceModifications);
            inReader.ReadByReference<FaceBound>("FaceBound", Editable, r => this.faceBound = r, ReferenceModifications);
            inReader.ReadByReference<Edge>("Edge", Editable, r => this.edge = r, ReferenceModifications);

            // Files older than 1.0.38 hold no IsReversed value, so nothing is read and the flag is
            // false. For example, a 1.0.37 file skips ReadBool, while a 1.0.38 file reads it.
            if (inReader.FileVersion.IsBefore(1, 0, 38))
            {
                this.isReversed = false;
            }
            else
            {
                this.isReversed = inReader.ReadBool("IsReversed");
            }
        }


        //Clone
        public EdgeReference(EdgeReference inEdgeReference)
            : base(inEdgeReference)
        {
            // The clone points to the same shape, face, bound and edge objects as the source; only
            // the reference objects differ.
            this.withFacesShape = inEdgeReference.withFacesShape;
            this.face = inEdgeReference.face;
            this.faceBound = inEdgeReference.faceBound;
            this.edge = inEdgeReference.edge;
            this.isReversed = inEdgeReference.isReversed;
        }

        //Copy
        public EdgeReference(EdgeReference inEdgeReference, CopyingInfos inInfos)
            : base(inEdgeReference, inInfos)
        {
            // When copy infos are supplied and the source field is non-null, the target is mapped
            // through inInfos.Copy, so a copied reference can point into copied geometry.
            // Otherwise the original object is kept, so a null inInfos yields a clone.
            this.withFacesShape = inInfos != null && inEdgeReference.withFacesShape != null ? inInfos.Copy(inEdgeReference.withFacesShape) : inEdgeReference.withFacesShape;
            this.face = inInfos != null && inEdgeReference.face != null ? inInfos.Copy(inEdgeReference.face) : inEdgeReference.face;
            this.faceBound = inInfos != null && inEdgeReference.faceBound != null ? inInfos.Copy(inEdgeReference.faceBound) : inEdgeReference.faceBound;
            this.edge = inInfos != null && inEdgeReference.edge != null ? inInfos.Copy(inEdgeReference.edge) : inEdgeReference.edge;
            this.isReversed = inEdgeReference.isReversed;
        }

        #endregion

        #region Equals

        /// <summary>
        /// Anything that is not an EdgeReference becomes null through the cast and compares
        /// unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as EdgeReference);
        }

        public override int GetHashCode()
        {
            // Hash comes from the runtime identity of this instance, not from the five fields that
            // Equals compares.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        #region IReference
        // Warning : no access to super objects in this method, only raw values.
        protected override string GetReferenceDescription()
        {
            // Produces three positions: the face within the shape, the bound within the face's
            // BoundList, and the edge within that bound. For the second face, first bound and
            // fourth edge, the values 1, 0 and 3 fill the resource format string.
            Int32 faceIndex = WithFacesShape.IndexOfFace(Face);
            int faceBoundIndex = Face.BoundList.IndexOf(FaceBound);
            Int32 boundaryIndex = FaceBound.Bound.IndexOf(Edge);

            return string.Format(Resources.EdgeReference_Description_F3, faceIndex, faceBoundIndex, boundaryIndex);
        }

        /// <summary>
        /// The whole shape is the target, not the edge.
        /// </summary>
        public override IReferenceable GetTarget()
        {
            return withFacesShape;
        }

        #endregion

        #region IReferenceIdentifiable

        public override IReferenceableIdentifier CreateIdentifier()
        {
            // Snapshots all five values, reversal included, into an identifier.
            return new EdgeIdentifier(withFacesShape, face, faceBound, edge, isReversed);
        }

        #endregion

        #region Operators

        /// <summary>
        /// Returns false and appends nothing when there is no edge; otherwise the edge writes its
        /// own text.
        /// </summary>
        public bool GetInformations(StringBuilder inStringBuilder)
        {
            if (this.edge == null)
            {
                return false;
            }

            this.edge.GetInformations(inStringBuilder);

            return true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Needs WithFacesShape to be non-null.
        /// </summary>
        public Int32 IndexOfFace()
        {
            return this.withFacesShape.IndexOfFace(this.face);
        }

        #endregion

        #region IEditable
        /// <summary>
        /// Yields the base items first, then each non-null link of the chain in order: shape, face,
        /// bound, edge. Null links are skipped rather than yielded.
        /// </summary>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (IEditable item in base.GetReferencedItems())
            {
                yield return item;
            }

            if (this.withFacesShape != null)
            {
                yield return this.withFacesShape;
            }
            if (this.face != null)
            {
                yield return this.face;
            }
            if (this.faceBound != null)
            {
                yield return this.faceBound;
            }
            if (this.edge != null)
            {
                yield return this.edge;
            }
        }
        #endregion

        #region ISimilar

        /// <summary>
        /// Compares the chain level by level. Each level is judged against its parent pair: the
        /// face against both shapes, the bound against both faces, the edge against both bounds.
        /// Corresponding positions in similar shapes can therefore match without being the same
        /// objects. The reversal flag and base state are checked last.
        /// </summary>
        public override bool IsSimilar(object inOther)
        {
            EdgeReference other = inOther as EdgeReference;
            if (other == null)
            {
                return false;
            }
            if (!withFacesShape.ReferenceSimilar(other.withFacesShape))
            {
                return false;
            }
            if (!face.ReferenceSimilar(other.face, withFacesShape, other.withFacesShape))
            {
                return false;
            }
            if (!faceBound.ReferenceSimilar(other.faceBound, face, other.face))
            {
                return false;
            }
            if (!edge.ReferenceSimilar(other.edge, faceBound, other.faceBound))
            {
                return false;
            }
            if (this.isReversed != other.isReversed)
            {
                return false;
            }
            return base.IsSimilar(other);
        }

        #endregion

        #region IEquatable

        /// <summary>
        /// Strict identity comparison of the four references plus the flag; base state is not
        /// compared here, unlike in IsSimilar and Equalise.
        /// </summary>
        public bool Equals(EdgeReference other)
        {
            if (other == null)
            {
                return false;
            }
            if (this.withFacesShape != other.withFacesShape)
            {
                return false;
            }
            if (this.face != other.face)
            {
                return false;
            }
            if (this.faceBound != other.faceBound)
            {
                return false;
            }
            if (this.edge != other.edge)
            {
                return false;
            }
            if (this.isReversed != other.isReversed)
            {
                return false;
            }

            return true;
        }
        #endregion

        #region IEqualisable

        /// <summary>
        /// Differing values are copied through the public properties, so each change passes through
        /// undo management and raises PropertyChanged.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            EdgeReference other = inOther as EdgeReference;
            if (other == null)
            {
                return false;
            }

            bool modified = false;

            if (this.withFacesShape != other.withFacesShape)
            {
                this.WithFacesShape = other.withFacesShape;
                modified = true;
            }

            if (this.face != other.face)
            {
                this.Face = other.face;
                modified = true;
            }

            if (this.faceBound != other.faceBound)
            {
                this.FaceBound = other.faceBound;
                modified = true;
            }

            if (this.edge != other.edge)
            {
                this.Edge = other.edge;
                modified = true;
            }

            if (this.isReversed != other.isReversed)
            {
                this.IsReversed = other.isReversed;
                modified = true;
            }

            // The non-short-circuit | makes base.Equalise run even when a field here has already
            // changed.
            return modified | base.Equalise(inOther);
        }
        #endregion

        #region IKnownObject
        /// <summary>
        /// Invoked only by name through the KnownType attribute. It returns every type registered
        /// in the current context's known-object factory.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Factory for an empty instance used by the known-object machinery.
            return () => new EdgeReference();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Gives outside code access to the private reader constructor.
            return reader => new EdgeReference(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(EdgeReference) };
        }
        #endregion

        #region ICloneable
        public override object Clone()
        {
            return new EdgeReference(this);
        }
        #endregion

        #region ICopyable
        public override object Copy(CopyingInfos inInfos)
        {
            return new EdgeReference(this, inInfos);
        }
        #endregion

        #region IReplaceable
        /// <summary>
        /// Only checks the type here and leaves the rest to the base class; the chain fields
        /// themselves are not replaced by this method.
        /// </summary>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            EdgeReference other = inOther as EdgeReference;
            if (other == null)
            {
                return false;
            }

            return base.Replace(other, inInfos);
        }

        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // Each field is offered to inInfos.Replace with its undo-aware setter. The | operator
            // evaluates all four calls, so every field equal to inOld can be replaced, not just
            // the first one that matches.
            bool isModified =
                inInfos.Replace(this, withFacesShape, inOld, inNew, (v, b) => SetWithFacesShape(v, b))
                | inInfos.Replace(this, face, inOld, inNew, (v, b) => SetFace(v, b))
                | inInfos.Replace(this, faceBound, inOld, inNew, (v, b) => SetFaceBound(v, b))
                | inInfos.Replace(this, edge, inOld, inNew, (v, b) => SetEdge(v, b));

            return isModified | base.ReplaceReference(inOld, inNew, inInfos);
        }
        #endregion

        #region IWritable

        /// <summary>
        /// Base data is written first, then the five values in the order both readers expect. The
        /// returned size adds every write's result to the base size.
        /// </summary>
        protected override Int64 WriteRaw(IWriter inWriter)
        {
            Int64 parentSize = base.WriteRaw(inWriter);

            parentSize += inWriter.WriteByReference("WithFacesShape", this.withFacesShape);
            parentSize += inWriter.WriteByReference("Face", this.face);
            parentSize += inWriter.WriteByReference("FaceBound", this.faceBound);
            parentSize += inWriter.WriteByReference("Edge", this.edge);
            parentSize += inWriter.WriteBool("IsReversed", this.isReversed);

            return parentSize;
        }

        #endregion

        #region IReadable

        /// <summary>
        /// Mirrors the reader constructor, including the 1.0.38 check; keep this order in step with
        /// WriteRaw.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            inReader.ReadByReference<IWithFacesShape>("WithFacesShape", Editable, r => withFacesShape = r, ReferenceModifications);
            inReader.ReadByReference<Face>("Face", Editable, r => face = r, ReferenceModifications);
            inReader.ReadByReference<FaceBound>("FaceBound", Editable, r => faceBound = r, ReferenceModifications);
            inReader.ReadByReference<Edge>("Edge", Editable, r => edge = r, ReferenceModifications);

            if (inReader.FileVersion.IsBefore(1, 0, 38))
            {
                this.isReversed = false;
            }
            else
            {
                this.isReversed = inReader.ReadBool("IsReversed");
            }
        }

        #endregion

        #region IEdgeProviderReference
        /// <summary>
        /// Tessellates the edge and transforms the polyline in place through the shape's
        /// DisplayPositioningFrame. GetAbsoluteEdge does the same with
        /// AbsoluteDisplayPositioningFrame.
        /// </summary>
        public PolylineCurve GetRelativeEdge(double inLinearTolerance, double inAngularTolerance)
        {
            PolylineCurve edge = GetEdge(inLinearTolerance, inAngularTolerance);
            if (edge == null)
            {
                return null;
            }

            Frame frame = this.withFacesShape.DisplayPositioningFrame;
            edge.ToAbsolute(frame);

            return edge;
        }

        public PolylineCurve GetAbsoluteEdge(double inLinearTolerance, double inAngularTolerance)
        {
            PolylineCurve edge = GetEdge(inLinearTolerance, inAngularTolerance);
            if (edge == null)
            {
                return null;
            }

            Frame frame = this.withFacesShape.AbsoluteDisplayPositioningFrame;
            edge.ToAbsolute(frame);
            return edge;
        }

        /// <summary>
        /// Returns null when there is no edge; no evaluation callback is passed to GetPolyline.
        /// </summary>
        private PolylineCurve GetEdge(double inLinearTolerance, double inAngularTolerance)
        {
            if (this.edge == null)
            {
                return null;
            }

            return this.edge.GetPolyline(inLinearTolerance, inAngularTolerance, null);
        }
        #endregion

        #region IGeometryProvider
        /// <summary>
        /// Combined flags for the kinds of geometry this reference advertises: axis, direction,
        /// point and frame.
        /// </summary>
        public GeometryProviderTypes GeometryTypes
        {
            get { return GeometryProviderTypes.Axis | GeometryProviderTypes.Direction | GeometryProviderTypes.Point | GeometryProviderTypes.Frame; }
        }

        public ProviderReferenceType ReferenceType
        {
            get { return ProviderReferenceType.Edge; }
        }
        #endregion

        #region IProviderReference

        ISceneObject IProviderReference.Owner
        {
            get { return this.withFacesShape; }
        }

        #endregion

        #region IPointProviderReference

        public IPointRefProvider PointRefProvider
        {
            get { return this.edge; }
        }

        public Boolean HasPoint(ProvidedPointType inPointType)
        {
            return this.edge != null && this.edge.HasPoint(inPointType);
        }

        public Point GetAbsolutePoint(ProvidedPointType inPointType)
        {
            // Maps the edge's relative point through the shape's absolute frame. Both edge and
            // shape must be set, and the reversal flag does not affect points.
            return this.withFacesShape.AbsoluteDisplayPositioningFrame.ToAbsolute(GetRelativePoint(inPointType));
        }

        public Point GetRelativePoint(ProvidedPointType inPointType)
        {
            return this.edge.GetRelativePoint(inPointType);
        }
        #endregion

        #region IAxisProviderReference

        public IAxisRefProvider AxisRefProvider
        {
            get { return this.edge; }
        }

        public Boolean HasAxis(ProvidedAxisType inAxisType)
        {
            return this.edge != null && this.edge.HasAxis(inAxisType);
        }

        public Axis GetAbsoluteAxis(ProvidedAxisType inAxisType)
        {
            return this.withFacesShape.AbsoluteDisplayPositioningFrame.ToAbsolute(GetRelativeAxis(inAxisType));
        }

        /// <summary>
        /// The axis from the edge is flipped when isReversed is set, so the same edge can supply
        /// either orientation.
        /// </summary>
        public Axis GetRelativeAxis(ProvidedAxisType inAxisType)
        {
            Axis edgeAxis = this.edge.GetRelativeAxis(inAxisType);
            if (this.isReversed)
            {
                edgeAxis.Reverse();
            }

            return edgeAxis;
        }

        /// <summary>
        /// Reversal is applied in the relative call before the absolute frame transform.
        /// </summary>
        public BoundedAxis GetAbsoluteBoundedAxis(ProvidedAxisType inAxisType, double inLinearTolerance, double inAngularTolerance)
        {
            BoundedAxis edgeAxis = GetRelativeBoundedAxis(inAxisType, inLinearTolerance, inAngularTolerance);

            Frame frame = this.withFacesShape.AbsoluteDisplayPositioningFrame;
            return edgeAxis.ToAbsolute(frame);
        }

        public BoundedAxis GetRelativeBoundedAxis(ProvidedAxisType inAxisType, double inLinearTolerance, double inAngularTolerance)
        {
            BoundedAxis edgeAxis = this.edge.GetRelativeBoundedAxis(inAxisType, inLinearTolerance, inAngularTolerance);
            if (this.isReversed)
            {
                edgeAxis.Reverse();
            }

            return edgeAxis;
        }
        #endregion

        #region IDirectionProviderReference

        public IDirectionRefProvider DirectionRefProvider
        {
            get { return this.edge; }
        }

        public Boolean HasDirection(ProvidedDirectionType inDirectionType)
        {
            return this.edge != null && this.edge.HasDirection(inDirectionType);
        }

        /// <summary>
        /// The direction and its origin point are both mapped through the same absolute frame after
        /// any reversal.
        /// </summary>
        public UnitVector GetAbsoluteDirection(ProvidedDirectionType inDirectionType, out Point outOrigin)
        {
            Frame frame = this.withFacesShape.AbsoluteDisplayPositioningFrame;
            UnitVector edgeDirection = GetRelativeDirection(inDirectionType, out outOrigin);
            edgeDirection = frame.ToAbsolute(edgeDirection);
            outOrigin = frame.ToAbsolute(outOrigin);
            return edgeDirection;
        }

        public UnitVector GetRelativeDirection(ProvidedDirectionType inDirectionType, out Point outOrigin)
        {
            UnitVector edgeDirection = this.edge.GetRelativeDirection(inDirectionType, out outOrigin);
            if (this.isReversed)
            {
                edgeDirection.Reverse();
            }

            return edgeDirection;
        }
        #endregion

        #region IFrameProviderReference

        public IFrameRefProvider FrameRefProvider
        {
            get { return this.edge; }
        }

        public Boolean HasFrame(ProvidedFrameType inFrameType)
        {
            return this.edge != null && this.edge.HasFrame(inFrameType);
        }

        /// <summary>
        /// With no edge the world frame OXYZ is returned. Otherwise the frame comes from the face
        /// rather than the edge, and isReversed is not applied.
        /// </summary>
        public Frame GetRelativeFrame(ProvidedFrameType inFrameType)
        {
            if (this.edge == null)
            {
                return Frame.OXYZ;
            }

            return this.face.GetRelativeFrame(inFrameType);
        }

        public Frame GetAbsoluteFrame(ProvidedFrameType inFrameType)
        {
            Frame frame = this.withFacesShape.AbsoluteDisplayPositioningFrame;
            Frame edgeFrame = GetRelativeFrame(inFrameType);
            edgeFrame = frame.ToAbsolute(edgeFrame);
            return edgeFrame;
        }
        #endregion

        #region ICurveProviderReference
        public ICurveRefProvider CurveRefProvider
        {
            get { return edge; }
        }

        public Boolean HasCurve()
        {
            return this.edge != null && this.edge.HasCurve();
        }

        /// <summary>
        /// CopyAbsolute yields a transformed copy of the edge's relative curve.
        /// </summary>
        public Curve GetAbsoluteCurve()
        {
            Frame frame = this.withFacesShape.AbsoluteDisplayPositioningFrame;
            return GetRelativeCurve().CopyAbsolute(frame);
        }

        /// <summary>
        /// Passes no evaluation callback and transforms the resulting polyline in place; returns
        /// null when the edge gives none.
        /// </summary>
        public PolylineCurve GetAbsolutePolylineCurve(double inLinearTolerance, double inAngularTolerance)
        {
            PolylineCurve edge = GetRelativePolylineCurve(inLinearTolerance, inAngularTolerance, null);
            if (edge == null)
            {
                return null;
            }

            Frame frame = this.withFacesShape.AbsoluteDisplayPositioningFrame;
            edge.ToAbsolute(frame);

            return edge;
        }

        public Curve GetRelativeCurve()
        {
            return this.edge.GetRelativeCurve();
        }

        /// <summary>
        /// Hands the caller's evaluation callback straight to the edge's GetPolyline.
        /// </summary>
        public PolylineCurve GetRelativePolylineCurve(double inLinearTolerance, double inAngularTolerance, Func<Curve, Point, Point, Boolean> inEval)
        {
            return this.edge.GetPolyline(inLinearTolerance, inAngularTolerance, inEval);
        }

        #endregion
    }
}
