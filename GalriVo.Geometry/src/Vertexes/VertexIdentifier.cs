using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Edges;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Loops;
using GalriVo.Geometry.Shapes;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Documents;

namespace GalriVo.Geometry.Vertexes
{
    /// <summary>
    /// Descriptor object of <see cref="Vertex"/>
    /// </summary>
    [DataContract()]
    [KnownType("GetKnownType")]
    public sealed class VertexIdentifier : IKnownObject, IReferenceableIdentifier, IEquatable<VertexIdentifier>
    {
        /// <summary>
        /// Stable identifier returned by GetTypeIdentifier so the known-object factory can map
        /// stored data back to this type; changing it would stop earlier saved identifiers from
        /// being matched.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("1D830CC3-03A4-4FFF-B6FE-9C1AB144E000");

        private Guid ownerIdentifier;

        private int faceId;

        private int faceBoundId;

        private int edgeId;

        private bool startVertex;

        #region Properties

        /// <summary>
        /// Gets or sets shape owner identifier.
        /// </summary>
        [DataMember]
        public Guid OwnerIdentifier
        {
            get { return ownerIdentifier; }
            set
            {
                if (ownerIdentifier == value)
                {
                    return;
                }

                ownerIdentifier = value;
            }
        }

        /// <summary>
        /// Gets or sets face id.
        /// </summary>
        [DataMember]
        public int FaceId
        {
            get { return faceId; }
            set
            {
                if (faceId == value)
                {
                    return;
                }

                faceId = value;
            }
        }
		
		/// <summary>
        /// Gets or sets face bound id.
        /// </summary>
        [DataMember]
        public int FaceBoundId
        {
            get { return faceBoundId; }
            set
            {
                if (faceBoundId == value)
                {
                    return;
                }

                faceBoundId = value;
            }
        }

        /// <summary>
        /// Gets or sets edge id.
        /// </summary>
        [DataMember]
        public int EdgeId
        {
            get { return edgeId; }
            set
            {
                if (edgeId == value)
                {
                    return;
                }

                edgeId = value;
            }
        }

        /// <summary>
        /// Gets or sets whether if it's the start vertex.
        /// </summary>
        [DataMember]
        public bool StartVertex
        {
            get { return startVertex; }
            set
            {
                if (startVertex == value)
                {
                    return;
                }

                startVertex = value;
            }
        }

        #endregion Properties

        /// <summary>
        /// New empty instance.
        /// </summary>
        public VertexIdentifier()
        {
            // An empty instance points at nothing: the owner is Guid.Empty and every index is -1,
            // so a lookup through TryGetByIdentifier cannot resolve until the fields are set or
            // read.
            ownerIdentifier = Guid.Empty;
            faceId = -1;
			faceBoundId = -1;
            edgeId = -1;
            // StartVertex defaults to true, so an identifier that only has its indices filled in
            // resolves to the start vertex of the edge.
            startVertex = true;
        }

        /// <summary>
        /// Default Ctor.
        /// </summary>
        public VertexIdentifier(IWithFacesShape inShape, Face inFace, FaceBound inFaceBound, Edge inEdge, Vertex inVertex)
        {
            // The vertex is located by path: owner shape, then the index of the face, then the
            // boundary within that face, then the edge within the boundary loop. Each step stores
            // a position, not an object, so reordering faces, bounds or edges after creation makes
            // the identifier point somewhere else.
            ownerIdentifier = inShape.Identifier;
            faceId = inShape.IndexOfFace(inFace);
			faceBoundId = inFace.BoundList.IndexOf(inFaceBound);
            edgeId = inFaceBound.Bound.IndexOf(inEdge);
            // The comparison runs against the original edge, because the edge held in the loop may
            // wrap another edge. Resolution calls GetOriginalEdge again, so both sides pick start
            // or end from the same edge.
            startVertex = ((inEdge.GetOriginalEdge()).StartVertex == inVertex);
        }

        /// <summary>
        /// Default Ctor.
        /// </summary>
        private VertexIdentifier(IReader inReader)
        {
            // Fields are read in the same order and under the same names that Write uses; the two
            // must be kept in step.
            ownerIdentifier = inReader.ReadGuid(nameof(OwnerIdentifier));
            faceId = inReader.ReadInt(nameof(FaceId));
			faceBoundId = inReader.ReadInt(nameof(FaceBoundId));
            edgeId = inReader.ReadInt(nameof(EdgeId));
            startVertex = inReader.ReadBool(nameof(StartVertex));
        }

        /// <summary>
        /// Copying Ctor.
        /// </summary>
        public VertexIdentifier(VertexIdentifier inVertexIdentifier)
        {
            ownerIdentifier = inVertexIdentifier.ownerIdentifier;
            faceId = inVertexIdentifier.faceId;
			faceBoundId = inVertexIdentifier.faceBoundId;
            edgeId = inVertexIdentifier.edgeId;
            startVertex = inVertexIdentifier.startVertex;
        }

