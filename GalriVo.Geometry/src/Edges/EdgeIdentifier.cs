/*
 * Locates an edge by position rather than by object. It stores the owning shape's Guid, the face
 * index within that shape, the bound index in the face's BoundList and the edge index within the
 * bound's loop, plus a reverse flag. Create builds an identifier by walking owners upward from an
 * edge. TryGetByIdentifier and TryCreateReference walk the same chain downward inside a document
 * and return false at the first missing link. All fields are plain values, so the identifier is
 * written and read field by field, compares every field and hashes those same fields.
 */
using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Loops;
using GalriVo.Geometry.Shapes;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Edges
{
	[DataContract]
	[KnownType("GetKnownType")]
	public sealed class EdgeIdentifier : IReferenceableIdentifier, IWritable, IKnownObject, IReadable, IEquatable<EdgeIdentifier>
	{
		/// <summary>
		/// Fixed identifier returned by GetTypeIdentifier, used by the known-object factory
		/// together with the instantiation delegates.
		/// </summary>
		private static readonly System.Guid TypeIdentifier = new System.Guid("85A77bf0-f48e-4624-8bc7-8b62cbb39be6");

		private Guid ownerIdentifier;
		/// <summary>
		/// The three index fields use -1 for unset; the default constructor starts all of them
		/// there.
		/// </summary>
		private int faceId;
		private int faceBoundId;
		private int edgeId;
		private bool isReversed;

		[DataMember]
		public System.Guid OwnerIdentifier
		{
			get => this.ownerIdentifier;
			set
			{
				// These setters only store the value, with no notification or undo/redo, so the
				// equality check merely skips a redundant assignment.
				if (this.ownerIdentifier == value)
					return;
				this.ownerIdentifier = value;
			}
		}

		[DataMember]
		public int FaceId
		{
			get => this.faceId;
			set
			{
				if (this.faceId == value)
					return;
				this.faceId = value;
			}
		}

		[DataMember]
		public int FaceBoundId
		{
			get => this.faceBoundId;
			set
			{
				if (this.faceBoundId == value)
					return;
				this.faceBoundId = value;
			}
		}

		[DataMember]
		public int EdgeId
		{
			get => this.edgeId;
			set
			{
				if (this.edgeId == value)
					return;
				this.edgeId = value;
			}
		}

		/// <summary>
		/// A false flag is omitted on data-contract serialization, and reading it back yields
		/// false.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public bool IsReversed
		{
			get => this.isReversed;
			set
			{
				if (this.isReversed == value)
					return;
				this.isReversed = value;
			}
		}

		/// <summary>
		/// With faceBoundId at -1, resolving this identifier returns false at the face-bound range
		/// check, if not earlier.
		/// </summary>
		public EdgeIdentifier()
		{
			this.ownerIdentifier = System.Guid.Empty;
			this.faceId = -1;
			this.faceBoundId = -1;
			this.edgeId = -1;
			this.isReversed = false;
		}

		/// <summary>
		/// Indices are taken from the objects given, without checks. inFace must belong to inShape,
		/// inFaceBound to inFace, and inEdge to inFaceBound.Bound for the identifier to resolve
		/// later.
		/// </summary>
		public EdgeIdentifier(IWithFacesShape inShape, Face inFace, FaceBound inFaceBound, Edge inEdge, bool inIsReversed)
		{
			this.ownerIdentifier = inShape.Identifier;
			this.faceId = inShape.IndexOfFace(inFace);
			this.faceBoundId = inFace.BoundList.IndexOf(inFaceBound);
			this.edgeId = inFaceBound.Bound.IndexOf(inEdge);
			this.isReversed = inIsReversed;
		}

		/// <summary>
		/// Same layout and version rule as Read; this constructor is reached through the reader
		/// delegate.
		/// </summary>
		private EdgeIdentifier(IReader inReader)
		{
			this.ownerIdentifier = inReader.ReadGuid("OwnerIdentifier");
			this.faceId = inReader.ReadInt("FaceId");
			this.faceBoundId = inReader.ReadInt("FaceBoundId");
			this.edgeId = inReader.ReadInt("EdgeId");
			// For files older than 1.0.38 no IsReversed entry is read, and the flag defaults to
			// false.
			if (inReader.FileVersion.IsBefore(1, 0, 38))
			{
				this.isReversed = false;
			}
			else
			{
				this.isReversed = inReader.ReadBool("IsReversed");
			}
		}

		/// <summary>
		/// Copies all five fields, so the copy is Equal to the source.
		/// </summary>
		public EdgeIdentifier(EdgeIdentifier inEdgeIdentifier)
		{
			this.ownerIdentifier = inEdgeIdentifier.ownerIdentifier;
			this.faceId = inEdgeIdentifier.faceId;
			this.faceBoundId = inEdgeIdentifier.faceBoundId;
			this.edgeId = inEdgeIdentifier.edgeId;
			this.isReversed = inEdgeIdentifier.isReversed;
		}

		public override string ToString()
		{
			// For example, faceId 2 and edgeId 5 give "EdgeIdentifier=[<owner guid>][2][5]"; the
			// face-bound index and the flag are not shown.
			return string.Format("{0}=[{1}][{2}][{3}]", "EdgeIdentifier", this.ownerIdentifier, this.faceId, this.edgeId);
		}

		public override bool Equals(object obj)
		{
			return this.Equals(obj as EdgeIdentifier);
		}

		public override int GetHashCode()
		{
			// The hash is built from the same fields that Equals compares.
			return HashCode.Combine(this.ownerIdentifier, this.faceId, this.faceBoundId, this.edgeId, this.isReversed);
		}

		public static EdgeIdentifier Create(Edge inEdge)
		{
			Loops.Loop tempLoop;
			// The first owner step finds a Loop that contains the edge; with no such owner, Create
			// returns null.
			if (!inEdge.TryGetOwner<Loops.Loop>(l => l.IndexOf(inEdge) != -1, out tempLoop))
				return null;

			FaceBound tempFaceBound = null;
			// The FaceBound must hold this very loop as its Bound.
			if (!tempLoop.TryGetOwner<FaceBound>(b => b.Bound == tempLoop, out tempFaceBound))
				return null;

			Face tempFace = null;
			if (!tempFaceBound.TryGetOwner<Face>(f => f.BoundList.Contains(tempFaceBound), out tempFace))
				return null;

			IWithFacesShape tempShape = null;
			// The shape must list the face through IndexOfFace.
			if (!tempFace.TryGetOwner<IWithFacesShape>(s => s.IndexOfFace(tempFace) != -1, out tempShape))
				return null;

			// If that shape is itself owned by another shape that also lists the face, the outer
			// shape becomes the owner whose Guid is stored; only one such step is taken.
			if (tempShape.TryGetOwner<IWithFacesShape>(s => s.IndexOfFace(tempFace) != -1, out IWithFacesShape tempOuterShape))
				tempShape = tempOuterShape;

			// Create always records IsReversed as false.
			return new EdgeIdentifier(tempShape, tempFace, tempFaceBound, inEdge, false);
		}

		public bool TryGetByIdentifier(IDocument inDocument, out IReferenceable outReferenceable)
		{
			// Returns the bare edge from the loop, so IsReversed has no effect here;
			// TryCreateReference is where the flag is applied.
			outReferenceable = null;
			if (!inDocument.TryGetByIdentifier<IWithFacesShape>(this.OwnerIdentifier, out IWithFacesShape tempShape))
				return false;

			// The face lookup must yield a Face; null or any other type fails.
			if (!(tempShape.GetFace(this.faceId) is Face tempFace))
				return false;

			// A -1 or out-of-range face-bound index returns false.
			if (this.faceBoundId < 0 || this.faceBoundId >= tempFace.BoundList.Count)
				return false;
			FaceBound tempFaceBound = tempFace.BoundList[this.faceBoundId];
			if ((tempFaceBound == null) || (tempFaceBound.Bound == null))
				return false;

			// Success is reported only when GetByIndex returns a non-null edge for edgeId.
			outReferenceable = tempFaceBound.Bound.GetByIndex(this.edgeId);
			return (outReferenceable != null);
		}

		public bool TryCreateReference(IDocument inDocument, out IReference outReference)
		{
			outReference = null;
			if (!inDocument.TryGetByIdentifier<IWithFacesShape>(this.ownerIdentifier, out IWithFacesShape tempShape))
				return false;

			if (!(tempShape.GetFace(this.faceId) is Face tempFace))
				return false;

			if (this.faceBoundId < 0 || this.faceBoundId >= tempFace.BoundList.Count)
				return false;
			FaceBound tempFaceBound = tempFace.BoundList[this.faceBoundId];
			if ((tempFaceBound == null) || (tempFaceBound.Bound == null))
				return false;

			Edge tempEdge = tempFaceBound.Bound.GetByIndex(this.edgeId);
			if (tempEdge == null)
				return false;

			// The reference carries the resolved shape, face, bound and edge objects plus the
			// stored flag.
			outReference = new EdgeReference(tempShape, tempFace, tempFaceBound, tempEdge, this.isReversed);
			return true;
		}

		public bool TryCreateReference<TReference>(IDocument inDocument, out TReference outReference)
		where TReference : class, IReference
		{
			outReference = null;
			if (!this.TryCreateReference(inDocument, out IReference baseReference))
				return false;

			// Fails when the built reference is not a TReference, so the result is false as well
			// when the type argument does not fit EdgeReference.
			outReference = baseReference as TReference;
			return (outReference != null);
		}

		[Preserve]
		private static IEnumerable<System.Type> GetKnownType()
		{
			// Named by the KnownType attribute, so data-contract serialization accepts every type
			// that the known-object factory lists.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		#region "IKnownObject Members"

		/// <inheritdoc/>
		public System.Guid GetTypeIdentifier()
		{
			return EdgeIdentifier.TypeIdentifier;
		}

		/// <inheritdoc/>
		public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new EdgeIdentifier();
		}

		/// <inheritdoc/>
		public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return (reader) => new EdgeIdentifier(reader);
		}

		public Type[] GetKnownTypes()
		{
			return new[] { typeof(EdgeIdentifier) };
		}

		#endregion

		#region "IEquatable<EdgeIdentifier> Members"

		/// <inheritdoc/>
		public bool Equals(EdgeIdentifier other)
		{
			// Compares every field, including faceBoundId and isReversed, which are the same
			// fields GetHashCode combines.
			if (other == null)
				return false;

			if (this.ownerIdentifier != other.ownerIdentifier)
				return false;

			if (this.faceId != other.faceId)
				return false;

			if (this.faceBoundId != other.faceBoundId)
				return false;

			if (this.edgeId != other.edgeId)
				return false;

			if (this.isReversed != other.isReversed)
				return false;

			return true;
		}

		#endregion

		#region "ICloneable Members"

		public object Clone()
		{
			return new EdgeIdentifier(this);
		}

		#endregion

		#region "IWritable Members"

		public long Write(IWriter inWriter)
		{
			// WriteGuid takes its Guid by ref, so a local copy is passed and the writer cannot
			// change the field.
			System.Guid tempId = this.ownerIdentifier;
			long wroteSize = inWriter.WriteGuid("OwnerIdentifier", ref tempId);
			// The order (OwnerIdentifier, FaceId, FaceBoundId, EdgeId, IsReversed) must match Read
			// and the reader constructor.
			wroteSize += inWriter.WriteInt("FaceId", this.faceId);
			wroteSize += inWriter.WriteInt("FaceBoundId", this.faceBoundId);
			wroteSize += inWriter.WriteInt("EdgeId", this.edgeId);
			wroteSize += inWriter.WriteBool("IsReversed", this.isReversed);
			return wroteSize;
		}

		#endregion

		#region "IReadable Members"

		/// <inheritdoc/>
		public void Read(IReader inReader)
		{
			// Refills an existing instance with the same layout and the same version rule as the
			// reader constructor.
			this.ownerIdentifier = inReader.ReadGuid("OwnerIdentifier");
			this.faceId = inReader.ReadInt("FaceId");
			this.faceBoundId = inReader.ReadInt("FaceBoundId");
			this.edgeId = inReader.ReadInt("EdgeId");
			if (inReader.FileVersion.IsBefore(1, 0, 38))
			{
				this.isReversed = false;
			}
			else
			{
				this.isReversed = inReader.ReadBool("IsReversed");
			}
		}

		/// <inheritdoc/>
		public void AfterRead(IReader inReader)
		{}

		#endregion
	}
}
