/*
 * Holds a serialisable, value-like key for one vertex of one rendering of a shape: the owner
 * shape's Guid plus a rendering index and a vertex index, with -1 meaning unset. It round-trips
 * both through its DataContract members and through the IWriter/IReader pair under the keys
 * OwnerIdentifier, RenderingId and VertexId. The known-object delegates let a factory build it
 * empty or from a reader. Given a document, it resolves the owner Guid back to a shape and can
 * turn itself into a live PointInRenderingReference, whose CreateIdentifier in turn produces this
 * type.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

using GalriVo.Base.Editables;
using GalriVo.Base.Attributes;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.Documents;

namespace GalriVo.Geometry.Shapes
{
	/// <summary>
	/// An identifier for referencing points inside a shape rendering.
	/// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class PointInRenderingIdentifier :
        IReferenceableIdentifier,
        IWritable,
        IKnownObject,
        IReadable,
        IEquatable<PointInRenderingIdentifier>
	{
        #region Parameters
        /// <summary>
        /// Guid of the owning shape, Guid.Empty after the default constructor; it is the only field
        /// used for the document lookups below.
        /// </summary>
        private Guid ownerIdentifier;
		/// <summary>
		/// Identifier of the owner
		/// </summary>
        [DataMember]
		public Guid OwnerIdentifier
		{
			get { return ownerIdentifier; }
			set
			{
				if (ownerIdentifier == value)
					return;
				ownerIdentifier = value;
			}
		}
		
        /// <summary>
        /// Index into the owner's Renderings array; -1 is the unset value that
        /// PointInRenderingReference.HasPoint checks for.
        /// </summary>
        private int renderingId;
		/// <summary>
		/// The rendering Id
		/// </summary>
        [DataMember]
		public int RenderingId
		{
			get { return renderingId; }
			set
			{
				if (renderingId == value)
					return;
				renderingId = value;
			}
		}
		
        /// <summary>
        /// Vertex index within that rendering's mesh, later passed to GetVertexCoordinates by the
        /// reference; -1 means unset.
        /// </summary>
        private int vertexId;
		/// <summary>
		/// The point Id
		/// </summary>
        [DataMember]
		public int VertexId
		{
			get { return vertexId; }
			set
			{
				if (vertexId == value)
					return;
				vertexId = value;
			}
		}
        #endregion Parameters
		
        #region Constructors
        public PointInRenderingIdentifier()
        {
            this.ownerIdentifier = Guid.Empty;
            this.renderingId = -1;
            this.vertexId = -1;
        }

        public PointInRenderingIdentifier(IShape inShape, int inRenderingId, int inPointId)
        {
            // Only the shape's Identifier is kept, so inShape must be non-null, and the identifier
            // holds no live link to the shape afterwards.
            this.ownerIdentifier = inShape.Identifier;
            this.renderingId = inRenderingId;
            this.vertexId = inPointId;
        }

        /// <summary>
        /// Reached through the reader delegate of the known-object factory; it reads the same keys
        /// Write emits.
        /// </summary>
        private PointInRenderingIdentifier(IReader inReader)
        {
            ownerIdentifier = inReader.ReadGuid("OwnerIdentifier");
            renderingId = inReader.ReadInt("RenderingId");
            vertexId = inReader.ReadInt("VertexId");
        }
        
        public PointInRenderingIdentifier(PointInRenderingIdentifier inPointInRenderingIdentifier)
        {
            this.ownerIdentifier = inPointInRenderingIdentifier.ownerIdentifier;
            this.renderingId = inPointInRenderingIdentifier.renderingId;
            this.vertexId = inPointInRenderingIdentifier.vertexId;
        }
		#endregion Constructors
		
        #region Methods
		public override string ToString()
    	{
        	// Gives PointInRenderingIdentifier=[<guid>][2][5] for rendering 2 and vertex 5.
        	return string.Format("{0}=[{1}][{2}][{3}]", "PointInRenderingIdentifier", ownerIdentifier, renderingId, vertexId);
    	}
	    /// <summary>
	    /// Equality compares the owner, rendering and vertex values, and GetHashCode combines the
	    /// same values, so two equal identifiers hash alike.
	    /// </summary>
	    public override bool Equals(object obj)
		{
			return this.Equals(obj as PointInRenderingIdentifier);
		}
        public override int GetHashCode()
        {
            unchecked
            {
                // Folds the three fields with multiplier 31 in unchecked arithmetic, so overflow
                // wraps instead of throwing; e.g. owner hash 7, rendering 2, vertex 5 gives 7*31+2
                // = 219, then 219*31+5 = 6794.
                int hash = ownerIdentifier.GetHashCode();
                hash = hash * 31 + renderingId;
                hash = hash * 31 + vertexId;
                return hash;
            }
        }
        
        #region IReferenceableIdentifier Members

        /// <summary>
        /// Resolves only the owner: the lookup is typed as IWithFacesShape and returns that shape
        /// itself, without consulting the rendering or vertex id. On a miss outReferenceable is
        /// null and the result is false.
        /// </summary>
        public bool TryGetByIdentifier(GalriVo.Base.Documents.IDocument inDocument, out GalriVo.Base.Editables.IReferenceable outReferenceable)
        {
            IWithFacesShape wfShape;
            if (inDocument.TryGetByIdentifier<IWithFacesShape>(this.OwnerIdentifier, out wfShape))
            {
                outReferenceable = wfShape;
                return true;
            }

            outReferenceable = null;

            return false;
        }

        public bool TryCreateReference(GalriVo.Base.Documents.IDocument inDocument, out GalriVo.Base.Editables.IReference outReference)
        {
            PointInRenderingReference reference = null;
            outReference = null;

            IShape shape;
            // This lookup is typed as IShape; the ids are copied into the new reference without
            // being checked against the shape's renderings.
            if (!inDocument.TryGetByIdentifier<IShape>(this.ownerIdentifier, out shape))
                return false;

            reference = new PointInRenderingReference(shape, this.renderingId, vertexId);
            outReference = reference;

            return true;
        }

        /// <summary>
        /// Builds the untyped reference, then narrows it with as; a reference of another type gives
        /// false with outReference left null, as does a failed lookup.
        /// </summary>
        public bool TryCreateReference<TReference>(GalriVo.Base.Documents.IDocument inDocument, out TReference outReference) where TReference : class, GalriVo.Base.Editables.IReference
        {
            outReference = null;

            IReference reference;
            if (!this.TryCreateReference(inDocument, out reference))
                return false;

            outReference = reference as TReference;
            if (outReference == null)
                return false;

            return true;
        }
        #endregion

        #endregion Methods


        #region IKnownObject members
        [PreserveAttribute]
        private static IEnumerable<Type> GetKnownType()
        {
            // Named by the KnownType attribute, so the data contract serializer calls it for known
            // types, which here are every type in the application's known-object factory.
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public Guid GetTypeIdentifier() { return TypeIdentifier; }
        private static readonly Guid TypeIdentifier = new Guid("992DDEE8-7502-4ADA-ACE3-9A1D45CAA191");
        
        public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate { return new PointInRenderingIdentifier(); };
        }

        public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate(IReader reader) { return new PointInRenderingIdentifier(reader); };
        }

        public Type[] GetKnownTypes()
        {
            return new Type[] { typeof(PointInRenderingIdentifier) };
        }
        #endregion IKnownObject members


        #region IEquatable<PointInRenderingIdentifier> Members
        /// <summary>
        /// Value equality over the same three fields GetHashCode combines; null never equals.
        /// </summary>
        public bool Equals(PointInRenderingIdentifier other)
        {
            if (other == null)
                return false;

            if (this.ownerIdentifier != other.ownerIdentifier)
                return false;
            if (this.renderingId != other.renderingId)
                return false;
            if (this.vertexId != other.vertexId)
                return false;

            return true;
        }
        #endregion IEquatable<PointInRenderingIdentifier> Members

        #region ICloneable Members
        public object Clone()
        {
            // Every field is a value type, so the clone shares no state with this instance.
            return new PointInRenderingIdentifier(this);
        }
        #endregion
		
        #region IWritable Members
		public long Write(IWriter inWriter)
		{
			long written = 0;
			// Keys and order must match Read and the reader constructor; the counts returned by
			// the three writes are summed into the result.
			written += inWriter.WriteGuid("OwnerIdentifier", ref this.ownerIdentifier);
			written += inWriter.WriteInt("RenderingId", this.renderingId);
            written += inWriter.WriteInt("VertexId", this.vertexId);
			
			return written;
		}
		public void Read(IReader inReader)
		{
			this.ownerIdentifier = inReader.ReadGuid("OwnerIdentifier");
			this.renderingId = inReader.ReadInt("RenderingId");
            this.vertexId = inReader.ReadInt("VertexId");
		}
		/// <summary>
		/// Nothing to resolve after reading, since no field refers to another object.
		/// </summary>
		public void AfterRead(IReader inReader) { }
		#endregion IWritable Members
	}
}