        /// <summary>
        /// Exports this instance to a <see cref="String"/>.
        /// </summary>
        public override String ToString()
        {
            // FaceBoundId does not appear in this text, so two identifiers that differ only in
            // boundary print the same string.
            return $"{nameof(VertexIdentifier)}=[{ownerIdentifier}][{faceId}][{edgeId}][{startVertex}]";
        }

        /// <summary>
        /// Determines whether the specified Object is equal to the current Object.
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            return Equals(obj as VertexIdentifier);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        public override int GetHashCode()
        {
            // The hash is built from the same field values that Equals compares, so equal
            // identifiers hash the same.
            unchecked
            {
                int hash = ownerIdentifier.GetHashCode();
                hash = (hash * 397) ^ faceId;
                hash = (hash * 397) ^ faceBoundId;
                hash = (hash * 397) ^ edgeId;
                hash = (hash * 397) ^ (startVertex ? 1 : 0);
                return hash;
            }
        }

        /// <summary>
        /// Create a new vertex identifier.
        /// </summary>
        /// <param name="inVertex"> <see cref="Vertex"/> to describe.</param>
        /// <returns>A new <see cref="VertexIdentifier"/>.</returns>
        public static VertexIdentifier Create(Vertex inVertex)
        {
            Edge edge;
            // The lookup walks up the ownership chain: first the edge that ends at this vertex,
            // then the loop, face bound, face and shape. If any link is missing, the result is
            // null rather than a partial identifier.
            if (!inVertex.TryGetOwner(e => e.StartVertex == inVertex || e.EndVertex == inVertex, out edge))
            {
                return null;
            }

            Edge owner;
            // When the edge found is the original of an owning edge, the owning edge is used
            // instead, because the loop stores the owning edge and IndexOf would fail on the
            // original.
            if (edge.TryGetOwner(e => e.GetOriginalEdge() == edge, out owner))
            {
                edge = owner;
            }

            Loop loop;
            if (!edge.TryGetOwner(l => l.IndexOf(edge) != -1, out loop))
            {
                return null;
            }

            FaceBound faceBound = null;
            if(!loop.TryGetOwner(b => b.Bound == loop, out faceBound))
            {
                return null;
            }

            Face face = null;
            if(!faceBound.TryGetOwner(f => f.BoundList.Contains(faceBound), out face))
            {
                return null;
            }

            IWithFacesShape withFacesShape = null;
            if (!face.TryGetOwner(s => s.IndexOfFace(face) != -1, out withFacesShape))
            {
                return null;
            }

            IWithFacesShape gWithFacesShape;
            // A shape owned by another shape that also lists this face is replaced by that outer
            // shape, so the identifier records the outermost owner found by this second step. Only
            // one level is climbed.
            if (withFacesShape.TryGetOwner(s => s.IndexOfFace(face) != -1, out gWithFacesShape))
            {
                withFacesShape = gWithFacesShape;
            }

            return new VertexIdentifier(withFacesShape, face, faceBound, edge, inVertex);
        }

        /// <summary>
        /// Gets referenceable associated to this identifier.
        /// </summary>
        /// <param name="inDocument">Document where is the referenceable.</param>
        /// <param name="outReferenceable">Output referenceable, if found.</param>
        /// <returns>True if found, false otherwise.</returns>
        public Boolean TryGetByIdentifier(IDocument inDocument, out IReferenceable outReferenceable)
        {
            outReferenceable = null;
            IWithFacesShape shape;
            // Resolution mirrors creation: the shape comes from the owner GUID, then the face,
            // bound and edge come from their stored indices. Every missing link returns false with
            // a null output.
            if (!inDocument.TryGetByIdentifier<IWithFacesShape>(OwnerIdentifier, out shape))
            {
                return false;
            }

            Face face = shape.GetFace(faceId) as Face;
            if (face == null)
            {
                return false;
            }

			// The bound is taken by direct index; a -1 or out-of-range faceBoundId returns false.
			if (faceBoundId < 0 || faceBoundId >= face.BoundList.Count)
			{
				return false;
			}

			FaceBound faceBound = face.BoundList[faceBoundId];
            if (faceBound == null || faceBound.Bound == null)
            {
                return false;
            }

            Edge edge = faceBound.Bound.GetByIndex(edgeId);
            if (edge == null)
            {
                return false;
            }

            // The stored edge index refers to the loop edge; the vertex itself is taken from its
            // original edge, matching how startVertex was computed.
            edge = edge.GetOriginalEdge();
            outReferenceable = startVertex ? edge.StartVertex : edge.EndVertex;
            return outReferenceable != null;
        }

