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
	/// <summary>
	/// A curve built from an ordered list of segments; the list may be null and may hold null
	/// entries, which are skipped when traversed.
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public class CompositeCurve : Curve, IEquatable<CompositeCurve>
	{
		#region Constant(s)

		/// <summary>
		/// Persisted type identifier; changing it breaks reading of stored data.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("031F52E6-6813-434E-B3DF-A29A38E2C79F");


		private const PropertyModifications SegmentsPM = PropertyModifications.OtherBase;

		#endregion
		#region Field(s)

		private List<CompositeCurveSegment> segments;

		#endregion
		#region Propertie(s)
		
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public List<CompositeCurveSegment> Segments
		{
			get { return segments; }
			set { this.SetSegments(value, true); }
		}
		/// <summary>
		/// The segments are stored as addresses, so the list holds references to separate segment
		/// objects.
		/// </summary>
		public void SetSegments(List<CompositeCurveSegment> inValue, bool inManageUndoRedo)
			{ VegaSetPropertyHelper.SetAddresses(this, segments, inValue, 
				delegate(List<CompositeCurveSegment> v) { this.segments = v;  this.OnPropertyChanged("Segments", SegmentsPM); }, "Segments", inManageUndoRedo); }
		public void SetSegmentsRaw(List<CompositeCurveSegment> inValue) { segments = inValue; }

		#region Reference(s) access
		[DataMember]
		public int[] SegmentsIds
		{
			// Data-contract form of Segments; null stays null and the setter leaves the current
			// list untouched on null.
			get { return (segments != null ? ReferenceableExtensions.ToRefIds(segments) : null); }
			set
			{
				if (value == null)
					return;
				// Pre-sized so that index assignments from the resolve callback land in place,
				// possibly after the ids are resolved.
				this.segments = ListExtensions.NewList<CompositeCurveSegment>(value.Length);
				ResolveAddresses(value, segments, 
					delegate(int i, IReferenceable r) { segments[i] = (CompositeCurveSegment)r; }, "Segments");
			}
		}
		#endregion

		/// <summary>
		/// Replaces one entry in place; inIndix must be within the current list, and the list must
		/// not be null.
		/// </summary>
		public void SetSegment(int inIndix, CompositeCurveSegment inCompositeCurveSegment, bool inManageUndoRedo)
			{ VegaSetPropertyHelper.SetAddress(this, segments[inIndix], inCompositeCurveSegment, 
				delegate(CompositeCurveSegment v) { this.segments[inIndix] = v;  this.OnPropertyChanged("Segments", SegmentsPM); }, "Segments", inManageUndoRedo); }
		public void SetSegmentRaw(int inIndix, CompositeCurveSegment inCompositeCurveSegment) { segments[inIndix] = inCompositeCurveSegment; }

		#endregion
		#region Constructor(s)/Destructor(Finalize)

		/// <summary>
		/// The segment list starts null; GetPolyline, ComputeBox and CopyAbsolute need it set
		/// first.
		/// </summary>
		public CompositeCurve()
			: base(Range1D.Unit)
		{
			this.segments = null;
		}

		protected CompositeCurve(IReader inReader)
			: base(inReader)
		{
			inReader.ReadAddresses<CompositeCurveSegment>("Segments", this, l => segments = l, (i,r) => segments[i] = r);
		}

		public CompositeCurve(CompositeCurve inCompositeCurve)
			: this(inCompositeCurve, (CopyingInfos)null)
		{ }

		public CompositeCurve(CompositeCurve inCompositeCurve, CopyingInfos inInfos)
			: base(inCompositeCurve, inInfos)
		{
			// With copying infos each segment is copied through them; without, the new list is a
			// fresh list that shares the same segment objects.
			if (inInfos != null)
				this.segments = inCompositeCurve.segments != null ? inInfos.Copy(inCompositeCurve.segments) : null;
			else
				this.segments = inCompositeCurve.segments != null ? new List<CompositeCurveSegment>(inCompositeCurve.segments) : null;
		}
		
		/// <summary>
		/// Runs the plain copy first, then replaces its shared list with segments each copied into
		/// inFrame.
		/// </summary>
		private CompositeCurve(CompositeCurve inCompositeCurve, Frame inFrame)
			: this(inCompositeCurve, (CopyingInfos)null)
		{
			// Throws if the source has no segment list.
			this.segments = new List<CompositeCurveSegment>(inCompositeCurve.segments.Count);
			for (int i = 0; i < inCompositeCurve.segments.Count; i++)
				this.segments.Add(inCompositeCurve.segments[i].CopyAbsolute(inFrame));
		}

		#endregion
		#region Method(s)

		public override bool Equals(object obj) { return Equals(obj as CompositeCurve); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		#region Reference(s)

		/// Unreference ///

		public override void Unreference(bool inManageUndoRedo)
		{
			this.SetSegments(null, inManageUndoRedo);
			base.Unreference(inManageUndoRedo);
		}


		/// GetReferencedItems ///

		protected override IEnumerable<IEditable> GetReferencedItems()
		{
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
			// Segment polylines are appended in list order, so the result follows the segments'
			// order; null when every segment is null or gives no polyline.
			PolylineCurve vPolyline = null;
			for (int i = 0; i < segments.Count; i++)
			{
				CompositeCurveSegment vCurveElem = segments[i];
				if (vCurveElem == null)
					continue;
				
				PolylineCurve vElemPolyline = vCurveElem.GetPolyline(inLinearTolerance, inAngularTolerance, inEval);
				if (vElemPolyline == null)
					continue;
				
				// The first polyline is reused as the accumulator, so it is modified by the later
				// AddRange calls.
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
			// Each segment widens the same box; with no segments the box is left as passed in.
			for (int i = 0; i < segments.Count; i++)
			{
				CompositeCurveSegment vCurveElem = segments[i];
				if (vCurveElem == null)
					continue;
				
				vCurveElem.ComputeBox(inFrame, inLinearTolerance, inAngularTolerance, ref inBox);
			}
		}
		
		#endregion

		#region GetInformations
		
		/// GetInformations ///

		public override bool GetInformations(StringBuilder inStringBuilder)
		{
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

			// Similarity compares segments by content; Equals below compares them by identity.
			if (!Editable.AreSimilar(this.segments, vOtherCurve.segments))
				return false;

			return base.IsSimilar(vOtherCurve);
		}


		/// IEquatable ///

		public bool Equals(CompositeCurve other)
		{
			if (other == null)
				return false;
			// Equality requires the same segment instances in the same order.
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

			// Assigns inOther's list object itself, so both curves then share one list.
			if (!EqualsExtension.ListReferenceEquals(segments, vOtherCurve.segments))
				{ Segments = vOtherCurve.segments;  vRet = true; }

			// Non-short-circuit OR so the base equalise always runs.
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

			return base.Replace(vOtherCurve, inInfos);
		}


		/// ReplaceReference ///

		public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
		{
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
			return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
		}


		/// IDeclareKnownType.GetTypeIdentifier / GetInstanciateKnownObjectDelegate / GetKnownTypes ///

		public override Guid GetTypeIdentifier() { return CompositeCurve.TypeIdentifier; }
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
			Int64 vRet = base.WriteRaw(inWriter);
			// Must stay after the base fields to match ReadRaw and the reader constructor.
			vRet += inWriter.WriteAddresses("Segments", segments);
			return vRet;
		}


		/// Deserialization ///

		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			inReader.ReadAddresses<CompositeCurveSegment>("Segments", this, l => segments = l, (i,r) => segments[i] = r);
		}

		#endregion
		#endregion
	}
}
