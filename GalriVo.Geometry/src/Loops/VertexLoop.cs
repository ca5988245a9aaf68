/*
 * A loop made of one vertex and no edges: every edge query answers empty, its polyline is that
 * vertex's single point, and its bounding box grows by that point alone. The vertex is held in one
 * field reached by several paths. Vertex and SetVertex go through SetAddress with an optional
 * undo/redo flag and a change notification, while SetVertexRaw, the constructors and the read
 * paths write the field directly. VertexId, WriteRaw and ReadRaw store the vertex as an address,
 * not as the object itself. Copying, equality, similarity, equalising and reference replacement
 * each add a vertex check to the base Loop behaviour.
 */
#region using directives

using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Edges;
using GalriVo.Geometry.Vertexes;
using System;
using System.Collections.Generic;
using GalriVo.Base.Context;
using System.Runtime.Serialization;

#endregion using directives

namespace GalriVo.Geometry.Loops
{
	/// <summary>
	/// VertexLoop class.
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public class VertexLoop : Loop, IEquatable<VertexLoop>
	{
		#region Fields

		private static readonly Guid TypeIdentifier = new Guid("D403F2D8-FE0B-4B0E-9DDB-18F8255D3EE1");

        /// <summary>
        /// Modification flag sent with every Vertex change notification raised from SetVertex.
        /// </summary>
        private const PropertyModifications VertexPM = PropertyModifications.Property1;

        private Vertex vertex;

        #endregion Fields

        #region Properties

        #region Vertex

        /// <summary>
        /// Kept out of data-contract and Entity Framework mapping, because the vertex is persisted
        /// through VertexId as a reference number instead.
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public Vertex Vertex
		{
			get
			{
                return this.vertex;
			}
			set
			{
				this.SetVertex(value, true);
			}
		}

		/// <summary>
		/// SetAddress receives the old vertex, the new one, the property name and the undo/redo
		/// choice; its callback assigns the field and then raises the change notification with
		/// VertexPM.
		/// </summary>
		public void SetVertex(Vertex inValue, bool inManageUndoRedo)
		{
			this.SetAddress(this.vertex, inValue, v =>
			{
                this.vertex = v;
				this.OnPropertyChanged(nameof(Vertex), VertexPM);
			}, nameof(Vertex), inManageUndoRedo);
		}

		/// <summary>
		/// Assigns the field with no undo/redo and no notification; the copy constructor uses it.
		/// </summary>
		public void SetVertexRaw(Vertex inValue)
		{
            this.vertex = inValue;
        }

		[DataMember]
		public int VertexId
		{
			get
			{
				// Gives -1 when no vertex is set, otherwise the vertex's RefId; for example, a
				// vertex with RefId 12 yields 12.
				return this.vertex == null ? -1 : this.vertex.RefId;
			}
			set
			{
				// ResolveAddress gets the incoming id, and its callback casts the resolved object
				// to Vertex and stores it without notification.
				this.ResolveAddress(value, this.vertex, r => { this.vertex = (Vertex)r; }, nameof(Vertex));
			}
		}
		#endregion Vertex

		#endregion Properties

		#region Constructors and Destructor

		public VertexLoop()
		{
            this.vertex = null;
		}

		public VertexLoop(Vertex inVertex)
		{
            this.vertex = inVertex;
		}

		protected VertexLoop(IReader inReader) : base(inReader)
		{
			// The field is set only from the reader's callback, with no notification and no undo
			// entry.
			inReader.ReadAddress<Vertex>(nameof(Vertex), this, r => { this.vertex = r; });
		}

		public VertexLoop(VertexLoop inVertexLoop) : this(inVertexLoop, null)
		{
		}

		public VertexLoop(VertexLoop inVertexLoop, CopyingInfos inInfos) : base(inVertexLoop, inInfos)
		{
            // When copy infos are given and a vertex exists, the copy gets inInfos.Copy of it;
            // otherwise the new loop shares the source's vertex, or null.
            this.SetVertexRaw(inInfos != null && inVertexLoop.vertex != null ? inInfos.Copy(inVertexLoop.vertex) : inVertexLoop.vertex);
		}

        #endregion Constructors and Destructor

        #region Public Methods

        public override bool Equals(object obj)
        {
            return this.Equals(obj as VertexLoop);
        }

        public override int GetHashCode()
        {
            // Hashes by the identity of the vertex, which Equals compares by reference, so loops
            // that Equals counts as equal give the same hash code.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this.vertex);
        }

        public override void Unreference(bool inManageUndoRedo)
        {
            // Unreference vertex
            this.SetVertex(null, inManageUndoRedo);

            base.Unreference(inManageUndoRedo);
        }

        #endregion Public Methods

        #region EdgeCurveProvider

        /// <summary>
        /// With no edges, every edge-provider and edge query below answers 0, null, -1 or an empty
        /// sequence.
        /// </summary>
        public override int EdgeCurveProviderCount
        {
            get
            {
                return 0;
            }
        }

        public override IEdgeCurveProvider GetEdgeCurveProvider(int inIndex)
        {
            return null;
        }

        public override IEnumerable<Edge> GetEdges()
        {
            yield break;
        }

        public override int IndexOf(Edge inEdge)
        {
            return -1;
        }

        public override Edge GetByIndex(int inIndex)
        {
            return null;
        }

        #endregion

        #region Geometric Method

        /// <summary>
        /// Returns the polyline that use this <see cref="Loop"/>
        /// </summary>
        /// <param name="inLinearTolerance">The linear tolerance</param>
        /// <param name="inAngularTolerance">The angular tolerance</param>
        /// <param name="inEval">Function telling whether the point between the 2 inputed points is to be evaluated or not</param>
        /// <returns>Returns the polyline that use this <see cref="Loop"/></returns>
        public override PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance, Func<Curve, Point, Point, bool> inEval)
        {
            // Capacity 1, because the result holds only the vertex's point.
            var retVal = new PolylineCurve(1);

            retVal.Add(this.vertex.GetPoint());

            return retVal;
        }

