/*
 * Abstract base for an edge bounded by a start and an end vertex, whose geometry comes from the
 * curve a subclass returns from GetCurve. Nearly every point, axis, direction, frame, polyline,
 * box and information query fetches that curve and delegates to it, and reports "none" or throws
 * when the curve cannot supply the item. The two vertex references are the edge's own state: they
 * are set through undo-aware setters, exposed to data contracts as integer ids, written and read
 * as addresses, and take part in equality, similarity, equalising and reference replacement.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.UI.Views;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Vertexes;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace GalriVo.Geometry.Edges
{
	/// <summary>
	/// KnownType points the data contract serializer at the static GetKnownType method below, so
	/// every type from the application's known-object factory can appear where an Edge is expected.
	/// </summary>
	[DataContract, KnownType("GetKnownType")]
	public abstract class Edge : Referenceable, IEdgeCurveProvider, IBRepGeometry, IPointRefProvider, IAxisRefProvider, IDirectionRefProvider, IFrameRefProvider, ICurveRefProvider, IEquatable<Edge>
	{
		protected Curve mCachedEdgeCurve;

		public abstract Curve GetCurve();
		public abstract Edge GetOriginalEdge();
		public abstract Vertex GetStartVertex();
		public abstract Vertex GetEndVertex();

		#region IGeometryProvider Members

		/// <summary>
		/// Advertises axis, direction, point and frame support for every edge; whether a given edge
		/// really has one is decided by the Has* methods, depending on its curve.
		/// </summary>
		public GeometryProviderTypes GeometryTypes
		{
			get { return GeometryProviderTypes.Axis | GeometryProviderTypes.Direction | GeometryProviderTypes.Point | GeometryProviderTypes.Frame; }
		}

		#endregion IGeometryProvider Members

		#region IPointProvider Members

		/// <summary>
		/// Only the Relative point type is supported, and only when a curve exists and yields a
		/// point.
		/// </summary>
		public virtual bool HasPoint(ProvidedPointType inPointType)
		{
			if (inPointType != ProvidedPointType.Relative)
				return false;
			Curve lCurve = GetCurve();
			if (lCurve == null)
				return false;
			Point lPoint;
			return lCurve.TryGetPoint(out lPoint);
		}

		public virtual Point GetRelativePoint(ProvidedPointType inPointType)
		{
			return GetPoint();
		}

		#endregion IPointProvider Members

		#region IPointRefProvider Members

		/// <summary>
		/// Throws when the curve yields no point, so callers check HasPoint first.
		/// </summary>
		public virtual Point GetPoint()
		{
			Curve lCurve = GetCurve();
			Point lPoint;
			if (lCurve.TryGetPoint(out lPoint))
				return lPoint;
			throw new Exception("Item doesn't have a point");
		}

		#endregion IPointRefProvider Members

		#region IAxisProvider Members

		/// <summary>
		/// inAxisType is not consulted: every axis type gets the same answer from the curve.
		/// </summary>
		public bool HasAxis(ProvidedAxisType inAxisType)
		{
			Curve lCurve = GetCurve();
			if (lCurve == null)
				return false;
			Axis lAxis;
			return lCurve.TryGetAxis(out lAxis);
		}

		/// <summary>
		/// Throws when the curve has no axis; pair it with HasAxis.
		/// </summary>
		public Axis GetRelativeAxis(ProvidedAxisType inAxisType)
		{
			Curve lCurve = GetCurve();
			Axis lAxis;
			if (lCurve.TryGetAxis(out lAxis))
				return lAxis;
			throw new Exception("Item doesn't have an axis");
		}

		/// <summary>
		/// The tolerances are not used here; the bounded axis comes straight from the curve.
		/// </summary>
		public BoundedAxis GetRelativeBoundedAxis(ProvidedAxisType inAxisType, double inLinearTolerance, double inAngularTolerance)
		{
			Curve lCurve = GetCurve();
			BoundedAxis lAxis;
			if (lCurve.TryGetBoundedAxis(out lAxis))
				return lAxis;
			throw new Exception("Item doesn't have an axis");
		}

		#endregion IAxisProvider Members

		#region IDirectionProvider Members

		public bool HasDirection(ProvidedDirectionType inDirectionType)
		{
			Curve lCurve = GetCurve();
			if (lCurve == null)
				return false;
			// Only Unknown, PositiveZ and NegativeZ can succeed, all through the same curve
			// direction; every X or Y request and any other value returns false.
			switch (inDirectionType)
			{
				case ProvidedDirectionType.Unknown:
				case ProvidedDirectionType.PositiveZ:
				case ProvidedDirectionType.NegativeZ:
					UnitVector lDirection;
					Point lOrigin;
					return lCurve.TryGetDirection(out lDirection, out lOrigin);

				case ProvidedDirectionType.PositiveX:
				case ProvidedDirectionType.PositiveY:
				case ProvidedDirectionType.NegativeY:
				default:
					return false;
			}
		}

		/// <summary>
		/// NegativeZ flips the curve direction and every other type returns it unchanged, while
		/// outOrigin is the curve's origin in both cases.
		/// </summary>
		public UnitVector GetRelativeDirection(ProvidedDirectionType inDirectionType, out Point outOrigin)
		{
			Curve lCurve = GetCurve();
			UnitVector lDirection;
			if (lCurve.TryGetDirection(out lDirection, out outOrigin))
			{
				if (inDirectionType == ProvidedDirectionType.NegativeZ)
					return -lDirection;
				return lDirection;
			}
			throw new Exception("Item doesn't have a direction");
		}

		#endregion IDirectionProvider Members

		#region IFrameProvider Members

		public bool HasFrame(ProvidedFrameType inFrameType)
		{
			Curve lCurve = GetCurve();
			if (lCurve == null)
				return false;
			Frame lFrame;
			return lCurve.TryGetFrame(out lFrame);
		}

		/// <summary>
		/// OXYZ is guaranteed only when there is no curve: lResult is passed as an out argument, so
		/// whatever TryGetFrame writes replaces the default even when it returns false.
		/// </summary>
		public Frame GetRelativeFrame(ProvidedFrameType inFrameType)
		{
			Frame lResult = Frame.OXYZ;
			Curve lCurve = GetCurve();
			if (lCurve == null)
				return lResult;
			lCurve.TryGetFrame(out lResult);
			return lResult;
		}

		#endregion IFrameProvider Members

		#region ICurveProvider Members

		public bool HasCurve()
		{
			Curve lCurve = GetCurve();
			return lCurve != null;
		}

		public Curve GetRelativeCurve()
		{
			return GetCurve();
		}

		/// <summary>
		/// Returns null when the edge has no curve.
		/// </summary>
		public PolylineCurve GetRelativePolylineCurve(double inLinearTolerance, double inAngularTolerance, Func<Curve, Point, Point, bool> inEval)
		{
			Curve lCurve = GetCurve();
			if (lCurve == null)
				return null;
			return lCurve.GetPolyline(inLinearTolerance, inAngularTolerance, inEval);
		}

		#endregion ICurveProvider Members

		/// <summary>
		/// Setting the property always records undo/redo. It is excluded from Entity Framework and
		/// data contracts, which persist StartVertexId instead.
		/// </summary>
		[IgnoreEntityFramework, IgnoreDataMember]
		public Vertex StartVertex
		{
			get { return mStartVertex; }
			set { SetStartVertex(value, true); }
		}
		private Vertex mStartVertex;
		private const PropertyModifications StartVertexPM = PropertyModifications.Undefined1;
		/// <summary>
		/// SetAddress gets the old and new vertex plus a callback that stores the value and raises
		/// the change notification.
		/// </summary>
		public void SetStartVertex(Vertex inValue, bool inManageUndoRedo)
		{
			this.SetAddress(mStartVertex, inValue, v => { mStartVertex = v; OnPropertyChanged("StartVertex", StartVertexPM); }, nameof(StartVertex), inManageUndoRedo);
		}
		/// <summary>
		/// Assigns the field directly, with no undo/redo record and no change notification.
		/// </summary>
		public void SetStartVertexRaw(Vertex inValue)
		{
			mStartVertex = inValue;
		}
		/// <summary>
		/// Returns -1 when there is no start vertex. The setter resolves an id back to a Vertex
		/// through ResolveAddress.
		/// </summary>
		[DataMember]
		public int StartVertexId
		{
			get
			{
				if (mStartVertex == null)
					return -1;
				return mStartVertex.RefId;
			}
			set { ResolveAddress(value, mStartVertex, r => mStartVertex = (Vertex)r, nameof(StartVertex)); }
		}

		/// <summary>
		/// Mirrors StartVertex: the setter records undo/redo, and serialization goes through
		/// EndVertexId.
		/// </summary>
		[IgnoreEntityFramework, IgnoreDataMember]
		public Vertex EndVertex
		{
			get { return mEndVertex; }
			set { SetEndVertex(value, true); }
		}
		private Vertex mEndVertex;
		private const PropertyModifications EndVertexPM = PropertyModifications.Undefined1;
		public void SetEndVertex(Vertex inValue, bool inManageUndoRedo)
		{
			this.SetAddress(mEndVertex, inValue, v => { mEndVertex = v; OnPropertyChanged("EndVertex", EndVertexPM); }, nameof(EndVertex), inManageUndoRedo);
		}
		/// <summary>
		/// Direct assignment with no undo/redo and no notification, like SetStartVertexRaw.
		/// </summary>
		public void SetEndVertexRaw(Vertex inValue)
		{
			mEndVertex = inValue;
		}
		/// <summary>
		/// -1 means no end vertex; the setter resolves the id into mEndVertex.
		/// </summary>
		[DataMember]
		public int EndVertexId
		{
			get
			{
				if (mEndVertex == null)
					return -1;
				return mEndVertex.RefId;
			}
			set { ResolveAddress(value, mEndVertex, r => mEndVertex = (Vertex)r, nameof(EndVertex)); }
		}

		protected Edge()
			: base()
		{
			mStartVertex = null;
			mEndVertex = null;
			mCachedEdgeCurve = null;
		}

		/// <summary>
		/// Stores the vertices without notifications or undo records.
		/// </summary>
		protected Edge(Vertex inStartVertex, Vertex inEndVertex)
			: base()
		{
			mStartVertex = inStartVertex;
			mEndVertex = inEndVertex;
			mCachedEdgeCurve = null;
		}

		/// <summary>
		/// The vertices are assigned by the reader's callbacks for the StartVertex and EndVertex
		/// addresses.
		/// </summary>
		protected Edge(IReader inReader)
			: base(inReader)
		{
			inReader.ReadAddress<Vertex>(nameof(StartVertex), this, r => mStartVertex = r);
			inReader.ReadAddress<Vertex>(nameof(EndVertex), this, r => mEndVertex = r);
			mCachedEdgeCurve = null;
		}

		/// <summary>
		/// With CopyingInfos, each non-null vertex is replaced by inInfos.Copy of it. Without it,
		/// the new edge refers to the very same vertex instances as inEdge.
		/// </summary>
		protected Edge(Edge inEdge, CopyingInfos inInfos)
			: base(inEdge, inInfos)
		{
			mStartVertex = (inInfos != null && inEdge.mStartVertex != null) ? inInfos.Copy(inEdge.mStartVertex) : inEdge.mStartVertex;
			mEndVertex = (inInfos != null && inEdge.mEndVertex != null) ? inInfos.Copy(inEdge.mEndVertex) : inEdge.mEndVertex;
			mCachedEdgeCurve = null;
		}

		/// <summary>
		/// Vertices are compared by reference, and only then is the base comparison run.
		/// </summary>
		public bool Equals(Edge other)
		{
			if (other == null)
				return false;
			if (mStartVertex != other.mStartVertex)
				return false;
			if (mEndVertex != other.mEndVertex)
				return false;
			return base.Equals(other);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as Edge);
		}

		public override int GetHashCode()
		{
			// Hashes by object identity, so the value does not change when the vertices are
			// reassigned.
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override IReferenceableIdentifier CreateIdentifier()
		{
			return EdgeIdentifier.Create(this);
		}

		/// <summary>
		/// Clears both vertex links through the undo-aware setters before the base class
		/// unreferences itself.
		/// </summary>
		public override void Unreference(bool inManageUndoRedo)
		{
			SetStartVertex(null, inManageUndoRedo);
			SetEndVertex(null, inManageUndoRedo);
			base.Unreference(inManageUndoRedo);
		}

		public virtual PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance, Func<Curve, Point, Point, bool> inEval)
		{
			Curve lCurve = GetCurve();
			if (lCurve == null)
				return null;
			return lCurve.GetPolyline(inLinearTolerance, inAngularTolerance, inEval);
		}

		/// <summary>
		/// inBox is left untouched when there is no curve.
		/// </summary>
		public virtual void ComputeBox(Frame inFrame, double inLinearTolerance, double inAngularTolerance, ref Range3D inBox)
		{
			Curve lCurve = GetCurve();
			if (lCurve == null)
				return;
			lCurve.ComputeBox(inFrame, inLinearTolerance, inAngularTolerance, ref inBox);
		}

		/// <summary>
		/// Yields the base items first, then each vertex that is not null.
		/// </summary>
		protected override IEnumerable<IEditable> GetReferencedItems()
		{
			foreach (IEditable lIEditable in base.GetReferencedItems())
				yield return lIEditable;
			if (mStartVertex != null)
				yield return mStartVertex;
			if (mEndVertex != null)
				yield return mEndVertex;
		}

		/// <summary>
		/// Returns true if the edge is in the same sense than its parent curve
		/// </summary>
		protected virtual bool IsSameSense()
		{
			return true;
		}
		
		#region IInformationProvider Members

		/// <summary>
		/// Returns false and appends nothing when there is no curve.
		/// </summary>
		public virtual bool GetInformations(StringBuilder inStringBuilder)
		{
			Curve lCurve = GetCurve();
			if (lCurve == null)
				return false;
			lCurve.GetInformations(inStringBuilder);
			return true;
		}

		#endregion IInformationProvider Members

		#region ISimilar Members

		/// <summary>
		/// Unlike Equals, the vertices only need to be similar under Editable.AreSimilar, not
		/// identical.
		/// </summary>
		public override bool IsSimilar(object inOther)
		{
			Edge lOther = inOther as Edge;
			if (lOther == null)
				return false;
			if (!Editable.AreSimilar(mStartVertex, lOther.mStartVertex))
				return false;
			if (!Editable.AreSimilar(mEndVertex, lOther.mEndVertex))
				return false;
			return base.IsSimilar(lOther);
		}

		#endregion ISimilar Members

		#region IEqualisable Members

		/// <summary>
		/// Vertices are copied through the public properties, so each change is recorded for
		/// undo/redo. The non-short-circuit | makes base.Equalise run even when a vertex changed.
		/// </summary>
		public override bool Equalise(object inOther)
		{
			Edge lOther = inOther as Edge;
			if (lOther == null)
				return false;
			bool lEqualised = false;
			if (mStartVertex != lOther.mStartVertex)
			{
				StartVertex = lOther.mStartVertex;
				lEqualised = true;
			}
			if (mEndVertex != lOther.mEndVertex)
			{
				EndVertex = lOther.mEndVertex;
				lEqualised = true;
			}
			return lEqualised | base.Equalise(inOther);
		}

		#endregion IEqualisable Members
		
		#region IReplaceable Members

		/// <summary>
		/// Anything other than an Edge is rejected before the base class does the replacement.
		/// </summary>
		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			Edge lTypedOther = inOther as Edge;
			if (lTypedOther == null)
				return false;
			return base.Replace(lTypedOther, inInfos);
		}

		/// <summary>
		/// Each vertex slot is offered to inInfos.Replace with its setter and undo flag. The |
		/// operators make every slot and the base get checked, even after an earlier match.
		/// </summary>
		public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
		{
			bool lModified = inInfos.Replace(this, mStartVertex, inOld, inNew, (v, b) => SetStartVertex(v, b));
			lModified |= inInfos.Replace(this, mEndVertex, inOld, inNew, (p, b) => SetEndVertex(p, b));
			return lModified | base.ReplaceReference(inOld, inNew, inInfos);
		}

		#endregion IReplaceable Members

		#region Serialization

		/// <summary>
		/// Static target of the KnownType attribute; it returns every type from the application's
		/// known-object factory.
		/// </summary>
		[Preserve]
		static IEnumerable<Type> GetKnownType()
		{
			return Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(Edge) };
		}

		/// <summary>
		/// Writes the base data, then the start vertex, then the end vertex, and ReadRaw reads them
		/// back in that same order.
		/// </summary>
		protected override long WriteRaw(IWriter inWriter)
		{
			long lWrittenBytes = base.WriteRaw(inWriter);
			lWrittenBytes += inWriter.WriteAddress<Vertex>(nameof(StartVertex), mStartVertex);
			lWrittenBytes += inWriter.WriteAddress<Vertex>(nameof(EndVertex), mEndVertex);
			return lWrittenBytes;
		}

		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			inReader.ReadAddress<Vertex>(nameof(StartVertex), this, r => mStartVertex = r);
			inReader.ReadAddress<Vertex>(nameof(EndVertex), this, r => mEndVertex = r);
		}

		#endregion Serialization
	}
}
