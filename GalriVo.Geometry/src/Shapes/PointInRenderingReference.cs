/*
 * Points at one vertex of one rendering mesh of a shape and serves that vertex as a point
 * provider. The shape is held as a live link whose changes go through the base Reference's
 * undo-aware setters, reference-aware reading and writing, and copy and replace hooks, while the
 * rendering and vertex indices are plain ints with -1 as unset. Coordinates are read on demand
 * from the mesh of the shape, or of its occurrence source, and CreateIdentifier turns the
 * reference into a PointInRenderingIdentifier that can be stored and resolved back through a
 * document.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.UndoRedo;
using GalriVo.Base.Types;
using GalriVo.Base.Geometry;

using GalriVo.Geometry.Extensions;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.Shapes
{
	/// <summary>
	/// Reference to a shape's point. The referenced point is the shape's local or relative <see cref="Point">point</see>
	/// (not referenced by the shape's position).
	/// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
	public sealed class PointInRenderingReference :
	    Reference,
        ISimilar,
        IEquatable<PointInRenderingReference>,
        IPointProviderReference
	{
		#region Parameters
        /// <summary>
        /// Live shape link; it is not a data member and is written and read by reference in
        /// WriteRaw and ReadRaw instead.
        /// </summary>
        private IShape shape;
		/// <summary>
		/// The referenced object
		/// </summary>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public IShape Shape
		{
			get { return shape; }
			set { this.SetShape(value, true); }
		}
		/// <summary>
		/// Sets the owner value.
        /// Can set the value to null, which should be ignored or
        /// cause an exception during the use the object.
		/// </summary>
		public void SetShape(IShape inValue, bool inManageUndoRedo)
		{
            // SetByReference receives the old and new shape, a callback that assigns the field and
            // raises the Shape change, and the undo flag; the Shape setter always passes true.
            this.SetByReference<IShape>(
                this.shape, inValue,
                delegate(IShape v)
                {
                    this.shape = v;
                    OnPropertyChanged("Shape");
                },
                "Shape", inManageUndoRedo
            );
		}
        /// <summary>
        /// Sets the owner value.
        /// </summary>
        public void SetShapeRaw(IShape inValue)
        {
            // Updates back references from the old shape to the new one but raises no property
            // change and passes no undo flag.
            this.ModifyBackReferencesRaw<IShape>(this.shape, inValue, "Shape");
            this.shape = inValue;
        }

        private int renderingId;
		/// <summary>
		/// The rendering Id
		/// </summary>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public int RenderingId
		{
			get { return renderingId; }
			set { this.SetRenderingId(value, true); }
		}
		/// <summary>
		/// Sets the RenderingId value.
		/// </summary>
		public void SetRenderingId(int inValue, bool inManageUndoRedo)
		{
            // Same pattern as SetShape for a plain value: the callback stores the id and raises
            // the RenderingId change, and inManageUndoRedo is passed through.
            this.SetValue<int>(
                this.renderingId,
                inValue,
                delegate(int v)
                {
                    this.renderingId = v;
                    OnPropertyChanged("RenderingId");
                },
                "RenderingId", inManageUndoRedo
            );
		}
        /// <summary>
        /// Sets the RenderingId value.
        /// </summary>
        public void SetRenderingIdRaw(int inValue)
        {
            // Bare assignment: no property change is raised and SetValue is bypassed.
            this.renderingId = inValue;
        }

        private int vertexId;
		/// <summary>
		/// The vertexId id
		/// </summary>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public int VertexId
		{
			get { return vertexId; }
			set { this.SetVertexId(value, true); }
		}
		/// <summary>
		/// Sets the vertexId value.
		/// </summary>
		public void SetVertexId(int inValue, bool inManageUndoRedo)
		{
            this.SetValue<int>(
                this.vertexId,
                inValue,
                delegate(int v)
                {
                    this.vertexId = v;
                    OnPropertyChanged("VertexId");
                },
                "VertexId", inManageUndoRedo
            );
		}
        /// <summary>
        /// Sets the vertexId value.
        /// </summary>
        public void SetVertexIdRaw(int inValue)
        {
            this.vertexId = inValue;
        }
		#endregion Parameters

		#region Constructors
		public PointInRenderingReference()
		{
            // Unset state: no shape and both ids at -1, which HasPoint reports as having no point.
            this.shape = null;
            this.renderingId = -1;
            this.vertexId = -1;
		}
		/// <summary>
		/// Initialization constructor.
        /// Can set the value to null, which should be ignored or
        /// cause an exception during the use the object.
		/// </summary>
		public PointInRenderingReference(IShape inOwner, int inRenderingId, int inVertexId)
		{
            // Assigned directly rather than through SetShape, so no back references are updated
            // and no change is raised here.
            this.shape = inOwner;
			this.renderingId = inRenderingId;
			this.vertexId = inVertexId;
		}
		/// <summary>
		/// Forwards the property name and modification flags to the base Reference; the point
		/// itself starts unset.
		/// </summary>
		public PointInRenderingReference(string inPropertyName, PropertyModifications inReferenceModifications)
		: base(inPropertyName, inReferenceModifications)
		{
            this.shape = null;
            this.renderingId = -1;
            this.vertexId = -1;
		}
        /// <summary>
        /// Reached through the reader delegate. After the base data, the shape is read by reference
        /// against this reference's Editable, and the callback stores the shape the reader
        /// resolves; the ids follow in the order WriteRaw writes them.
        /// </summary>
        private PointInRenderingReference(IReader inReader)
            : base(inReader)
        {
            // Read the entity info
            inReader.ReadByReference<IShape>(
                "Shape", this.Editable,
                delegate(IShape r) { this.shape = r; },
                this.ReferenceModifications
            );

			this.renderingId = inReader.ReadInt("RenderingId");
			this.vertexId = inReader.ReadInt("VertexId");
        }

        /// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="inPointInRenderingReference">Contains the values which will be copied to the new instance. Cannot be null.</param>
        public PointInRenderingReference(PointInRenderingReference inPointInRenderingReference)
            : base(inPointInRenderingReference)
		{
            // /!\ no null check
            this.shape = inPointInRenderingReference.shape;
            this.renderingId = inPointInRenderingReference.renderingId;
            this.vertexId = inPointInRenderingReference.vertexId;
		}
        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="inPointInRenderingReference">Contains the values which will be copied to the new instance. Cannot be null.</param>
        /// <param name="inInfos">Copying informations. Cannot be null.</param>
        public PointInRenderingReference(PointInRenderingReference inPointInRenderingReference, CopyingInfos inInfos)
            : base(inPointInRenderingReference, inInfos)
        {
            // /!\ no null check
            this.shape = (inInfos != null && inPointInRenderingReference.shape != null ?
                inInfos.Copy<IShape>(inPointInRenderingReference.shape) : 
                inPointInRenderingReference.shape);
            
            // The shape above is mapped through inInfos.Copy only when infos and a shape are both
            // present, so a copy can follow the copied shape; otherwise both references share the
            // original shape. The ids are copied unchanged.
            this.renderingId = inPointInRenderingReference.renderingId;
            this.vertexId = inPointInRenderingReference.vertexId;
        }
		#endregion Constructors

		#region Methods
        public override bool Equals(object obj)
        {
            return this.Equals(obj as PointInRenderingReference);
        }
        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }
        protected override string GetReferenceDescription()
        {
            // Only the vertex id is formatted into the localized description text.
            return string.Format(Properties.Resources.PointInRenderingReference_Description_F1, this.vertexId);
        }
        public override IReferenceable GetTarget()
        {
            return this.shape;
        }
        public override IReferenceableIdentifier CreateIdentifier()
        {
            // The identifier keeps just the shape's Identifier, so this requires a non-null shape.
            return new PointInRenderingIdentifier(this.shape, this.renderingId, this.vertexId);
        }
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // Base items come first, then the shape when one is set.
            foreach (IEditable item in base.GetReferencedItems())
                yield return item;
            if (this.shape != null)
                yield return this.shape;
        }

		#region ISimilar Members
        public override bool IsSimilar(object inOther)
        {
            PointInRenderingReference pointInRenderingRef = inOther as PointInRenderingReference;
            if (pointInRenderingRef == null) return false;
            // Shapes are compared through ReferenceSimilar rather than identity, while both ids
            // must match exactly; the base comparison runs last.
            if (!this.shape.ReferenceSimilar(pointInRenderingRef.shape)) return false;
            if (this.renderingId != pointInRenderingRef.renderingId) return false;
            if (this.vertexId != pointInRenderingRef.vertexId) return false;

            return base.IsSimilar(pointInRenderingRef);
        }
		#endregion ISimilar Members

        #region IEquatable<PointInRenderingReference> Members
        public bool Equals(PointInRenderingReference other)
        {
            if (other == null)
                return false;

            // Shapes are compared by reference, so links to two distinct shapes are unequal even
            // when the shapes are similar.
            if (this.shape != other.shape)
                return false;

            if (this.renderingId != other.renderingId)
                return false;

            if (this.vertexId != other.vertexId)
                return false;

            return true;
        }
        #endregion IEquatable<PointInRenderingReference> Members

        #region IEqualisable Members
        public override bool Equalise(object inOther)
        {
            PointInRenderingReference pointInRenderingRef = inOther as PointInRenderingReference;
            if (pointInRenderingRef == null)
                return false;

            bool changed = false;

            if (this.shape != pointInRenderingRef.shape)
            {
                // Goes through the public setters, so each change takes the SetByReference or
                // SetValue path with the undo flag set and raises its property change.
                this.Shape = pointInRenderingRef.shape;
                changed = true;
            }

            if (this.renderingId != pointInRenderingRef.renderingId)
            {
                this.RenderingId = pointInRenderingRef.renderingId;
                changed = true;
            }

            if (this.vertexId != pointInRenderingRef.vertexId)
            {
                this.VertexId = pointInRenderingRef.vertexId;
                changed = true;
            }
            
            // The non-short-circuit | makes the base Equalise run even when a field here already
            // changed.
            return changed | base.Equalise(inOther);
        }
        #endregion IEqualisable Members

		#region IKnownObject members
        [PreserveAttribute]
        private static IEnumerable<Type> GetKnownType()
        {
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        private static readonly Guid TypeIdentifier = new Guid("746383DA-1280-4441-A33E-39F843C7C61C");

        public override Guid GetTypeIdentifier() { return TypeIdentifier; }
        
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate { return new PointInRenderingReference(); };
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate(IReader reader) { return new PointInRenderingReference(reader); };
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(PointInRenderingReference) };
        }
		#endregion IKnownObject members

		#region ICloneable Members
        public override object Clone()
        {
            return new PointInRenderingReference(this);
        }
		#endregion

		#region ICopyable Members
        public override object Copy(CopyingInfos inInfos)
        {
            return new PointInRenderingReference(this, inInfos);
        }
		#endregion

		#region IReplaceable Members
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            PointInRenderingReference pointInRenderingRef = inOther as PointInRenderingReference;
            if (pointInRenderingRef == null)
                return false;

            // Only the type is checked here; the replacement itself is left to the base Reference.
            return base.Replace(pointInRenderingRef, inInfos);
        }

        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
		{
            // inInfos.Replace gets the current shape, the old and new targets, and a callback that
            // assigns through SetShape with the flag it supplies; its result feeds hasChanged.
            bool hasChanged = inInfos.Replace<IShape>(this, this.shape, inOld, inNew,
                delegate(IShape v, bool b) { this.SetShape(v, b); }
            );

			// The single | again ensures the base ReplaceReference runs whatever the shape result
			// was.
			return hasChanged | base.ReplaceReference(inOld, inNew, inInfos);
		}
		#endregion

		#region IWritable Members
		protected override long WriteRaw(IWriter inWriter)
		{
            //   /!\ Write the base data, it should always be the first thing we do.
            long written = base.WriteRaw(inWriter);

            // Write the entity info
            written += inWriter.WriteByReference<IShape>("Shape", this.shape);

			// Written after the base data and the shape, the order that ReadRaw and the reader
			// constructor expect.
			written += inWriter.WriteInt("RenderingId", this.renderingId);
            written += inWriter.WriteInt("VertexId", this.vertexId);
			
			return written;
		}
		protected override void ReadRaw(IReader inReader)
		{
            //   /!\ Read the base data, it should always be the first thing we do.
            base.ReadRaw(inReader);

            // Read the entity info
            inReader.ReadByReference<IShape>(
                "Shape", this.Editable,
                delegate(IShape r) { this.shape = r; },
                this.ReferenceModifications
            );

			// Read in the same order WriteRaw writes them.
			this.renderingId = inReader.ReadInt("RenderingId");
			this.vertexId = inReader.ReadInt("VertexId");
		}
		#endregion IWritable Members

        #region IPointProviderReference Members

        public GeometryProviderTypes GeometryTypes { get { return GeometryProviderTypes.Point; } }

        public ProviderReferenceType ReferenceType
        {
            get { return ProviderReferenceType.MeshVertex; }
        }

        public ISceneObject Owner
        {
            // The owner seen by point providers is the referenced shape itself.
            get { return this.Shape; }
        }

        public IPointRefProvider PointRefProvider
        {
            // No point-ref provider; the point comes straight from the mesh through
            // GetRelativePoint.
            get { return null; }
        }
        
        public bool HasPoint(ProvidedPointType inPointType)
        {
            // Every point type gets the same answer: a point exists once a shape is set and
            // neither id holds -1. The ids are not checked against the shape's renderings or mesh
            // size.
            return this.shape != null && this.renderingId != -1 && this.vertexId != -1;
        }

        public Point GetAbsolutePoint(ProvidedPointType inPointType)
        {
            // Takes the mesh-local vertex and maps it through the shape's absolute display frame,
            // so a shape must be set, as for GetRelativePoint.
            return Shape.AbsoluteDisplayPositioningFrame.ToAbsolute(this.GetRelativePoint(inPointType));
        }

        public Point GetRelativePoint(ProvidedPointType inPointType)
        {
            IShape targetShape;
            // For a shape that is an occurrence of another, the ids are applied to the source
            // shape's renderings; e.g. rendering 1, vertex 7 reads vertex 7 of
            // targetShape.Renderings[1].Mesh.
            if (shape.TryGetOccurrenceSource(out targetShape))
                return targetShape.Renderings[renderingId].Mesh.GetVertexCoordinates(vertexId);

            // Otherwise the shape's own rendering mesh is indexed; renderingId and vertexId must
            // be valid there, since no bounds are tested before indexing.
            return shape.Renderings[renderingId].Mesh.GetVertexCoordinates(vertexId);
        }
        #endregion IPointProviderReference Members
        #endregion Methods
	}
}