        public override void ComputeBox(Frame inFrame, double inLinearTolerance, double inAngularTolerance, ref Range3D inBox)
        {
            // The point is converted into inFrame's relative coordinates first, so the box grows
            // in that frame's terms.
            inBox.Extend(inFrame.ToRelative(this.vertex.GetPoint()));
        }

        public override bool IsFullCircle(double inRadius, out CircleCurve outCircleCurve)
        {
            outCircleCurve = null;

            return false;
        }

        #endregion Geometric

        /// <summary>
        /// Base items come first, then the vertex if one is set.
        /// </summary>
        protected override IEnumerable<IEditable> GetReferencedItems()
		{
			foreach (var referencedItem in base.GetReferencedItems())
				yield return referencedItem;

            if (this.vertex != null)
				yield return this.vertex;
		}

		public override bool IsSimilar(object inOther)
		{
			var tOtherVertexLoop = inOther as VertexLoop;

			if (tOtherVertexLoop == null)
				return false;

			// Vertices are compared with Editable.AreSimilar, and only a match lets the base
			// comparison run.
			if (!Editable.AreSimilar(this.vertex, tOtherVertexLoop.vertex))
				return false;

			return base.IsSimilar(tOtherVertexLoop);
		}

		public bool Equals(VertexLoop other)
		{
			if (other == null)
				return false;

			if (this.vertex != other.vertex)
				return false;

			return base.Equals(other);
		}

		public override bool Equalise(object inOther)
		{
			var retVal = false;

			var tOtherVertexLoop = inOther as VertexLoop;

			if (tOtherVertexLoop == null)
				return false;

			if (this.vertex != tOtherVertexLoop.vertex)
			{
				// Goes through the setter, so the change is recorded with undo/redo and raises a
				// notification.
				this.Vertex = tOtherVertexLoop.vertex;
				retVal = true;
			}

			// The non-short-circuit | makes the base Equalise run even after the vertex changed;
			// the result is true if either step changed something.
			return retVal | base.Equalise(inOther);
		}

		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// Gives the data-contract serializer every type listed by the application's
			// known-object factory, through the KnownType attribute on the class.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new VertexLoop();
		}

		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return reader => new VertexLoop(reader);
		}

		public override Type[] GetKnownTypes()
		{
			return new[] { typeof(VertexLoop) };
		}

		public override object Clone()
		{
			return new VertexLoop(this);
		}

		public override object Copy(CopyingInfos inInfos)
		{
			return new VertexLoop(this, inInfos);
		}

		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			var tOtherVertexLoop = inOther as VertexLoop;
			if (tOtherVertexLoop == null)
				return false;

			// Anything that is not a VertexLoop is rejected; the rest is left to the base.
			return base.Replace(tOtherVertexLoop, inInfos);
		}

		public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
		{
			// The setter handed to inInfos.Replace goes through SetVertex with the undo flag that
			// Replace supplies.
			var retVal = inInfos.Replace(this, this.vertex, inOld, inNew,
					(v, b) => this.SetVertex(v, b));


			// The | runs the base replacement as well, so references held by the base are updated
			// too.
			return retVal | base.ReplaceReference(inOld, inNew, inInfos);
		}

		protected override long WriteRaw(IWriter inWriter)
		{
			var retVal = base.WriteRaw(inWriter);

			// The count returned for the vertex address is added to the base's count.
			retVal += inWriter.WriteAddress(nameof(this.Vertex), this.vertex);

			return retVal;
		}
		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);

			// Mirrors the reader constructor: the vertex is restored only through the callback.
			inReader.ReadAddress<Vertex>(nameof(this.Vertex), this, r => { this.vertex = r; });
		}
	}
}
