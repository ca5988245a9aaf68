/*
 * Represents an edge backed by a stored curve and a reverse flag, on top of the start and end
 * vertices that Edge keeps. GetCurve turns that curve into the edge's own curve. It trims the
 * curve between the vertices when either vertex is set, or copies the curve's full range
 * otherwise, and reverses the result as needed. The result is kept in the base field
 * mCachedEdgeCurve for later calls. Curve and IsReversed change through SetAddress and SetValue,
 * with optional undo/redo and a Core property-change notice, while the Raw setters assign with
 * neither. The curve is written and read as an address after the base fields, and the copy,
 * equalise and reference-replace overrides carry the curve and flag alongside the base state.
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
	[DebuggerDisplay("CurveEdge IsReversed={IsReversed} Curve={Curve} StartVertex={StartVertex} EndVertex={EndVertex}")]
	[DataContract]
	[KnownType("GetKnownType")]
	public class CurveEdge : Edge, IEquatable<CurveEdge>
	{
		/// <summary>
		/// Referenced curve. It is listed by GetReferencedItems and serialized as an address, so on
		/// reading it is resolved through a callback rather than read in place.
		/// </summary>
		private Curve curve;
		/// <summary>
		/// True when the edge runs against the curve's own sense; IsSameSense returns its negation.
		/// </summary>
		private bool isReversed;

		#region Curve

		private const PropertyModifications CurvePM = PropertyModifications.Core;
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public Curve Curve
		{
			get => this.curve;
			// Setting the property always records undo/redo; call SetCurve(value, false) or
			// SetCurveRaw to avoid that.
			set => this.SetCurve(value, true);
		}

		public void SetCurve(Curve inValue, bool inManageUndoRedo)
		{
			this.SetAddress(this.curve, inValue, v =>
			{
				this.curve = v;
				this.OnPropertyChanged(nameof(this.Curve), PropertyModifications.Core);
			}, nameof(this.Curve),
			inManageUndoRedo);
		}

		/// <summary>
		/// Assigns the field directly, with no undo/redo entry and no property-change notice.
		/// </summary>
		public void SetCurveRaw(Curve inValue)
		{
			this.curve = inValue;
		}

		[DataMember]
		public int CurveId
		{
			// Serialized form of Curve: -1 means no curve, otherwise it is the curve's RefId. The
			// setter resolves such an id back to a Curve through ResolveAddress.
			get => this.curve == null ? -1 : this.curve.RefId;
			set
			{
				this.ResolveAddress(value, this.curve, r => this.curve = (Curve)r,
					nameof(this.Curve));
			}
		}
		#endregion

		#region IsReversed

		private const PropertyModifications IsReversedPM = PropertyModifications.Core;
		/// <summary>
		/// The flag is serialized under the short name "R", and because EmitDefaultValue is false a
		/// non-reversed edge omits the entry.
		/// </summary>
		[BooleanParameterType(Name = "CurveEdge_IsReversed", ResourceType = typeof (Resources))]
		[DataMember(Name = "R", EmitDefaultValue = false)]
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

		public CurveEdge()
		{
			this.curve = null;
			this.isReversed = false;
		}

		/// <summary>
		/// Leaves the base vertices unset, so GetCurve takes the full-range copy path until
		/// vertices are assigned.
		/// </summary>
		public CurveEdge(Curve inCurve, bool inIsReversed)
		{
			this.curve = inCurve;
			this.isReversed = inIsReversed;
		}

		public CurveEdge(Vertex inStartVertex, Vertex inEndVertex, Curve inCurve, bool inIsReversed)
		: base(inStartVertex, inEndVertex)
		{
			this.curve = inCurve;
			this.isReversed = inIsReversed;
		}

		/// <summary>
		/// Reads in the order WriteRaw writes: the base fields, then the "Curve" address (assigned
		/// in the callback once resolved), then "IsReversed".
		/// </summary>
		protected CurveEdge(IReader inReader)
		: base(inReader)
		{
			inReader.ReadAddress<Curve>("Curve", this, r => this.curve = r);

			this.isReversed = inReader.ReadBool("IsReversed");
		}

		public CurveEdge(CurveEdge inCurveEdge)
		: this(inCurveEdge, null)
		{ }

		/// <summary>
		/// With inInfos the curve is copied through it; with null, as on the Clone path, the new
		/// edge shares the same curve instance.
		/// </summary>
		public CurveEdge(CurveEdge inCurveEdge, CopyingInfos inInfos)
		: base(inCurveEdge, inInfos)
		{
			this.curve = (inInfos != null) && (inCurveEdge.curve != null)
				? inInfos.Copy(inCurveEdge.curve)
				: inCurveEdge.curve;

			this.isReversed = inCurveEdge.isReversed;
		}

		public override bool Equals(object obj)
		{
			return this.Equals(obj as CurveEdge);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		/// <inheritdoc/>
		public override void Unreference(bool inManageUndoRedo)
		{
			// Clears the curve first, using the same undo/redo choice, then lets the base release
			// its own references.
			this.SetCurve(null, inManageUndoRedo);

			base.Unreference(inManageUndoRedo);
		}

		public override Curve GetCurve()
		{
			// Without a curve there is no edge curve, and nothing is cached.
			if (this.curve == null)
			{
				return null;
			}

			// A result cached by an earlier call is returned as is, without recomputing.
			Curve baseEdgeCurve = this.mCachedEdgeCurve;
			if (baseEdgeCurve != null)
			{
				return baseEdgeCurve;
			}

			// With either vertex set, the curve is trimmed between them; the last argument is true
			// when the edge follows the curve's sense.
			if ((this.StartVertex != null) || (this.EndVertex != null))
			{
				baseEdgeCurve = this.curve.GetTrimCurve(this.StartVertex, this.EndVertex, !this.isReversed);
			}
			else
			{
				// With no vertices the full range is copied, so the reversal below changes the
				// copy and not the referenced curve.
				baseEdgeCurve = this.curve.MakeBasicCopy(this.curve.Range);
				if (this.isReversed)
				{
					baseEdgeCurve.ReverseOrientationRaw();
				}
			}

			this.mCachedEdgeCurve = baseEdgeCurve;

			return baseEdgeCurve;
		}

		/// <summary>
		/// A CurveEdge is its own original edge, whereas OrientedEdge returns the edge it wraps.
		/// </summary>
		public override Edge GetOriginalEdge()
		{
			return this;
		}

		/// <summary>
		/// Vertices come straight from the base, unlike OrientedEdge, which swaps them when
		/// reversed.
		/// </summary>
		public override Vertex GetStartVertex()
		{
			return this.StartVertex;
		}

		public override Vertex GetEndVertex()
		{
			return this.EndVertex;
		}

		protected override IEnumerable<IEditable> GetReferencedItems()
		{
			foreach (var refItem in base.GetReferencedItems())
			{
				yield return refItem;
			}
			if (this.curve != null)
			{
				yield return this.curve;
			}
		}

		protected override bool IsSameSense()
		{
			return !this.isReversed;
		}

		public override bool IsSimilar(object inOther)
		{
			if (!(inOther is CurveEdge other))
			{
				return false;
			}

			// Curves are compared structurally through Editable.AreSimilar here, whereas Equals
			// requires the very same curve instance.
			if (!Editable.AreSimilar(this.curve, other.curve))
			{
				return false;
			}

			if (this.isReversed != other.isReversed)
			{
				return false;
			}

			return base.IsSimilar(other);
		}

		#region "IEquatable<CurveEdge> Members"

		public bool Equals(CurveEdge other)
		{
			if (other == null)
			{
				return false;
			}
			// Equality needs the identical curve object and the same flag, then defers to the base
			// comparison.
			if (!ReferenceEquals(this.curve, other.curve))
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
			if (!(inOther is CurveEdge other))
				return false;

			bool modified = false;

			// Goes through the property setters, so each change records undo/redo and raises its
			// notice.
			if (!ReferenceEquals(this.curve, other.curve))
			{
				this.Curve = other.curve;
				modified = true;
			}
			if (this.isReversed != other.isReversed)
			{
				this.IsReversed = other.isReversed;
				modified = true;
			}
			// The non-short-circuit | makes base.Equalise run even when a field here has already
			// changed.
			return (modified | base.Equalise(inOther));
		}

		#endregion

		[Preserve]
		private static IEnumerable<System.Type> GetKnownType()
		{
			// Named by the KnownType attribute, so data-contract serialization accepts every type
			// that the known-object factory lists.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		#region "IKnownObject Members"

		/// <summary>
		/// Fixed identifier returned by GetTypeIdentifier, paired with the instantiation delegates
		/// below for the known-object factory.
		/// </summary>
		private static readonly System.Guid TypeIdentifier = new System.Guid("FA20EB98-A1DF-42CB-979A-5C8D5C021254");
		/// <inheritdoc/>
		public override System.Guid GetTypeIdentifier()
		{
			return CurveEdge.TypeIdentifier;
		}

		/// <inheritdoc/>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new CurveEdge();
		}

		/// <inheritdoc/>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return (reader) => new CurveEdge(reader);
		}

		public override System.Type[] GetKnownTypes()
		{
			return new[] { typeof(CurveEdge) };
		}

		#endregion

		#region "ICloneable Members"

		/// <inheritdoc/>
		public override object Clone()
		{
			return new CurveEdge(this);
		}

		#endregion

		#region "ICopyable Members"

		/// <inheritdoc/>
		public override object Copy(CopyingInfos inInfos)
		{
			return new CurveEdge(this, inInfos);
		}

		#endregion

		#region "IReplaceable Members"

		/// <inheritdoc/>
		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			// Only the type is checked here; the replacement itself is left to the base.
			if (!(inOther is CurveEdge other))
				return false;

			return base.Replace(other, inInfos);
		}

		/// <inheritdoc/>
		public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
		{
			// inInfos.Replace gets the current curve, inOld, inNew and a setter that goes through
			// SetCurve; the | keeps base.ReplaceReference running regardless.
			bool modified = inInfos.Replace(this, this.curve, inOld, inNew, (v, b) => this.SetCurve(v, b));

			return (modified | base.ReplaceReference(inOld, inNew, inInfos));
		}

		#endregion

		#region "IWritable Members"

		/// <summary>
		/// The order here (base fields, "Curve" address, "IsReversed") must match ReadRaw and the
		/// reader constructor.
		/// </summary>
		protected override long WriteRaw(IWriter inWriter)
		{
			long wroteSize = base.WriteRaw(inWriter);

			wroteSize += inWriter.WriteAddress("Curve", this.curve);

			wroteSize += inWriter.WriteBool("IsReversed", this.isReversed);

			return wroteSize;
		}

		#endregion

		#region "IReadable Members"

		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);

			inReader.ReadAddress<Curve>("Curve", this, r => this.curve = r);

			this.isReversed = inReader.ReadBool("IsReversed");
		}

		#endregion
	}
}
