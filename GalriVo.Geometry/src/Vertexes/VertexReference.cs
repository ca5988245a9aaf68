/*
 * Identifies one vertex inside a faced shape through the chain owner, face, face bound, edge and
 * vertex, and provides that vertex's point in relative or absolute coordinates. Each link has
 * three setters. The public property passes undo/redo management on. The SetX method routes
 * through SetByReference with a callback that assigns the field and raises the change. The Raw
 * method adjusts back references and assigns without notification. Writing and reading handle base
 * state first and then the five links under the same names in the same order.
 */
using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Edges;
using GalriVo.Geometry.Extensions;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Vertexes
{
	/// <summary>
	/// KnownType names the static method below, which DataContract serialization calls to learn
	/// which extra types it may meet.
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public sealed class VertexReference : Reference, IEquatable<VertexReference>, IPointProviderReference
	{
		/// <summary>
		/// Every type registered with the current application's known-object factory is returned,
		/// so ApplicationContext.Current must be set whenever this type is serialized.
		/// </summary>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}
		/// <summary>
		/// GetTypeIdentifier returns this fixed value, and the two instantiation delegates further
		/// down come with it.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("E59D6A2E-96BF-48BC-94F3-CEC41D1D1948");

		#region Properties
		/// <summary>
		/// The owner is the root of the chain: GetTarget returns it, and GetAbsolutePoint uses its
		/// positioning frame.
		/// </summary>
		private IWithFacesShape owner;
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public IWithFacesShape Owner
		{
			get { return this.owner; }
			// Assigning through the property always asks for undo/redo management.
			set { this.SetOwner(value, true); }
		}
		public void SetOwner(IWithFacesShape inValue, Boolean inManageUndoRedo)
		{
			// The old value is read before the callback runs, and the callback is the only place
			// where this path writes the field and raises "Owner".
			this.SetByReference<IWithFacesShape>(this.owner, inValue, v => { this.owner = v; this.OnPropertyChanged("Owner"); }, "Owner", inManageUndoRedo);
		}
		public void SetOwnerRaw(IWithFacesShape inValue)
		{
			// ModifyBackReferencesRaw receives the current value, so it must run before the field
			// is overwritten. No property change is raised on this path.
			this.ModifyBackReferencesRaw(this.owner, inValue, "Owner");
			this.owner = inValue;
		}

		/// <summary>
		/// Face, FaceBound, Edge and Vertex repeat the Owner pattern: a property with undo/redo, a
		/// SetX method that notifies, and a Raw setter.
		/// </summary>
		private Face face;
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public Face Face
		{
			get { return this.face; }
			set { this.SetFace(value, true); }
		}
		public void SetFace(Face inValue, Boolean inManageUndoRedo)
		{
			this.SetByReference<Face>(this.face, inValue, v => { this.face = v; this.OnPropertyChanged("Face"); }, "Face", inManageUndoRedo);
		}
		public void SetFaceRaw(Face inValue)
		{
			this.ModifyBackReferencesRaw(this.face, inValue, "Face");
			this.face = inValue;
		}

		private FaceBound faceBound;
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public FaceBound FaceBound
		{
			get { return this.faceBound; }
			set { this.SetFaceBound(value, true); }
		}
		public void SetFaceBound(FaceBound inValue, Boolean inManageUndoRedo)
		{
			this.SetByReference<FaceBound>(this.faceBound, inValue, v => { this.faceBound = v; this.OnPropertyChanged("FaceBound"); }, "FaceBound", inManageUndoRedo);
		}
		public void SetFaceBoundRaw(FaceBound inValue)
		{
			this.ModifyBackReferencesRaw(this.faceBound, inValue, "FaceBound");
			this.faceBound = inValue;
		}

		private Edge edge;
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public Edge Edge
		{
			get { return this.edge; }
			set { this.SetEdge(value, true); }
		}
		public void SetEdge(Edge inValue, Boolean inManageUndoRedo)
		{
			this.SetByReference<Edge>(this.edge, inValue, v => { this.edge = v; this.OnPropertyChanged("Edge"); }, "Edge", inManageUndoRedo);
		}
		public void SetEdgeRaw(Edge inValue)
		{
			this.ModifyBackReferencesRaw(this.edge, inValue, "Edge");
			this.edge = inValue;
		}

		private Vertex vertex;
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public Vertex Vertex
		{
			get { return this.vertex; }
			set { this.SetVertex(value, true); }
		}
		public void SetVertex(Vertex inValue, Boolean inManageUndoRedo)
		{
			this.SetByReference<Vertex>(this.vertex, inValue, v => { this.vertex = v; this.OnPropertyChanged("Vertex"); }, "Vertex", inManageUndoRedo);
		}
		public void SetVertexRaw(Vertex inValue)
		{
			this.ModifyBackReferencesRaw(this.vertex, inValue, "Vertex");
			this.vertex = inValue;
		}

		#endregion
		#region Constructor
		/// <summary>
		/// Used by the factory delegate from GetInstanciateKnownObjectDelegate. All links start
		/// null.
		/// </summary>
		public VertexReference()
		{
			this.owner = null;
			this.face = null;
			this.faceBound = null;
			this.edge = null;
			this.vertex = null;

		}
		/// <summary>
		/// Assigns the fields directly, so no back references are adjusted, no change is raised and
		/// nothing is recorded for undo.
		/// </summary>
		public VertexReference(IWithFacesShape inOwner, Face inFace, FaceBound inFaceBound, Edge inEdge, Vertex inVertex)
		{
			this.owner = inOwner;
			this.face = inFace;
			this.faceBound = inFaceBound;
			this.edge = inEdge;
			this.vertex = inVertex;
		}
		/// <summary>
		/// The property name and modifications go to the base. The links start null.
		/// </summary>
		public VertexReference(String inPropertyName, PropertyModifications inReferenceModifications)
			: base(inPropertyName, inReferenceModifications)
		{
			this.owner = null;
			this.face = null;
			this.faceBound = null;
			this.edge = null;
			this.vertex = null;
		}
		/// <summary>
		/// Private, and reachable only through the reader delegate. The base reads its part first.
		/// Each link is assigned through a callback handed to the reader, so the names must match
		/// those used in WriteRaw.
		/// </summary>
		private VertexReference(IReader inReader)
			: base(inReader)
		{
			inReader.ReadByReference<IWithFacesShape>("Owner", this.Editable, r => { this.owner = r; }, this.ReferenceModifications);
			inReader.ReadByReference<Face>("Face", this.Editable, r => { this.face = r; }, this.ReferenceModifications);
			inReader.ReadByReference<FaceBound>("FaceBound", this.Editable, r => { this.faceBound = r; }, this.ReferenceModifications);
			inReader.ReadByReference<Edge>("Edge", this.Editable, r => { this.edge = r; }, this.ReferenceModifications);
			inReader.ReadByReference<Vertex>("Vertex", this.Editable, r => { this.vertex = r; }, this.ReferenceModifications);
			
		}
		/// <summary>
		/// Shallow copy: the five links point to the same objects as the source.
		/// </summary>
		public VertexReference(VertexReference inVertexReference)
			: base(inVertexReference)
		{
			this.owner = inVertexReference.owner; 
			this.face = inVertexReference.face; 
			this.faceBound = inVertexReference.faceBound; 
			this.edge = inVertexReference.edge; 
			this.vertex = inVertexReference.vertex; 
		}
		/// <summary>
		/// Each non-null link is mapped through inInfos.Copy. When inInfos is null, or a link is
		/// null, the source object is kept as is, so a null inInfos gives the same result as Clone.
		/// </summary>
		public VertexReference(VertexReference inVertexReference, CopyingInfos inInfos)
			: base(inVertexReference, inInfos)
		{
			this.owner = (inInfos != null && inVertexReference.owner != null) ? inInfos.Copy<IWithFacesShape>(inVertexReference.owner) : inVertexReference.owner; 
			this.face = (inInfos != null && inVertexReference.face != null) ? inInfos.Copy<Face>(inVertexReference.face) : inVertexReference.face; 
			this.faceBound = (inInfos != null && inVertexReference.faceBound != null) ? inInfos.Copy<FaceBound>(inVertexReference.faceBound) : inVertexReference.faceBound; 
			this.edge = (inInfos != null && inVertexReference.edge != null) ? inInfos.Copy<Edge>(inVertexReference.edge) : inVertexReference.edge; 
			this.vertex = (inInfos != null && inVertexReference.vertex != null) ? inInfos.Copy<Vertex>(inVertexReference.vertex) : inVertexReference.vertex; 
		}
		/// <summary>
		/// Delegates to the typed Equals, which returns false for null or for any other type.
		/// </summary>
		public override Boolean Equals(Object obj) { return this.Equals(obj as VertexReference); }
		public override Int32 GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		/// <summary>
		/// Builds the description from positions along the chain. Example: the vertex is the start
		/// of the original of the third edge in the first bound of face 2, which gives 2, 0, 2 and
		/// "S". Every link is dereferenced, so all five must be set.
		/// </summary>
		protected override String GetReferenceDescription()
		{
			Int32 oIndexOfFace = this.owner.IndexOfFace(this.face);
			Int32 oIndexOfFaceBound = this.face.BoundList.IndexOf(this.faceBound);
			Int32 oEdgeIndex = this.faceBound.Bound.IndexOf(this.edge);
			// S or E follows the original edge's direction, not the direction of the edge as
			// stored here.
			Boolean oIsEdgeOriginallyStarting = (this.edge.GetOriginalEdge().StartVertex == this.vertex);
			return String.Format(Resources.VertexReference_Description_F4, oIndexOfFace, oIndexOfFaceBound, oEdgeIndex, oIsEdgeOriginallyStarting ? "S" : "E");
		}
		/// <summary>
		/// The target is the owning shape, not the vertex itself.
		/// </summary>
		public override IReferenceable GetTarget()
		{
			return this.owner;
		}
		public override IReferenceableIdentifier CreateIdentifier()
		{
			// The identifier is built from the full chain, so it carries the same five links as
			// this reference.
			return new VertexIdentifier(this.owner, this.face, this.faceBound, this.edge, this.vertex);
		}
		protected override IEnumerable<IEditable> GetReferencedItems()
		{
			// Base items come first, then each non-null link from owner down to vertex.
			foreach (var oItem in base.GetReferencedItems())
				yield return oItem;
			if (this.owner != null)
				yield return this.owner;
			if (this.face != null)
				yield return this.face;
			if (this.faceBound != null)
				yield return this.faceBound;
			if (this.edge != null)
				yield return this.edge;
			if (this.vertex != null)
				yield return this.vertex;
		}
		/// <summary>
		/// Each level is compared against its parent in both references, so a face is judged in the
		/// context of its owner, and so on down the chain. The first mismatch returns false, and
		/// base similarity is checked last.
		/// </summary>
		public override Boolean IsSimilar(Object inOther)
		{
			VertexReference oOther = inOther as VertexReference;
			if (oOther == null)
				return false;
			if (!this.owner.ReferenceSimilar(oOther.owner))
				return false;
			if (!this.face.ReferenceSimilar(oOther.face, this.owner, oOther.owner))
				return false;
			if (!this.faceBound.ReferenceSimilar(oOther.faceBound, this.face, oOther.face))
				return false;
			if (!this.edge.ReferenceSimilar(oOther.edge, this.faceBound, oOther.faceBound))
				return false;
			if (!this.vertex.ReferenceSimilar(oOther.vertex, this.edge, oOther.edge))
				return false;
			return base.IsSimilar(oOther);
		}
		#endregion
		#region Equality
		/// <summary>
		/// Compares only the five links, by reference, and leaves base state out, whereas IsSimilar
		/// and Equalise both consult the base.
		/// </summary>
		public Boolean Equals(VertexReference other)
		{
			if (other == null)
				return false;
			if (this.owner != other.owner)
				return false;
			if (this.face != other.face)
				return false;
			if (this.faceBound != other.faceBound)
				return false;
			if (this.edge != other.edge)
				return false;
			if (this.vertex != other.vertex)
				return false;
			return true;
		}
		/// <summary>
		/// Each differing link is copied through its public property, so every change goes through
		/// undo/redo and notification.
		/// </summary>
		public override Boolean Equalise(Object inOther)
		{
			VertexReference oOther = inOther as VertexReference;
			if (oOther == null)
				return false;
			Boolean oValue = false;
			if (this.owner != oOther.owner)
			{
				this.Owner = oOther.owner;
				oValue = true;
			}

			if (this.face != oOther.face)
			{
				this.Face = oOther.face;
				oValue = true;
			}

			if (this.faceBound != oOther.faceBound)
			{
				this.FaceBound = oOther.faceBound;
				oValue = true;
			}

			if (this.edge != oOther.edge)
			{
				this.Edge = oOther.edge;
				oValue = true;
			}

			if (this.vertex != oOther.vertex)
			{
				this.Vertex = oOther.vertex;
				oValue = true;
			}

			// The non-short-circuit | makes base.Equalise run even when a link has already
			// changed.
			return oValue | base.Equalise(inOther);
		}
		public override Guid GetTypeIdentifier() { return TypeIdentifier; }
		/// <summary>
		/// The known-object factory uses these delegates to create instances, either empty or read
		/// from a stream.
		/// </summary>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new VertexReference();
		}
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return reader => new VertexReference(reader);
		}
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(VertexReference) };
		}
		#endregion
		#region ICloneable Members
		public override Object Clone()
		{
		    return new VertexReference(this);
		}
		#endregion
		#region ICopyable Members
		public override Object Copy(CopyingInfos inInfos)
		{
			return new VertexReference(this, inInfos);
		}
		#endregion

		#region IReplaceable Members
		/// <summary>
		/// Only the type is checked here. The links themselves are left to the base and to
		/// ReplaceReference.
		/// </summary>
		public override Boolean Replace(Object inOther, ReplacingInfos inInfos)
		{
			VertexReference oOther = inOther as VertexReference;
			if (oOther == null)
				return false;
			return base.Replace(oOther, inInfos);
		}
		public override Boolean ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
		{
			// Every slot is offered the replacement because |= does not short-circuit. Each slot
			// gets a setter callback that also receives the undo flag chosen by inInfos.
			Boolean oValue = false;
			oValue |= inInfos.Replace<IWithFacesShape>(this, this.owner, inOld, inNew, (v, b) => this.SetOwner(v, b));
			oValue |= inInfos.Replace<Face>(this, this.face, inOld, inNew, (v, b) => this.SetFace(v, b));
			oValue |= inInfos.Replace<FaceBound>(this, this.faceBound, inOld, inNew, (v, b) => this.SetFaceBound(v, b));
			oValue |= inInfos.Replace<Edge>(this, this.edge, inOld, inNew, (v, b) => this.SetEdge(v, b));
			oValue |= inInfos.Replace<Vertex>(this, this.vertex, inOld, inNew, (v, b) => this.SetVertex(v, b));
			return oValue | base.ReplaceReference(inOld, inNew, inInfos);
		}
		#endregion
		#region IWritable Members
		protected override Int64 WriteRaw(IWriter inWriter)
		{
			// The base writes first and the five links follow in chain order. The returned size is
			// the sum of every part written.
			Int64 oSize = base.WriteRaw(inWriter);
			oSize += inWriter.WriteByReference<IWithFacesShape>("Owner", this.owner);
			oSize += inWriter.WriteByReference<Face>("Face", this.face);
			oSize += inWriter.WriteByReference<FaceBound>("FaceBound", this.faceBound);
			oSize += inWriter.WriteByReference<Edge>("Edge", this.edge);
			oSize += inWriter.WriteByReference<Vertex>("Vertex", this.vertex);
			return oSize;
		}
		#endregion
		#region IReadable Members
		protected override void ReadRaw(IReader inReader)
		{
			// Mirrors the reader constructor: same names and order as WriteRaw, and the values are
			// assigned through callbacks without raising changes.
			base.ReadRaw(inReader);
			inReader.ReadByReference<IWithFacesShape>("Owner", this.Editable, r => { this.owner = r; }, this.ReferenceModifications);
			inReader.ReadByReference<Face>("Face", this.Editable, r => { this.face = r; }, this.ReferenceModifications);
			inReader.ReadByReference<FaceBound>("FaceBound", this.Editable, r => { this.faceBound = r; }, this.ReferenceModifications);
			inReader.ReadByReference<Edge>("Edge", this.Editable, r => { this.edge = r; }, this.ReferenceModifications);
			inReader.ReadByReference<Vertex>("Vertex", this.Editable, r => { this.vertex = r; }, this.ReferenceModifications);
		}
		#endregion

		#region IPointProviderReference Members

		/// <summary>
		/// Only a point is provided, never other geometry.
		/// </summary>
		public GeometryProviderTypes GeometryTypes
		{
			get { return GeometryProviderTypes.Point; }
		}
		public ProviderReferenceType ReferenceType
		{
			get { return ProviderReferenceType.Vertex; }
		}
		/// <summary>
		/// Explicit implementation that exposes the same owner as ISceneObject for provider
		/// consumers.
		/// </summary>
		ISceneObject IProviderReference.Owner
		{
			get { return this.owner; }
		}


		/// <summary>
		/// The vertex itself provides the points.
		/// </summary>
		public IPointRefProvider PointRefProvider
		{
			get { return this.vertex; }
		}
		public Boolean HasPoint(ProvidedPointType inPointType)
		{
			// Returns false when no vertex is set, and otherwise lets the vertex decide.
			return (this.vertex != null) && this.vertex.HasPoint(inPointType);
		}
		public Point GetAbsolutePoint(ProvidedPointType inPointType)
		{
			// The relative point from the vertex is mapped into absolute space through the owner's
			// display positioning frame. Unlike HasPoint, nothing checks for null here, so owner
			// and vertex must both be set.
			return this.owner.AbsoluteDisplayPositioningFrame.ToAbsolute(this.GetRelativePoint(inPointType));
		}

		public Point GetRelativePoint(ProvidedPointType inPointType)
		{
			return this.vertex.GetRelativePoint(inPointType);
		}

		#endregion
	}
}