        /// <summary>
        /// Gets a reference to this element.
        /// </summary>
        /// <param name="inDocument">Document where is the referenceable.</param>
        /// <param name="outReference">Reference to this element.</param>
        /// <returns>True if found, false otherwise.</returns>
        public Boolean TryCreateReference(IDocument inDocument, out IReference outReference)
        {
            outReference = null;
            IWithFacesShape shape;
            if (!inDocument.TryGetByIdentifier<IWithFacesShape>(ownerIdentifier, out shape))
            {
                return false;
            }

            Face face = shape.GetFace(faceId) as Face;
            if (face == null)
            {
                return false;
            }

			if (faceBoundId < 0 || faceBoundId >= face.BoundList.Count)
			{
				return false;
			}

			FaceBound faceBound = face.BoundList[faceBoundId];
            if (faceBound == null || faceBound.Bound == null)
            {
                return false;
            }

            Edge edge = faceBound.Bound.GetByIndex(edgeId);
            if (edge == null)
            {
                return false;
            }

            edge = edge.GetOriginalEdge();
            Vertex vertex = startVertex ? edge.StartVertex : edge.EndVertex;
            // The reference is built from the resolved objects rather than from the indices, so it
            // follows the current topology. A null vertex is still wrapped, and the method returns
            // true in that case.
            outReference = new VertexReference(shape, face, faceBound, edge, vertex);
            return true;
        }

        /// <summary>
        /// Gets a reference to this element.
        /// </summary>
        /// <param name="inDocument">Document where is the referenceable.</param>
        /// <param name="outReference">Reference to this element.</param>
        /// <returns>True if found, false otherwise.</returns>
        public Boolean TryCreateReference<TReference>(IDocument inDocument, out TReference outReference)
            where TReference : class, IReference
        {
            outReference = null;
            IReference reference;
            if (!TryCreateReference(inDocument, out reference))
            {
                return false;
            }

            // Returns false when a reference exists but is not of the requested type.
            outReference = reference as TReference;
            return outReference != null;
        }

        #region IKnownObject

        /// <summary>
        /// Get Known types
        /// </summary>
        /// <returns>Return known types</returns>
        [Base.Attributes.Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // DataContract known types come from every type registered with the application's
            // known-object factory, so that type must be set up before serialisation.
            return Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Gets type identifier.
        /// </summary>
        public Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets delegate which instanciate this known object.
        /// </summary>
        /// <returns>Delegate which instanciate this known object.</returns>
        public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () =>
            {
                return new VertexIdentifier();
            };
        }

        /// <summary>
        /// Gets delegate which instanciate this known object with a <see cref="IReader"/>.
        /// </summary>
        /// <returns>Delegate which instanciate this known object.</returns>
        public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) =>
            {
                return new VertexIdentifier(reader);
            };
        }

        /// <summary>
        /// Gets types that are known by this instance.
        /// </summary>
        /// <returns> All know types </returns>
        public Type[] GetKnownTypes()
        {
            return new Type[] { typeof(VertexIdentifier) };
        }

        #endregion IKnownObject

        #region IEquatable

        /// <summary>
        /// Returns a value indicating whether this instance is equal to a specified 
        /// object.
        /// </summary>
        /// <param name="other"> An object to compare to this instance.</param>
        /// <returns> 
        /// true if obj is an instance of and equals the value of this instance; otherwise, false.
        /// </returns>
        public Boolean Equals(VertexIdentifier other)
        {
            if (other == null)
            {
                return false;
            }

            if (ownerIdentifier != other.ownerIdentifier)
            {
                return false;
            }

            if (faceId != other.faceId)
            {
                return false;
            }
			
			if(faceBoundId != other.faceBoundId)
			{
				return false;
			}

            if (edgeId != other.edgeId)
            {
                return false;
            }

            if (startVertex != other.startVertex)
            {
                return false;
            }

            return true;
        }

        #endregion IEquatable

        #region ICloneable

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns> Return clone </returns>
        public object Clone()
        {
            return new VertexIdentifier(this);
        }

        #endregion ICloneable

        #region IWritable(Raw)

        /// <summary>
        /// Write raw members of this instance.
        /// </summary>
        /// <param name="inWriter">Writer to use.</param>
        /// <returns>Bytes writed.</returns>
        public long Write(IWriter inWriter)
        {
            // The GUID is passed by ref as the writer requires. The byte count returned is the sum
            // of every field written.
            long res = inWriter.WriteGuid(nameof(OwnerIdentifier), ref ownerIdentifier);
            res += inWriter.WriteInt(nameof(FaceId), faceId);
			res += inWriter.WriteInt(nameof(FaceBoundId), faceBoundId);
            res += inWriter.WriteInt(nameof(EdgeId), edgeId);
            res += inWriter.WriteBool(nameof(StartVertex), startVertex);
            return res;
        }

        #endregion IWritable(Raw)

        #region IReadable(Raw)

        /// <summary>
        /// Read raw members of this instance.
        /// </summary>
        /// <param name="inReader">Reader to use.</param>
        public void Read(IReader inReader)
        {
            ownerIdentifier = inReader.ReadGuid(nameof(OwnerIdentifier));
            faceId = inReader.ReadInt(nameof(FaceId));
			faceBoundId = inReader.ReadInt(nameof(FaceBoundId));
            edgeId = inReader.ReadInt(nameof(EdgeId));
            startVertex = inReader.ReadBool(nameof(StartVertex));
        }

        #endregion IReadable(Raw)

        /// <summary>
        /// Called after read.
        /// </summary>
        /// <param name="inReader">Reader of this instance.</param>
        public void AfterRead(IReader inReader)
        {
            // Nothing to do
        }
    }
}
