/*
 * Represents a closed boundary as an ordered list of oriented edges and answers the Loop queries
 * by walking that list. It counts and indexes edges, builds one closed polyline from the edges'
 * polylines, extends a bounding box, and tests for a single full-circle edge. The edge list is the
 * only state this class adds. SetEdgeList routes changes through the base SetAddresses helper with
 * a Geometry change notification, while the Raw setters write the field directly. The list is
 * persisted three ways that must stay consistent: as reference ids for data-contract
 * serialization, through WriteRaw/ReadRaw, and through the reader constructor, all under the key
 * "EdgeList".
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
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Edges;
using GalriVo.Geometry.Vertexes;

namespace GalriVo.Geometry.Loops
{
	/// <summary>
	/// Implementation of <see cref="Loop"/> using a List of <see cref="OrientedEdge"/> internally.
	/// </summary>
	[KnownType("GetKnownType")]
	[DataContract]
	public class EdgeLoop : Loop, IEquatable<EdgeLoop>
	{
		/// <summary>
		/// Change kind reported by OnPropertyChanged whenever the whole edge list or one of its
		/// entries is set.
		/// </summary>
		private const PropertyModifications EdgeListPM = PropertyModifications.Geometry;
		private List<OrientedEdge> edgeList;
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public List<OrientedEdge> EdgeList
		{
			get { return edgeList; }
			set { SetEdgeList(value, true); }
		}

		#region Setter

		/// <summary>
		/// The SetAddresses callback both stores the new list and raises the Geometry change;
		/// inManageUndoRedo is forwarded unchanged.
		/// </summary>
		public void SetEdgeList(List<OrientedEdge> inValue, bool inManageUndoRedo)
		{
			SetAddresses(edgeList, inValue,
									 v => { edgeList = v; OnPropertyChanged("EdgeList", EdgeListPM); },
									 "EdgeList",
									 inManageUndoRedo);
		}

		/// <summary>
		/// Sets the edge list without any checking.
		/// </summary>
		public void SetEdgeListRaw(List<OrientedEdge> inValue)
		{
			// Unlike SetEdgeList, this does not go through SetAddresses and raises no property
			// change.
			edgeList = inValue;
		}

		[DataMember]
		public int[] EdgeListIds
		{
			// Each entry is reduced to its reference id; a null list serializes as null.
			get { return edgeList?.ToRefIds(); }
			set
			{
				// A null id array leaves the current list untouched rather than clearing it.
				if (value == null)
				{
					return;
				}
				// The list is presized to the id count because the resolve callback stores each
				// resolved edge by index i.
				edgeList = ListExtensions.NewList<OrientedEdge>(value.Length);
				ResolveAddresses(value, edgeList, (i, r) => edgeList[i] = (OrientedEdge) r, "EdgeList");
			}
		}

		/// <summary>
		/// Replaces one entry, so the index must already exist; the change is reported under the
		/// same EdgeList name as a whole-list change.
		/// </summary>
		public void SetEdge(int inIndix, OrientedEdge inOrientedEdge, bool inManageUndoRedo)
		{
			SetAddress(edgeList[inIndix], inOrientedEdge,
								 v => { edgeList[inIndix] = v; OnPropertyChanged("EdgeList", EdgeListPM); }, "EdgeList",
								 inManageUndoRedo);
		}

		public void SetEdgeRaw(int inIndix, OrientedEdge inOrientedEdge)
		{
			edgeList[inIndix] = inOrientedEdge;
		}

		#endregion

		#region Constructors

		public EdgeLoop()
		{
			edgeList = null;
		}

		/// <summary>
		/// Keeps the caller's list instance rather than copying it, so later changes to that list
		/// show in this loop.
		/// </summary>
		public EdgeLoop(List<OrientedEdge> inEdgeList)
		{
			edgeList = inEdgeList;
		}

		#endregion

		#region Serialization

		protected EdgeLoop(IReader inReader) : base(inReader)
		{
			// Reads the list written by WriteRaw under the same key; the first callback installs
			// the list and the second fills slot i once its address is resolved.
			inReader.ReadAddresses<OrientedEdge>("EdgeList", this, l => edgeList = l, (i, r) => edgeList[i] = r);
		}

		#endregion

		#region Cloning

		public EdgeLoop(EdgeLoop inEdgeLoop) : this(inEdgeLoop, null)
		{
		}

		public EdgeLoop(EdgeLoop inEdgeLoop, CopyingInfos inInfos) : base(inEdgeLoop, inInfos)
		{
			if (inInfos != null)
			{
				// With copying infos, the list is handed to inInfos.Copy, which decides how the
				// entries are copied.
				edgeList = inEdgeLoop.edgeList != null ? inInfos.Copy(inEdgeLoop.edgeList) : null;
			}
			else
			{
				// Without copying infos only the list is duplicated, and both loops share the same
				// OrientedEdge objects; Clone produces this form.
				edgeList = inEdgeLoop.edgeList != null ? new List<OrientedEdge>(inEdgeLoop.edgeList) : null;
			}
		}

		#endregion

		#region GetHashCode Equals

		public override bool Equals(object obj)
		{
			return Equals(obj as EdgeLoop);
		}

		public override int GetHashCode()
		{
			// Identity-based hash, independent of the edge list, so it stays stable while the list
			// is edited.
			return RuntimeHelpers.GetHashCode(this);
		}

		#endregion

		#region Unreferencing

		public override void Unreference(bool inManageUndoRedo)
		{
			// Clearing through SetEdgeList rather than the field routes the removal through
			// SetAddresses and raises the change before the base class unreferences.
			SetEdgeList(null, inManageUndoRedo);

			base.Unreference(inManageUndoRedo);
		}

		/// <summary>
		/// Remove <see cref="Edge"/>s with a null <see cref="Edge"/> reference in the list.
		/// </summary>
		public void RemoveEdgesWithNullPointer()
		{
			if (edgeList == null)
			{
				return;
			}

			// Iterates backwards so RemoveAt does not shift entries still to be visited; for [a,
			// null, null], index 2 and then index 1 are removed without skipping either.
			for (int i = edgeList.Count - 1; i >= 0; i--)
			{
				OrientedEdge edge = edgeList[i];
				if (edge == null || edge.GetOriginalEdge() == null)
				{
					edgeList.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Fills the null vertices of the edges in the list from their neighbouring edges.
		/// </summary>
		public void CleanEdgesWithNullVertex()
		{
			if (edgeList == null)
			{
				return;
			}

			// With fewer than two edges there is no distinct neighbour to borrow a vertex from.
			if (edgeList.Count < 2)
			{
				return;
			}
			for (int i = 0; i < edgeList.Count; i++)
			{
				// Entries and their original edges are dereferenced without checks, so null
				// entries must already be gone, as RemoveEdgesWithNullPointer leaves them.
				OrientedEdge orientedEdge = edgeList[i];
				Edge edge = orientedEdge.GetOriginalEdge();
				if (edge.StartVertex == null || edge.EndVertex == null)
				{
					bool bOrientation = orientedEdge.IsReversed;
					bool aOrientation;
					Vertex referenceVertex;

					if (edge.StartVertex == null)
					{
						OrientedEdge previousOrientedEdge = i - 1 > -1 ? edgeList[i - 1] : edgeList[edgeList.Count - 1];
						Edge previusEdge = previousOrientedEdge.GetOriginalEdge();
						aOrientation = previousOrientedEdge.IsReversed;

						// Equal IsReversed flags take the previous edge's EndVertex, differing
						// flags its StartVertex; for example, with neither reversed, the previous
						// edge's end becomes this edge's start. The index wraps, so edge 0 uses
						// the last edge.
						referenceVertex =
							bOrientation == aOrientation ? previusEdge.EndVertex : previusEdge.StartVertex;

						if (referenceVertex != null)
						{
							// Vertices are written onto the shared original Edge, so an edge
							// repaired here already has both vertices when a later iteration reads
							// it as a neighbour.
							edge.SetStartVertexRaw(referenceVertex);
						}
						else
						{
							edge.SetStartVertexRaw(orientedEdge.EndVertex);
						}
					}

					if (edge.EndVertex == null)
					{
						// Mirror of the start case: the next edge, wrapping to edge 0 after the
						// last, gives its StartVertex when the flags are equal and its EndVertex
						// when they differ.
						OrientedEdge nextOrientedEdge = i + 1 < edgeList.Count ? edgeList[i + 1] : edgeList[0];
						Edge nextEdge = nextOrientedEdge.GetOriginalEdge();
						aOrientation = nextOrientedEdge.IsReversed;

						referenceVertex =
							bOrientation == aOrientation ? nextEdge.StartVertex : nextEdge.EndVertex;

						if (referenceVertex != null)
						{
							edge.SetEndVertexRaw(referenceVertex);
						}
						else
						{
							edge.SetEndVertexRaw(orientedEdge.StartVertex);
						}
					}
				}
			}
		}
		#endregion

		#region EdgeCurveProvider implementation

		/// <summary>
		/// The number of <see cref="IEdgeCurveProvider"/>s composing a <see cref="EdgeLoop"/>.
		/// </summary>
		public override int EdgeCurveProviderCount
		{
			// A null list counts as zero providers.
			get { return edgeList == null ? 0 : edgeList.Count; }
		}

		/// <summary>
		/// Returns associated <see cref="Edge"/>.
		/// </summary>
		public override IEdgeCurveProvider GetEdgeCurveProvider(int inIndex)
		{
			// Unlike GetEdges, which yields the OrientedEdge entries themselves, this returns the
			// underlying original edge, so the orientation is not carried.
			return edgeList[inIndex].GetOriginalEdge();
		}

		public override IEnumerable<Edge> GetEdges()
		{
			if (edgeList == null)
			{
				yield break;
			}
			for (int i = 0; i < edgeList.Count; i++)
			{
				yield return edgeList[i];
			}
		}

		/// <summary>
		/// Returns the index of <paramref name="inEdge" />, -1 if not found.
		/// </summary>
		public override int IndexOf(Edge inEdge)
		{
			if (edgeList == null)
			{
				return -1;
			}
			for (int i = 0; i < edgeList.Count; i++)
			{
				// Entries are compared to inEdge with == directly, not through GetOriginalEdge.
				if (edgeList[i] == inEdge)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Returns the <see cref="Edge"/> at position <paramref name="inIndex" />
		/// </summary>
		public override Edge GetByIndex(int inIndex)
		{
			if (edgeList == null)
			{
				return null;
			}

			// Only a null list is guarded; an out-of-range index throws from the List indexer.
			return edgeList[inIndex];
		}

		/// <summary>
		/// Returns a <see cref="PolylineCurve"/> representing the Loop. Returns null if it cannot make it.
		/// </summary>
		/// <param name="inLinearTolerance">Tolerance to compute polyline curve equations.</param>
		/// <param name="inAngularTolerance">Tolerance to compute polyline curve equations.</param>
		/// <param name="inEval">Evaluation function passed on to the edges.</param>
		public override PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance, Func<Curve, Point, Point, bool> inEval)
		{
			//Get polyline from edges
			if (edgeList == null)
			{
				return null;
			}

			// Stays null until some edge yields a non-empty polyline; that first piece becomes the
			// accumulator that later pieces are appended to.
			PolylineCurve polyline = null;

			for (int i = 0; i < edgeList.Count; i++)
			{
				OrientedEdge orientedEdge = edgeList[i];
				OrientedEdge nextOrientedEdge = null;

				if (i == (edgeList.Count - 1))
				{
					nextOrientedEdge = edgeList[0];
				}
				else
				{
					nextOrientedEdge = edgeList[i + 1];
				}

				// A consecutive pair made of the same original edge traversed both ways cancels
				// out, and the extra i++ skips both. In [A, B, A reversed], at i = 2 the next
				// entry wraps to A, so A reversed is dropped.
				if (nextOrientedEdge != null && orientedEdge.GetOriginalEdge() == nextOrientedEdge.GetOriginalEdge() &&
					orientedEdge.IsReversed != nextOrientedEdge.IsReversed)
				{
					i++;
					continue;
				}

				// Edge 0 is also paired with the last entry; if they cancel, only edge 0 is
				// skipped here, and the last entry is skipped when its wrapped next is edge 0. For
				// [A, B, A reversed], only B contributes.
				if (i == 0)
				{
					OrientedEdge previousOrientedEdge = edgeList[(edgeList.Count - 1)];

					if (previousOrientedEdge != null && orientedEdge.GetOriginalEdge() == previousOrientedEdge.GetOriginalEdge() &&
					orientedEdge.IsReversed != previousOrientedEdge.IsReversed)
					{
						continue;
					}
				}

				PolylineCurve polylineOfTheEdge = orientedEdge.GetPolyline(inLinearTolerance, inAngularTolerance, inEval);
				if (polylineOfTheEdge != null && polylineOfTheEdge.Count > 0)
				{
					if (polyline == null)
					{
						polyline = polylineOfTheEdge;
					}
					else
					{
						// If the accumulated piece is already marked periodic, its closing point
						// is made explicit before appending so that joint is not lost.
						if (polyline.IsPeriodic)
						{
							if (!polyline[0].CoincidesWith(polyline[polyline.Count - 1]))
							{
								polyline.Add(polyline[0]);
							}
						}
						// Drops the shared joint point so it appears once; a run ending at (1,0)
						// followed by a piece (1,0),(1,1) gives …(1,0),(1,1).
						if (polyline[polyline.Count - 1].CoincidesWith(polylineOfTheEdge[0]))
						{
							polyline.RemoveAt(polyline.Count - 1);
						}
						polyline.AddRange(polylineOfTheEdge);
					}
				}
			}

			// A non-null result that is not yet periodic is marked periodic, and a last point
			// repeating the first is dropped because the closure is now implied. A result that is
			// already periodic is returned as it is.
			if (polyline != null && !polyline.IsPeriodic)
			{
				polyline.SetIsPeriodicRaw(true);
				if (polyline.Count > 1)
				{
					if (polyline[0].CoincidesWith(polyline[(polyline.Count - 1)]))
					{
						polyline.RemoveAt(polyline.Count - 1);
					}
				}
			}
			return polyline;
		}
		#endregion

		#region IBRepGeometry implementation

		/// <summary>
		/// Tries to compute the bounding box of the <see cref="Loop"/> into the frame <paramref name="inFrame" />.
		/// Extends the current bounding box.
		/// </summary>
		/// <param name="inLinearTolerance">Tolerance to compute polyline.</param>
		/// <param name="inAngularTolerance">Tolerance to compute polyline.</param>
		public override void ComputeBox(Frame inFrame, double inLinearTolerance, double inAngularTolerance, ref Range3D inBox)
		{
			if (edgeList == null)
			{
				return;
			}

			for (int i = 0; i < edgeList.Count; i++)
			{
				// Each oriented edge extends the same box in turn; with a null or empty list the
				// box is left as passed in.
				edgeList[i].ComputeBox(inFrame, inLinearTolerance, inAngularTolerance, ref inBox);
			}
		}

		/// <summary>
		/// Returns true if the geometry fulfills the criterias to be a whole circle.
		/// </summary>
		public override bool IsFullCircle(double inRadius, out CircleCurve outCircleCurve)
		{
			outCircleCurve = null;
			if (edgeList == null)
			{
				return false;
			}
			// Only a loop made of exactly one edge can qualify; the test is delegated to that
			// edge's curve, which also sets outCircleCurve.
			if (edgeList.Count != 1)
			{
				return false;
			}
			return edgeList[0].GetCurve().IsFullCircle(inRadius, out outCircleCurve);
		}

		#endregion

		#region Other required implementations

		protected override IEnumerable<IEditable> GetReferencedItems()
		{
			// Base references come first, then each oriented edge in list order.
			foreach (IEditable baseItem in base.GetReferencedItems())
			{
				yield return baseItem;
			}
			if (edgeList != null)
			{
				for (int i = 0; i < edgeList.Count; i++)
				{
					yield return edgeList[i];
				}
			}
		}

		public override bool IsSimilar(object inOther)
		{
			EdgeLoop other = inOther as EdgeLoop;
			if (other == null)
			{
				return false;
			}
			if (!AreSimilar(edgeList, other.edgeList))
			{
				return false;
			}
			return base.IsSimilar(other);
		}

		public bool Equals(EdgeLoop other)
		{
			if (other == null)
			{
				return false;
			}
			if (!edgeList.ListReferenceEquals(other.edgeList))
			{
				return false;
			}
			return base.Equals(other);
		}

		public override bool Equalise(object inOther)
		{
			EdgeLoop other = inOther as EdgeLoop;
			if (other == null)
			{
				return false;
			}
			bool result = false;
			if (!edgeList.ListReferenceEquals(other.edgeList))
			{
				// Assigning through EdgeList runs SetEdgeList with undo management on, and shares
				// the other loop's list instance instead of copying it.
				EdgeList = other.edgeList;
				result = true;
			}
			// The non-short-circuit | lets base.Equalise run even when the list has already
			// changed.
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
			return () => new EdgeLoop();
		}

		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return reader => new EdgeLoop(reader);
		}

		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(EdgeLoop) };
		}

		public override object Clone()
		{
			return new EdgeLoop(this);
		}

		public override object Copy(CopyingInfos inInfos)
		{
			return new EdgeLoop(this, inInfos);
		}

		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			EdgeLoop other = inOther as EdgeLoop;
			if (other == null)
			{
				return false;
			}
			return base.Replace(other, inInfos);
		}

		public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
		{
			// inInfos.Replace receives the list and the old/new pair and writes any result back
			// through SetEdgeList; the | ensures the base references are processed as well.
			bool result = inInfos.Replace(this, edgeList, inOld, inNew, (v, b) => SetEdgeList(v, b));
			return result | base.ReplaceReference(inOld, inNew, inInfos);
		}
		#endregion

		#region I/O

		protected override long WriteRaw(IWriter inWriter)
		{
			long length = base.WriteRaw(inWriter);

			// Written after the base fields under the key that ReadRaw and the reader constructor
			// read, so the order and the key must stay in step.
			length += inWriter.WriteAddresses("EdgeList", edgeList);

			return length;
		}

		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);

			inReader.ReadAddresses<OrientedEdge>("EdgeList", this, l => edgeList = l, (i, r) => edgeList[i] = r);
		}

		#endregion

		/// <summary>
		/// Identifier returned by GetTypeIdentifier for this type.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("9DF0FAD6-15E5-411D-8831-BAC1D3F88B03");
	}
}
