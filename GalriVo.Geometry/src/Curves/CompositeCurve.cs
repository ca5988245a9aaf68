/*
 * Represents a curve built from an ordered list of segments, each pointing at a parent curve with
 * a sense flag, on a composite parameter where segment i covers [i, i + 1]. GetPoint and
 * GetDerivative map a composite parameter to a parent-curve parameter through GetSegment, and
 * FindParameterOfProjection maps back the other way. The segment list is held as references. The
 * list setters go through SetAddresses or SetAddress, which raise a "Segments" change, while the
 * Raw setters write the field directly. Serialization writes the segments as addresses, and
 * reading resolves them back into the list by index.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Geometry.Properties;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Geometry.Curves
{
	[DataContract]
	[KnownType("GetKnownType")]
	public class CompositeCurve : Curve, IEquatable<CompositeCurve>
	{
		#region Constant(s)

		/// <summary>
		/// Fixed identifier returned by GetTypeIdentifier to recognise this type among the known
		/// object types.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("031F52E6-6813-434E-B3DF-A29A38E2C79F");


		/// <summary>
		/// Modification kind sent with every "Segments" change notification.
		/// </summary>
		private const PropertyModifications SegmentsPM = PropertyModifications.OtherBase;

		#endregion
		#region Field(s)

		/// <summary>
		/// May be null, since the default constructor leaves it so, and may hold null entries,
		/// which GetPolyline, ComputeBox and FindParameterOfProjection skip. GetSegment needs a
		/// non-empty list with a segment at the chosen index.
		/// </summary>
		private List<CompositeCurveSegment> segments;

		#endregion
		#region Propertie(s)
		
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public List<CompositeCurveSegment> Segments
		{
			get { return segments; }
			// The property setter always passes true for inManageUndoRedo.
			set { this.SetSegments(value, true); }
		}
		/// <summary>
		/// Replaces the whole list through SetAddresses, handing it the old and new lists and a
		/// delegate that stores the new list and raises the "Segments" change; inManageUndoRedo is
		/// passed through.
		/// </summary>
		public void SetSegments(List<CompositeCurveSegment> inValue, bool inManageUndoRedo)
			{ SetAddresses(segments, inValue, 
				delegate(List<CompositeCurveSegment> v) { this.segments = v;  this.OnPropertyChanged("Segments", SegmentsPM); }, "Segments", inManageUndoRedo); }
		/// <summary>
		/// Writes the field directly, with no change notification and without going through
		/// SetAddresses.
		/// </summary>
		public void SetSegmentsRaw(List<CompositeCurveSegment> inValue) { segments = inValue; }

		#region Reference(s) access
		/// <summary>
		/// Data-contract form of the list, as the segments' reference ids, or null when there is no
		/// list. Setting null leaves the current list untouched.
		/// </summary>
		[DataMember]
		public int[] SegmentsIds
		{
			get { return (segments != null ? ReferenceableExtensions.ToRefIds(segments) : null); }
			set
			{
				if (value == null)
					return;
				// The resolve delegate writes segments[i], so the list needs one slot per id
				// before ResolveAddresses runs.
				this.segments = ListExtensions.NewList<CompositeCurveSegment>(value.Length);
				ResolveAddresses(value, segments, 
					delegate(int i, IReferenceable r) { segments[i] = (CompositeCurveSegment)r; }, "Segments");
			}
		}
		#endregion

		/// <summary>
		/// Replaces one entry in place; inIndix must be inside the current list, and the
		/// notification still names the whole "Segments" property.
		/// </summary>
		public void SetSegment(int inIndix, CompositeCurveSegment inCompositeCurveSegment, bool inManageUndoRedo)
			{ SetAddress(segments[inIndix], inCompositeCurveSegment, 
				delegate(CompositeCurveSegment v) { this.segments[inIndix] = v;  this.OnPropertyChanged("Segments", SegmentsPM); }, "Segments", inManageUndoRedo); }
		public void SetSegmentRaw(int inIndix, CompositeCurveSegment inCompositeCurveSegment) { segments[inIndix] = inCompositeCurveSegment; }

		#endregion
		#region Constructor(s)/Destructor(Finalize)

		/// <summary>
		/// Starts on the unit range with no segment list.
		/// </summary>
		public CompositeCurve()
			: base(Range1D.Unit)
		{
			this.segments = null;
		}

		protected CompositeCurve(IReader inReader)
			: base(inReader)
		{
			// The first delegate installs the list and the second fills it by index as the
			// addresses resolve.
			inReader.ReadAddresses<CompositeCurveSegment>("Segments", this, l => segments = l, (i,r) => segments[i] = r);
		}

		public CompositeCurve(CompositeCurve inCompositeCurve)
			: this(inCompositeCurve, null)
		{ }

		public CompositeCurve(CompositeCurve inCompositeCurve, CopyingInfos inInfos)
			: base(inCompositeCurve, inInfos)
		{
			// With CopyingInfos the list goes through inInfos.Copy; without it, a new list holds
			// the same segment objects, so both curves share their segments.
			if (inInfos != null)
				this.segments = inCompositeCurve.segments != null ? inInfos.Copy(inCompositeCurve.segments) : null;
			else
				this.segments = inCompositeCurve.segments != null ? new List<CompositeCurveSegment>(inCompositeCurve.segments) : null;
		}
		
		/// <summary>
		/// Chains to the plain copy, then replaces that list with each segment's CopyAbsolute copy
		/// for inFrame, keeping null entries as null; the source list must not be null.
		/// </summary>
		private CompositeCurve(CompositeCurve inCompositeCurve, Frame inFrame)
			: this(inCompositeCurve, null)
		{
			this.segments = new List<CompositeCurveSegment>(inCompositeCurve.segments.Count);
			for (int i = 0; i < inCompositeCurve.segments.Count; i++)
				this.segments.Add(inCompositeCurve.segments[i] != null ? inCompositeCurve.segments[i].CopyAbsolute(inFrame) : null);
		}

		#endregion
		#region Method(s)

		public override bool Equals(object obj) { return Equals(obj as CompositeCurve); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		#region Reference(s)

		/// Unreference ///

		public override void Unreference(bool inManageUndoRedo)
		{
			// The segments are released before the base class unreferences its own data.
			this.SetSegments(null, inManageUndoRedo);
			base.Unreference(inManageUndoRedo);
		}


		/// GetReferencedItems ///

		protected override IEnumerable<IEditable> GetReferencedItems()
		{
			// Base items come first, then each non-null segment in list order.
			foreach (IEditable referenced in base.GetReferencedItems())
				yield return referenced;
			if (segments != null)
				for (int i = 0; i < segments.Count; i++)
				{
					CompositeCurveSegment vCurve = segments[i];
					if (vCurve != null)
						yield return vCurve;
				}
		}
		
		#endregion

		#region Algo
		
		/// GetTopology ///

		public override Curve.Topology GetTopology() { return Curve.Topology.Composite; }


		/// GetOriginalCurve ///

		public override Curve GetOriginalCurve() { return this; }


		/// GetPolyline ///

		public override PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance, 
			Func<Curve, Point, Point, bool> inEval)
		{
			// Concatenates segment polylines in list order, skipping null segments and those
			// returning no polyline. The first polyline found becomes the result and later ones
			// are appended with AddRange; with no polyline at all the result is null.
			PolylineCurve vPolyline = null;
			for (int i = 0; i < segments.Count; i++)
			{
				CompositeCurveSegment vCurveElem = segments[i];
				if (vCurveElem == null)
					continue;
				
				PolylineCurve vElemPolyline = vCurveElem.GetPolyline(inLinearTolerance, inAngularTolerance, inEval);
				if (vElemPolyline == null)
					continue;
				
				if (vPolyline == null)
					vPolyline = vElemPolyline;
				else
					vPolyline.AddRange(vElemPolyline);
			}
			return vPolyline;
		}
		
		
		/// ComputeBox ///

		public override void ComputeBox(Frame inFrame, double inLinearTolerance, double inAngularTolerance, ref Range3D inBox)
		{
			// Each non-null segment updates the same ref box in turn, so the caller gets the
			// result accumulated over all of them.
			for (int i = 0; i < segments.Count; i++)
			{
				CompositeCurveSegment vCurveElem = segments[i];
				if (vCurveElem == null)
					continue;
				
				vCurveElem.ComputeBox(inFrame, inLinearTolerance, inAngularTolerance, ref inBox);
			}
		}
		
		#endregion

		#region Parameterization

		// Segment i covers the composite parameters [i, i + 1]; inside it, the parameter runs
		// linearly over the parent curve's range, from Ts to Te, or from Te to Ts when the segment
		// does not follow the curve's sense.

		/// GetFullRange ///

		public override bool GetFullRange(out Range1D outRange)
		{
			// Not periodic: the full range is one unit per segment.
			outRange = new Range1D(0.0, segments == null ? 0.0 : segments.Count);
			// Example: three segments give the range [0, 3]; a null list gives [0, 0].
			return false;
		}

		/// IsFullRangePeriodic ///

		public override bool IsFullRangePeriodic() { return false; }

		/// GetPoint ///

		public override Point GetPoint(double inParameter)
		{
			// Example: parameter 1.25 on segment 1, whose parent runs Ts = 2 to Te = 6 with
			// SameSens, gives local 0.25 and parent parameter 2 + 0.25 * 4 = 3.
			CompositeCurveSegment segment = GetSegment(inParameter, out double parentParameter, out double scale);
			return segment.ParentCurve.GetPoint(parentParameter);
		}

		/// GetDerivative ///

		public override Vector GetDerivative(Curve.Degree inDegree, double inParameter)
		{
			CompositeCurveSegment segment = GetSegment(inParameter, out double parentParameter, out double scale);
			Vector derivative = segment.ParentCurve.GetDerivative(inDegree, parentParameter);
			// Chain rule: each derivation multiplies by d(parent parameter)/d(composite parameter).
			double factor = scale;
			if (inDegree == Curve.Degree.II) factor = scale * scale;
			else if (inDegree == Curve.Degree.III) factor = scale * scale * scale;
			return factor * derivative;
		}

		/// FindParameterOfProjection ///

		public override double FindParameterOfProjection(Point inPoint)
		{
			// The projection on each segment's curve, kept within the segment, and the nearest one wins.
			double bestParameter = 0.0;
			// Starting at MaxValue lets the first usable segment win; if none is usable, 0 is
			// returned. Ties keep the earlier segment, as the test is strict.
			double bestSqrDistance = double.MaxValue;
			for (int i = 0; i < segments.Count; i++)
			{
				if (segments[i] == null)
					continue;
				Curve parent = segments[i].ParentCurve;
				double parentParameter = parent.Range.Fit(parent.FindParameterOfProjection(inPoint));
				double sqrDistance = parent.GetPoint(parentParameter).GetSqrDistance(inPoint);
				if (sqrDistance < bestSqrDistance)
				{
					bestSqrDistance = sqrDistance;
					double span = parent.Te - parent.Ts;
					// Example: segment 2 whose parent runs from 0 to 10, with projection 4, gives
					// local 0.4, so the result is 2.4, or 2.6 when the segment runs against its
					// parent. A zero span maps to the segment start.
					double local = span == 0.0 ? 0.0 : (parentParameter - parent.Ts) / span;
					bestParameter = i + (segments[i].SameSens ? local : 1.0 - local);
				}
			}
			return bestParameter;
		}

		/// MakeBasicCopy ///

		public override Curve MakeBasicCopy(Range1D inRange)
		{
			// The copy shares the segment objects, and only its range is set, written raw.
			var copy = new CompositeCurve(this);
			copy.SetRangeRaw(inRange);
			return copy;
		}

		/// ReverseOrientation, ReverseDirection ///

		public override void ReverseOrientation(bool inManageUndoRedo)
		{
			// The segments are run in the opposite order, each in the opposite sense.
			var reversed = new List<CompositeCurveSegment>(segments);
			// Reversing the list alone would keep each segment running its own way, so each
			// SameSens is flipped too. Example: A(true), B(false) becomes B(true), A(false). The
			// flips act on the segment objects themselves before the new list is installed.
			reversed.Reverse();
			for (int i = 0; i < reversed.Count; i++)
				if (reversed[i] != null)
					reversed[i].SetSameSens(!reversed[i].SameSens, inManageUndoRedo);
			SetSegments(reversed, inManageUndoRedo);
		}

		public override void ReverseDirection(bool inManageUndoRedo)
		{
			// Orientation and direction reverse the same way here.
			ReverseOrientation(inManageUndoRedo);
		}

		/// <summary>
		/// Gets the segment of the composite parameter, the matching parameter of its parent curve and
		/// d(parent parameter)/d(composite parameter).
		/// </summary>
		private CompositeCurveSegment GetSegment(double inParameter, out double outParentParameter, out double outScale)
		{
			// Floor picks the segment, then the index is clamped, so parameters below 0 use the
			// first segment and those at or past Count use the last, with local outside [0, 1].
			// Example: three segments and parameter 3.0 give index 2 and local 1.0, the end of the
			// last segment.
			int index = (int)Math.Floor(inParameter);
			if (index < 0) index = 0;
			if (index > segments.Count - 1) index = segments.Count - 1;
			double local = inParameter - index;
			CompositeCurveSegment segment = segments[index];
			Curve parent = segment.ParentCurve;
			double span = parent.Te - parent.Ts;
			if (segment.SameSens)
			{
				outParentParameter = parent.Ts + local * span;
				outScale = span;
			}
			else
			{
				outParentParameter = parent.Te - local * span;
				// Negative because the parent parameter falls as the composite parameter rises.
				outScale = -span;
			}
			return segment;
		}

		#endregion

		#region GetInformations
		
		/// GetInformations ///

		public override bool GetInformations(StringBuilder inStringBuilder)
		{
			// Writes only the title line and always reports success.
			inStringBuilder.Append(Resources.CompositeCurve_Title);
			inStringBuilder.Append(Environment.NewLine);
			return true;
		}
		
		#endregion

		#region Copy
		
		/// CopyAbsolute ///

		public override Curve CopyAbsolute(Frame inFrame) { return new CompositeCurve(this, inFrame); }

		#endregion

		#region ISimilar, IEquatable
		
		/// IsSimilar ///

		public override bool IsSimilar(object inOther)
		{
			CompositeCurve vOtherCurve = inOther as CompositeCurve;
			if (vOtherCurve == null)
				return false;

			// Segments are compared by similarity, not identity, before the base state.
			if (!Editable.AreSimilar(this.segments, vOtherCurve.segments))
				return false;

			return base.IsSimilar(vOtherCurve);
		}


		/// IEquatable ///

		public bool Equals(CompositeCurve other)
		{
			if (other == null)
				return false;
			// Segments must be the same objects in the same order, not just similar.
			if (!EqualsExtension.ListReferenceEquals(segments, other.segments))
				return false;
			return base.Equals(other);
		}
		

		/// Equalise ///

		public override bool Equalise(object inOther)
		{
			CompositeCurve vOtherCurve = inOther as CompositeCurve;
			if (vOtherCurve == null)
				return false;

			bool vRet = false;

			// Adopting through the Segments property records undo/redo and leaves both curves
			// holding the same list object. The non-short-circuit | lets base.Equalise run even
			// when the segments already changed.
			if (!EqualsExtension.ListReferenceEquals(segments, vOtherCurve.segments))
				{ Segments = vOtherCurve.segments;  vRet = true; }

			return vRet | base.Equalise(inOther);
		}
		
		#endregion
		#region IReplaceable
		
		/// Replace ///

		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			CompositeCurve vOtherCurve = inOther as CompositeCurve;
			if (vOtherCurve == null)
				return false;

			// Only checks the type; the segment list is left to the base replacement.
			return base.Replace(vOtherCurve, inInfos);
		}


		/// ReplaceReference ///

		public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
		{
			// inInfos.Replace rewrites the list and installs it through SetSegments; | keeps the
			// base reference replacement running regardless.
			bool vRet = inInfos.Replace<CompositeCurveSegment>(this, this.segments, inOld, inNew, 
				delegate(List<CompositeCurveSegment> v, bool b) { this.SetSegments(v, b); });

			return vRet | base.ReplaceReference(inOld, inNew, inInfos);
		}
		
		#endregion
		#region IDeclareKnownType
		
		/// GetKnownType ///

		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// Feeds the KnownType attribute with every type the application's known-object factory
			// reports.
			return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
		}


		/// IDeclareKnownType.GetTypeIdentifier / GetInstanciateKnownObjectDelegate / GetKnownTypes ///

		public override Guid GetTypeIdentifier() { return CompositeCurve.TypeIdentifier; }
		/// <summary>
		/// Factories for a blank instance and for one read from an IReader.
		/// </summary>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() 
			{ return delegate() { return new CompositeCurve(); }; }
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() 
			{ return delegate(IReader reader) { return new CompositeCurve(reader); }; }
		public override Type[] GetKnownTypes() { return new Type[] { typeof(CompositeCurve) }; }

		#endregion
		#region ICloningable
		
		/// Clone ///

		public override object Clone() { return new CompositeCurve(this); }

		#endregion
		#region ICopyable
		
		/// Copy ///

		public override object Copy(CopyingInfos inInfos) { return new CompositeCurve(this, inInfos); }

		#endregion
		#region Serialization/Deserialization

		/// Serialization ///

		protected override Int64 WriteRaw(IWriter inWriter)
		{
			// Base data is written first, then the segment addresses; the returned count sums
			// both, and the order must match ReadRaw.
			Int64 vRet = base.WriteRaw(inWriter);
			vRet += inWriter.WriteAddresses("Segments", segments);
			return vRet;
		}


		/// Deserialization ///

		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			// Reads in the same order as WriteRaw.
			inReader.ReadAddresses<CompositeCurveSegment>("Segments", this, l => segments = l, (i,r) => segments[i] = r);
		}

		#endregion
		#endregion
	}
}
