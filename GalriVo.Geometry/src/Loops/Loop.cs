using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Edges;

namespace GalriVo.Geometry.Loops
{
	/// <summary>
	/// Entity representing a closed loop of point, curves or edges.
	/// </summary>
	[KnownType("GetKnownType")]
	[DataContract]
	public abstract class Loop : Referenceable, ILoop, IBRepGeometry, IEquatable<Loop>
	{
		#region ILoop implementation
		/// <summary>
		/// Get the number of <see cref="IEdgeCurveProvider"/> this loop is composed of.
		/// </summary>
		public abstract int EdgeCurveProviderCount { get; }

		/// <summary>
		/// Returns the <see cref="IEdgeCurveProvider"/> at a particular index
		/// </summary>
		public abstract IEdgeCurveProvider GetEdgeCurveProvider(int inIndex);

		/// <summary>
		/// Returns a list of all <see cref="Edge"/>s composing this loop.
		/// </summary>
		public abstract IEnumerable<Edge> GetEdges();

		/// <summary>
		/// Returns the index of <paramref name="inEdge" />, -1 if not found.
		/// </summary>
		public abstract int IndexOf(Edge inEdge);

		/// <summary>
		/// Returns the <see cref="Edge"/> at position <paramref name="inIndex" />
		/// </summary>
		public abstract Edge GetByIndex(int inIndex);

		/// <summary>
		/// Returns a <see cref="PolylineCurve"/> representing the Loop. Returns null if it cannot make it.
		/// </summary>
		/// <param name="inLinearTolerance">Tolerance to compute polyline curve equations.</param>
		/// <param name="inAngularTolerance">Tolerance to compute polyline curve equations.</param>
		/// <param name="inEval">Evaluation function used when computing the polyline.</param>
		public abstract PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance, Func<Curve, Point, Point, bool> inEval);
		#endregion

		#region IBRepGeometry implementation

		/// <summary>
		/// Tries to compute the bounding box of the <see cref="Loop"/> into the frame <paramref name="inFrame" />.
		/// Extends the current bounding box.
		/// </summary>
		/// <param name="inLinearTolerance">Tolerance to compute polyline.</param>
		/// <param name="inAngularTolerance">Tolerance to compute polyline.</param>
		public abstract void ComputeBox(Frame inFrame, double inLinearTolerance, double inAngularTolerance, ref Range3D inBox);

		/// <summary>
		/// Returns true if the <see cref="Loop"/> is a full circle.
		/// </summary>
		public abstract bool IsFullCircle(double inRadius, out CircleCurve outCircleCurve);

		#endregion

		#region Constructors
		/// <summary>
		/// Default constructor.
		/// </summary>
		protected Loop()
		{
		}

		#endregion

		#region Serialization
		protected Loop(IReader inReader) : base(inReader)
		{
		}
		#endregion

		#region Cloning
		protected Loop(Loop inLoop, CopyingInfos inInfos) : base(inLoop, inInfos)
		{
		}
		#endregion

		#region GetHashCode Equals
		public override bool Equals(object obj)
		{
			return Equals(obj as Loop);
		}

		public override int GetHashCode()
		{
			// Identity-based hash: two equal loops in different instances hash differently, so
			// loops suit reference-keyed sets.
			return RuntimeHelpers.GetHashCode(this);
		}

		#endregion

		#region Public Methods
		/// <summary>
		/// Returns a <see cref="PolylineCurve"/> representing the Loop. Returns null if it cannot make it.
		/// </summary>
		/// <param name="inLinearTolerance">Tolerance to compute polyline curve equations.</param>
		/// <param name="inAngularTolerance">Tolerance to compute polyline curve equations.</param>
		public virtual PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance)
		{
			// A null evaluator is passed to the three-argument overload, so implementations must
			// accept a null inEval.
			return GetPolyline(inLinearTolerance, inAngularTolerance, null);
		}
		#endregion

		#region Other required implementations
		/// <summary>
		/// Accepts any Loop; subclasses check their own type and contents before calling here.
		/// </summary>
		public override bool IsSimilar(object inOther)
		{
			Loop other = inOther as Loop;
			if (other == null)
			{
				return false;
			}
			return base.IsSimilar(other);
		}

		public bool Equals(Loop other)
		{
			if (other == null)
			{
				return false;
			}
			return base.Equals(other);
		}

		public override bool Equalise(object inOther)
		{
			Loop other = inOther as Loop;
			if (other == null)
			{
				return false;
			}
			return base.Equalise(inOther);
		}

		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			Loop other = inOther as Loop;
			if (other == null)
			{
				return false;
			}
			return base.Replace(other, inInfos);
		}
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}
		public override Type[] GetKnownTypes()
		{
			// Lists only Loop itself; each concrete subclass reports its own type.
			return new Type[] { typeof(Loop) };
		}

		#endregion
	}
}
