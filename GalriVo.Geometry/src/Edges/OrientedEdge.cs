/*
 * Wraps another Edge with a reverse flag, so the same edge can be followed in either direction.
 * Vertices come from the wrapped edge and swap when the flag is set. GetCurve takes the wrapped
 * edge's curve, copying and reversing it when the flag is set, and caches the result in the base
 * field mCachedEdgeCurve. The wrapped edge is held as an address: it changes through SetEdge with
 * optional undo/redo, is serialized by RefId or WriteAddress, and takes part in copy, equalise and
 * reference replacement alongside the flag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Vertexes;

namespace GalriVo.Geometry.Edges
{
	 // Class used to orientate an edge according to the sense in which it follows the wire
	[DebuggerDisplay("OrientedEdge IsReversed={IsReversed} Edge={Edge}")]
	[DataContract]
	[KnownType("GetKnownType")]
	public class OrientedEdge : Edge, IEquatable<OrientedEdge>
	{
		/// <summary>
		/// Wrapped edge; this edge's vertices and curve are derived from it. GetCurve,
		/// GetStartVertex and GetEndVertex require it to be set.
		/// </summary>
		private Edge edge;
		/// <summary>
		/// Swaps the vertex order and reverses the curve; IsSameSense returns its negation.
		/// </summary>
		private bool isReversed;

		#region Edge

		private const PropertyModifications EdgePM = PropertyModifications.Core;
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public Edge Edge
		{
			get => this.edge;
			// Setting the property always records undo/redo; use SetEdge(value, false) or
			// SetEdgeRaw to avoid that.
			set => this.SetEdge(value, true);
		}

		public void SetEdge(Edge inValue, bool inManageUndoRedo)
		{
			this.SetAddress(this.edge, inValue, v =>
			{
				this.edge = v;
				this.OnPropertyChanged(nameof(this.Edge), PropertyModifications.Core);
			}, nameof(this.Edge),
			inManageUndoRedo);
		}

		/// <summary>
		/// Assigns the field directly, with no undo/redo entry and no property-change notice.
		/// </summary>
		public void SetEdgeRaw(Edge inValue)
		{
			this.edge = inValue;
		}

		[DataMember]
		public int EdgeId
		{
			// -1 means no wrapped edge, otherwise it is that edge's RefId. The setter resolves an
			// id back to an Edge through ResolveAddress.
			get => this.edge == null ? -1 : this.edge.RefId;
			set
			{
				this.ResolveAddress(value, this.edge, r => this.edge = (Edge)r,
					nameof(this.Edge));
			}
		}
		#endregion

		#region IsReversed

		private const PropertyModifications IsReversedPM = PropertyModifications.Core;
		/// <summary>
		/// A false flag is omitted on serialization; unlike CurveEdge, the entry keeps its property
		/// name.
		/// </summary>
		[BooleanParameterType(Name = "OrientedEdge_IsReversed", ResourceType = typeof (Resources))]
		[DataMember(EmitDefaultValue = false)]
		public bool IsReversed
		{
			get => this.isReversed;
			set => this.SetIsReversed(value, true);
		}

		public void SetIsReversed(bool inValue, bool inManageUndoRedo)
		{
			this.SetValue(this.isReversed, inValue, v =>
			{
				this.isReversed = v;
				this.OnPropertyChanged(nameof(this.IsReversed), PropertyModifications.Core);
			}, nameof(this.IsReversed),
			inManageUndoRedo);
		}

		public void SetIsReversedRaw(bool inValue)
		{
			this.isReversed = inValue;
		}
		#endregion

		public OrientedEdge()
		{
			this.edge = null;
			this.isReversed = false;
		}

		/// <summary>
		/// The base vertices stay unset, which is harmless because GetStartVertex and GetEndVertex
		/// read the wrapped edge.
		/// </summary>
		public OrientedEdge(Edge inEdge, bool inIsReversed)
		{
			this.edge = inEdge;
			this.isReversed = inIsReversed;
		}

		/// <summary>
		/// Reads the base fields, then the "Edge" address (assigned once resolved), then
		/// "IsReversed", matching WriteRaw.
		/// </summary>
		protected OrientedEdge(IReader inReader)
		: base(inReader)
		{
			inReader.ReadAddress<Edge>("Edge", this, r => this.edge = r);

			this.isReversed = inReader.ReadBool("IsReversed");
		}

		public OrientedEdge(OrientedEdge inOrientedEdge)
		: this(inOrientedEdge, null)
		{ }

		/// <summary>
		/// With inInfos the wrapped edge is copied through it; otherwise the new wrapper shares the
		/// same wrapped edge.
		/// </summary>
		public OrientedEdge(OrientedEdge inOrientedEdge, CopyingInfos inInfos)
		: base(inOrientedEdge, inInfos)
		{
			this.edge = (inInfos != null) && (inOrientedEdge.edge != null)
				? inInfos.Copy(inOrientedEdge.edge)
				: inOrientedEdge.edge;

			this.isReversed = inOrientedEdge.isReversed;
		}

		public override bool Equals(object obj)
		{
			return this.Equals(obj as OrientedEdge);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		/// <inheritdoc/>
		public override void Unreference(bool inManageUndoRedo)
		{
			// Clears the wrapped edge with the same undo/redo choice, then lets the base release
			// its references.
			this.SetEdge(null, inManageUndoRedo);

			base.Unreference(inManageUndoRedo);
		}

		public override Curve GetCurve()
		{
			// A result cached by an earlier call is returned as is, without recomputing.
			Curve baseEdgeCurve = this.mCachedEdgeCurve;
			if (baseEdgeCurve != null)
			{
				return baseEdgeCurve;
			}

			baseEdgeCurve = this.edge.GetCurve();
			// A null curve is returned without caching, so the next call asks the wrapped edge
			// again.
			if (baseEdgeCurve == null)
			{
				return null;
			}

			// The reversal works on a copy, so the curve object the wrapped edge returned is left
			// unchanged. When the flag is not set, that same object is cached and returned.
			if (this.IsReversed)
			{
				baseEdgeCurve = baseEdgeCurve.MakeBasicCopy(baseEdgeCurve.Range);
				baseEdgeCurve.ReverseDirectionRaw();
			}
			this.mCachedEdgeCurve = baseEdgeCurve;

			return baseEdgeCurve;
		}

		public override Edge GetOriginalEdge()
		{
			// Unwraps only one level: if the wrapped edge is itself an OrientedEdge, that wrapper
			// is returned.
			return this.edge;
		}

		public override Vertex GetStartVertex()
		{
			// Example: if the wrapped edge runs from A to B and the flag is set, this start is B
			// and GetEndVertex gives A.
			if (this.isReversed)
			{
				return this.edge.EndVertex;
			}
			else
			{
				return this.edge.StartVertex;
			}
		}

		public override Vertex GetEndVertex()
		{
			if (this.isReversed)
			{
				return this.edge.StartVertex;
			}
			else
			{
				return this.edge.EndVertex;
			}
		}

		protected override IEnumerable<IEditable> GetReferencedItems()
		{
			foreach (var refItem in base.GetReferencedItems())
			{
				yield return refItem;
			}
			if (this.edge != null)
			{
				yield return this.edge;
			}
		}

		protected override bool IsSameSense()
		{
			return !this.isReversed;
		}

		public override bool IsSimilar(object inOther)
		{
			if (!(inOther is OrientedEdge other))
			{
				return false;
			}

			// Wrapped edges are compared structurally here, whereas Equals requires the very same
			// edge instance.
			if (!Editable.AreSimilar(this.edge, other.edge))
			{
				return false;
			}

			if (this.isReversed != other.isReversed)
			{
				return false;
			}

			return base.IsSimilar(other);
		}

		#region "IEquatable<OrientedEdge> Members"

		public bool Equals(OrientedEdge other)
		{
			if (other == null)
			{
				return false;
			}
			// Equality needs the identical wrapped edge and the same flag, then defers to the base
			// comparison.
			if (!ReferenceEquals(this.edge, other.edge))
			{
				return false;
			}
			if (this.isReversed != other.isReversed)
			{
				return false;
			}
			return base.Equals(other);
		}

		#endregion

		#region "IEqualisable Members"

		public override bool Equalise(object inOther)
		{
			if (!(inOther is OrientedEdge other))
				return false;

			bool modified = false;

			// Changes go through the property setters and so record undo/redo; the | below makes
			// base.Equalise run as well.
			if (!ReferenceEquals(this.edge, other.edge))
			{
				this.Edge = other.edge;
				modified = true;
			}
			if (this.isReversed != other.isReversed)
			{
				this.IsReversed = other.isReversed;
				modified = true;
			}
			return (modified | base.Equalise(inOther));
		}

		#endregion

		[Preserve]
		private static IEnumerable<System.Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		#region "IKnownObject Members"

		/// <summary>
		/// Fixed identifier returned by GetTypeIdentifier, paired with the instantiation delegates
		/// below for the known-object factory.
		/// </summary>
		private static readonly System.Guid TypeIdentifier = new System.Guid("E8216844-09A9-4B83-98C2-39F42AEF3E15");
		/// <inheritdoc/>
		public override System.Guid GetTypeIdentifier()
		{
			return OrientedEdge.TypeIdentifier;
		}

		/// <inheritdoc/>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new OrientedEdge();
		}

		/// <inheritdoc/>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return (reader) => new OrientedEdge(reader);
		}

		public override System.Type[] GetKnownTypes()
		{
			return new[] { typeof(OrientedEdge) };
		}

		#endregion

		#region "ICloneable Members"

		/// <inheritdoc/>
		public override object Clone()
		{
			// This calls the copy constructor, so the clone shares the wrapped edge and keeps the
			// reversed flag.
			return new OrientedEdge(this);
		}

		#endregion

		#region "ICopyable Members"

		/// <inheritdoc/>
		public override object Copy(CopyingInfos inInfos)
		{
			// The copy constructor copies the wrapped edge through inInfos and keeps the reversed
			// flag.
			return new OrientedEdge(this, inInfos);
		}

		#endregion

		#region "IReplaceable Members"

		/// <inheritdoc/>
		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			// Only the type is checked here; the replacement itself is left to the base.
			if (!(inOther is OrientedEdge other))
				return false;

			return base.Replace(other, inInfos);
		}

		/// <inheritdoc/>
		public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
		{
			// inInfos.Replace gets the current wrapped edge, inOld, inNew and a setter that goes
			// through SetEdge; the | keeps base.ReplaceReference running regardless.
			bool modified = inInfos.Replace(this, this.edge, inOld, inNew, (v, b) => this.SetEdge(v, b));

			return (modified | base.ReplaceReference(inOld, inNew, inInfos));
		}

		#endregion

		#region "IWritable Members"

		protected override long WriteRaw(IWriter inWriter)
		{
			// The order here (base fields, "Edge" address, "IsReversed") must match ReadRaw and
			// the reader constructor.
			long wroteSize = base.WriteRaw(inWriter);

			wroteSize += inWriter.WriteAddress("Edge", this.edge);

			wroteSize += inWriter.WriteBool("IsReversed", this.isReversed);

			return wroteSize;
		}

		#endregion

		#region "IReadable Members"

		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);

			inReader.ReadAddress<Edge>("Edge", this, r => this.edge = r);

			this.isReversed = inReader.ReadBool("IsReversed");
		}

		#endregion
	}
}
