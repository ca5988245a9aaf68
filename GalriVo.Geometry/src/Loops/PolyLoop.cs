/*
 * Represents a closed boundary as an ordered list of point references instead of edges, and acts
 * as its own single edge-curve provider. Edge queries therefore report no edges, while geometric
 * queries work directly from the points. GetPolyline and ComputeBox read each point's Pt in list
 * order, and IsFullCircle fits a circle through the points. The point list is the only state this
 * class adds; it changes through SetPolygon with a Geometry change notification, or directly
 * through SetPolygonRaw. It is persisted as reference ids for data-contract serialization, and
 * under the key "Polygon" through WriteRaw, ReadRaw and the reader constructor.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Algos;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Edges;

namespace GalriVo.Geometry.Loops
{
	/// <summary>
	/// Implementation of <see cref="Loop"/> using a List of <see cref="PointRef"/> internally.
	/// </summary>
	[KnownType("GetKnownType")]
	[DataContract]
	public class PolyLoop : Loop, IEdgeCurveProvider, IEquatable<PolyLoop>
	{
		/// <summary>
		/// Change kind reported whenever the polygon is replaced.
		/// </summary>
		private const PropertyModifications PolygonPM = PropertyModifications.Geometry;
		private List<PointRef> polygon;
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public List<PointRef> Polygon
		{
			get { return polygon; }
			set { SetPolygon(value, true); }
		}

		/// <summary>
		/// The SetAddresses callback stores the list and raises the Geometry change;
		/// inManageUndoRedo is forwarded unchanged.
		/// </summary>
		public void SetPolygon(List<PointRef> inValue, bool inManageUndoRedo)
		{
			SetAddresses(polygon, inValue,
									 v => { polygon = v; OnPropertyChanged("Polygon", PolygonPM); },
									 "Polygon",
									 inManageUndoRedo);
		}

		/// <summary>
		/// Sets the polygon without any checking.
		/// </summary>
		public void SetPolygonRaw(List<PointRef> inValue)
		{
			// Bypasses SetAddresses and raises no property change.
			polygon = inValue;
		}

		[DataMember]
		public int[] PolygonIds
		{
			// Each point is reduced to its reference id; a null polygon serializes as null.
			get { return polygon?.ToRefIds(); }
			set
			{
				// A null id array keeps the current polygon rather than clearing it.
				if (value == null)
				{
					return;
				}
				// Presized to the id count because the resolve callback stores point i by index.
				polygon = ListExtensions.NewList<PointRef>(value.Length);
				ResolveAddresses(value, polygon, (i, r) => polygon[i] = (PointRef) r, "Polygon");
			}
		}
		#region Constructors

		public PolyLoop()
		{
			polygon = null;
		}

		public PolyLoop(List<PointRef> inPolygon)
		{
			// The caller's list instance is kept, not copied.
			polygon = inPolygon;
		}

		#endregion

		#region Serialization

		protected PolyLoop(IReader inReader) : base(inReader)
		{
			// Mirrors ReadRaw: reads the list written under "Polygon", then fills slot i as each
			// address resolves.
			inReader.ReadAddresses<PointRef>("Polygon", this, l => polygon = l, (i, r) => polygon[i] = r);
		}

		#endregion

		#region Cloning

		public PolyLoop(PolyLoop inPolyLoop) : this(inPolyLoop, null)
		{
		}

		public PolyLoop(PolyLoop inPolyLoop, CopyingInfos inInfos) : base(inPolyLoop, inInfos)
		{
			if (inInfos != null)
			{
				polygon = inPolyLoop.polygon != null ? inInfos.Copy(inPolyLoop.polygon) : null;
			}
			else
			{
				// Only the list is duplicated; the PointRef objects are shared with the source,
				// which is the form Clone produces.
				polygon = inPolyLoop.polygon != null ? new List<PointRef>(inPolyLoop.polygon) : null;
			}
		}

		#endregion

		#region GetHashCode Equals

		public override bool Equals(object obj)
		{
			return Equals(obj as PolyLoop);
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		#endregion

		#region Unreferencing

		public override void Unreference(bool inManageUndoRedo)
		{
			// Clearing through SetPolygon raises the change before the base class unreferences.
			SetPolygon(null, inManageUndoRedo);

			base.Unreference(inManageUndoRedo);
		}

		#endregion

		#region EdgeCurveProvider implementation

		/// <summary>
		/// A <see cref="PolyLoop"/> is composed of one single <see cref="IEdgeCurveProvider"/>: itself.
		/// </summary>
		public override int EdgeCurveProviderCount
		{
			// Always 1, even when the polygon is null, because the loop itself is the provider.
			get { return 1; }
		}

		/// <summary>
		/// Returns itself.
		/// </summary>
		public override IEdgeCurveProvider GetEdgeCurveProvider(int inIndex)
		{
			// The index is ignored.
			return this;
		}

		public override IEnumerable<Edge> GetEdges()
		{
			// An empty sequence, since a point loop holds no Edge objects.
			yield break;
		}

		/// <summary>
		/// Returns -1 since no <see cref="Edge"/>s are available.
		/// </summary>
		public override int IndexOf(Edge inEdge)
		{
			return -1;
		}

		/// <summary>
		/// Returns null since no <see cref="Edge"/>s are available.
		/// </summary>
		public override Edge GetByIndex(int inIndex)
		{
			return null;
		}

		public override PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance,
																							Func<Curve, Point, Point, bool> inEval)
		{
			if (polygon == null)
			{
				return null;
			}
			// The tolerances and inEval are not used; the points are taken as they are, one per
			// PointRef, in list order.
			List<Point> points = new List<Point>(polygon.Count);
			for (int i = 0; i < polygon.Count; i++)
			{
				points.Add(polygon[i].Pt);
			}
			return new PolylineCurve(points, true);
		}

		#endregion

		#region IBRepGeometry implementation

		/// <summary>
		/// Tries to compute the bounding box of the <see cref="Loop"/> into the frame <paramref name="inFrame" />.
		/// Extends the current bounding box.
		/// </summary>
		public override void ComputeBox(Frame inFrame, double inLinearTolerance, double inAngularTolerance,
																		ref Range3D inBox)
		{
			if (polygon == null)
			{
				return;
			}
			for (int i = 0; i < polygon.Count; i++)
			{
				// Each point is converted into the frame's relative coordinates before extending
				// the box; a null polygon leaves the box unchanged.
				inBox.Extend(inFrame.ToRelative(polygon[i].Pt));
			}
		}

		/// <summary>
		/// Returns true if the geometry fulfills the criterias to be a whole circle.
		/// </summary>
		public override bool IsFullCircle(double inRadius, out CircleCurve outCircleCurve)
		{
			// Fits a circle through the points with a fixed 1e-09 tolerance; if no circle fits,
			// false is returned.
			if (!CircleUtilities.TryCreateByPoints(polygon, true, 1e-09, out outCircleCurve))
			{
				return false;
			}
			// A radius of zero or less accepts any fitted circle: inRadius 0 returns true for any
			// fit, while inRadius 5 rejects a fitted radius of 4. After that rejection,
			// outCircleCurve still holds the fitted circle.
			if (inRadius > 0 && !outCircleCurve.Radius.EqualsWithTolFast(inRadius))
			{
				return false;
			}
			return true;
		}

		#endregion

		#region Other required implementations

		protected override IEnumerable<IEditable> GetReferencedItems()
		{
			foreach (IEditable baseItem in base.GetReferencedItems())
			{
				yield return baseItem;
			}
			// Base references first, then each PointRef in list order.
			if (polygon != null)
			{
				for (int i = 0; i < polygon.Count; i++)
				{
					yield return polygon[i];
				}
			}
		}

		public override bool IsSimilar(object inOther)
		{
			PolyLoop other = inOther as PolyLoop;
			if (other == null)
			{
				return false;
			}
			if (!AreSimilar(polygon, other.polygon))
			{
				return false;
			}
			return base.IsSimilar(other);
		}

		public bool Equals(PolyLoop other)
		{
			if (other == null)
			{
				return false;
			}
			if (!polygon.ListReferenceEquals(other.polygon))
			{
				return false;
			}
			return base.Equals(other);
		}

		public override bool Equalise(object inOther)
		{
			PolyLoop other = inOther as PolyLoop;
			if (other == null)
			{
				return false;
			}
			bool result = false;
			if (!polygon.ListReferenceEquals(other.polygon))
			{
				// Assigning through Polygon runs SetPolygon with undo management on and shares the
				// other loop's list instance.
				Polygon = other.polygon;
				result = true;
			}
			// The | keeps base.Equalise running even when the polygon has already changed.
			return result | base.Equalise(inOther);
		}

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
			return () => new PolyLoop();
		}

		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return reader => new PolyLoop(reader);
		}

		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(PolyLoop) };
		}

		public override object Clone()
		{
			return new PolyLoop(this);
		}

		public override object Copy(CopyingInfos inInfos)
		{
			return new PolyLoop(this, inInfos);
		}

		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			PolyLoop other = inOther as PolyLoop;
			if (other == null)
			{
				return false;
			}
			return base.Replace(other, inInfos);
		}

		public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
		{
			// The polygon and the old/new pair go to inInfos.Replace, which writes any result back
			// through SetPolygon; the base references are processed as well.
			bool result = inInfos.Replace(this, polygon, inOld, inNew, (v, b) => SetPolygon(v, b));
			return result | base.ReplaceReference(inOld, inNew, inInfos);
		}
		#endregion

		#region I/O

		protected override long WriteRaw(IWriter inWriter)
		{
			long length = base.WriteRaw(inWriter);

			// Written after the base fields under "Polygon"; ReadRaw and the reader constructor
			// must use the same key and order.
			length += inWriter.WriteAddresses("Polygon", polygon);

			return length;
		}

		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);

			inReader.ReadAddresses<PointRef>("Polygon", this, l => polygon = l, (i, r) => polygon[i] = r);
		}

		#endregion

		/// <summary>
		/// Identifier returned by GetTypeIdentifier for PolyLoop.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("A241E1F7-BB0F-426D-95A0-DC4D3D571FE0");
	}
}
