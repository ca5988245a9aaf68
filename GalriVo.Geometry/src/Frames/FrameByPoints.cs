/*
 * Builds a coordinate frame from six referenced points. The first three define a plane. The fourth
 * and fifth, projected into that plane, give the X direction. The sixth, projected onto that X
 * axis, gives the origin. Two flags can flip X and Z. Each point is stored as an
 * IPointProviderReference plus a ProvidedPointType that selects which absolute point MakeGeometry
 * reads from it. Setters route changes through SetReference or SetValue with property-and-geometry
 * flags. GetByReferenceItems tags referenced items with property names that
 * NotifyReferenceableChanged later matches to ask for a rebuild. WriteRaw writes values in the
 * order and under the names that ReadRaw and the reader constructor read them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;

using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.Types;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;

using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Macros;

namespace GalriVo.Geometry.Frames
{
	/// <summary>
	/// A frame, relative to the absolute frame, representing a set of rotations, translation
	/// or mirror computed from 6 points, with options to reverse the resulting X and/or Z axis.
	/// </summary>
	[DataContract]
	[KnownType(nameof(GetKnownType))]
	public class FrameByPoints : ConstructionFrame, IEquatable<FrameByPoints>
	{
		/// <summary>
		/// Changing a point, a point type or a flag is reported as both a property change and a
		/// geometry change, so the frame is rebuilt.
		/// </summary>
		private const PropertyModifications FirstPointPM = PropertyModifications.Properties | PropertyModifications.Geometry;
		private const PropertyModifications SecondPointPM = PropertyModifications.Properties | PropertyModifications.Geometry;
		private const PropertyModifications ThirdPointPM = PropertyModifications.Properties | PropertyModifications.Geometry;
		private const PropertyModifications FourthPointPM = PropertyModifications.Properties | PropertyModifications.Geometry;
		private const PropertyModifications FifthPointPM = PropertyModifications.Properties | PropertyModifications.Geometry;
		private const PropertyModifications SixthPointPM = PropertyModifications.Properties | PropertyModifications.Geometry;
		/// <summary>
		/// The two flag constants use the same combination as the point constants. Each point
		/// constant is also handed to ReadReference and to ByReference, so the same flags accompany
		/// back references to that point.
		/// </summary>
		private const PropertyModifications ReverseXPM = PropertyModifications.Properties | PropertyModifications.Geometry;
		private const PropertyModifications ReverseZPM = PropertyModifications.Properties | PropertyModifications.Geometry;

		#region FirstPoint
		/// <summary>
		/// Null until a reference is assigned. MakeGeometry returns null while this or any of the
		/// other five references is null.
		/// </summary>
		private IPointProviderReference firstPoint;
		/// <summary>
		/// Both attributes keep this property out of attribute-driven mapping. The reference is
		/// persisted only through WriteRaw, ReadRaw and the reader constructor.
		/// </summary>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public IPointProviderReference FirstPoint
		{
			get
			{
				return firstPoint;
			}
			set
			{
				// The public setter always asks for undo handling; call SetFirstPoint with false
				// to change the reference without it.
				SetFirstPoint(value, true);
			}
		}
		public void SetFirstPoint(IPointProviderReference inValue, Boolean inManageUndoRedo)
		{
			// SetReference receives the old and new reference, a callback that stores the new
			// value and raises the change with FirstPointPM, the property name and the undo
			// choice. Whether and when the callback runs is up to SetReference.
			SetReference(firstPoint, inValue, v => { firstPoint = v; OnPropertyChanged(nameof(FirstPoint), FirstPointPM); }, nameof(FirstPoint), FirstPointPM, inManageUndoRedo);
		}
		/// <summary>
		/// Assigns the field directly: no SetReference call, no property-change notification and no
		/// undo record, so nothing here asks for the frame to be rebuilt.
		/// </summary>
		public void SetFirstPointRaw(IPointProviderReference inValue)
		{
			firstPoint = inValue;
		}
		#endregion


		#region FirstPointType
		/// <summary>
		/// Selects which absolute point MakeGeometry asks firstPoint for; starts as
		/// ProvidedPointType.Unknown.
		/// </summary>
		private ProvidedPointType firstPointType;
		public ProvidedPointType FirstPointType
		{
			get
			{
				return firstPointType;
			}
			set
			{
				SetFirstPointType(value, true);
			}
		}
		public void SetFirstPointType(ProvidedPointType inValue, Boolean inManageUndoRedo)
		{
			// SetValue itself is not given FirstPointPM, but the callback raises the change with
			// it, so a new point type is reported as a geometry change like a new reference.
			SetValue(firstPointType, inValue, v => { firstPointType = v; OnPropertyChanged(nameof(FirstPointType), FirstPointPM); }, nameof(FirstPointType), inManageUndoRedo);
		}
		#endregion


		#region SecondPoint
		/// <summary>
		/// Second of the three points that MakeGeometry uses to build the plane.
		/// </summary>
		private IPointProviderReference secondPoint;
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public IPointProviderReference SecondPoint
		{
			get
			{
				return secondPoint;
			}
			set
			{
				SetSecondPoint(value, true);
			}
		}
		public void SetSecondPoint(IPointProviderReference inValue, Boolean inManageUndoRedo)
		{
			// Same pattern as SetFirstPoint, reported with SecondPointPM.
			SetReference(secondPoint, inValue, v => { secondPoint = v; OnPropertyChanged(nameof(SecondPoint), SecondPointPM); }, nameof(SecondPoint), SecondPointPM, inManageUndoRedo);
		}
		public void SetSecondPointRaw(IPointProviderReference inValue)
		{
			secondPoint = inValue;
		}
		#endregion


		#region SecondPointType
		private ProvidedPointType secondPointType;
		public ProvidedPointType SecondPointType
		{
			get
			{
				return secondPointType;
			}
			set
			{
				SetSecondPointType(value, true);
			}
		}
		public void SetSecondPointType(ProvidedPointType inValue, Boolean inManageUndoRedo)
		{
			SetValue(secondPointType, inValue, v => { secondPointType = v; OnPropertyChanged(nameof(SecondPointType), SecondPointPM); }, nameof(SecondPointType), inManageUndoRedo);
		}
		#endregion


		#region ThirdPoint
		/// <summary>
		/// Third plane point.
		/// </summary>
		private IPointProviderReference thirdPoint;
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public IPointProviderReference ThirdPoint
		{
			get
			{
				return thirdPoint;
			}
			set
			{
				SetThirdPoint(value, true);
			}
		}
		public void SetThirdPoint(IPointProviderReference inValue, Boolean inManageUndoRedo)
		{
			SetReference(thirdPoint, inValue, v => { thirdPoint = v; OnPropertyChanged(nameof(ThirdPoint), ThirdPointPM); }, nameof(ThirdPoint), ThirdPointPM, inManageUndoRedo);
		}
		public void SetThirdPointRaw(IPointProviderReference inValue)
		{
			thirdPoint = inValue;
		}
		#endregion


		#region ThirdPointType
		private ProvidedPointType thirdPointType;
		public ProvidedPointType ThirdPointType
		{
			get
			{
				return thirdPointType;
			}
			set
			{
				SetThirdPointType(value, true);
			}
		}
		public void SetThirdPointType(ProvidedPointType inValue, Boolean inManageUndoRedo)
		{
			SetValue(thirdPointType, inValue, v => { thirdPointType = v; OnPropertyChanged(nameof(ThirdPointType), ThirdPointPM); }, nameof(ThirdPointType), inManageUndoRedo);
		}
		#endregion


		#region FourthPoint
		/// <summary>
		/// Fourth point. Its projection into the plane and the fifth point's projection together
		/// define the X axis.
		/// </summary>
		private IPointProviderReference fourthPoint;
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public IPointProviderReference FourthPoint
		{
			get
			{
				return fourthPoint;
			}
			set
			{
				SetFourthPoint(value, true);
			}
		}
		public void SetFourthPoint(IPointProviderReference inValue, Boolean inManageUndoRedo)
		{
			SetReference(fourthPoint, inValue, v => { fourthPoint = v; OnPropertyChanged(nameof(FourthPoint), FourthPointPM); }, nameof(FourthPoint), FourthPointPM, inManageUndoRedo);
		}
		public void SetFourthPointRaw(IPointProviderReference inValue)
		{
			fourthPoint = inValue;
		}
		#endregion


		#region FourthPointType
		private ProvidedPointType fourthPointType;
		public ProvidedPointType FourthPointType
		{
			get
			{
				return fourthPointType;
			}
			set
			{
				SetFourthPointType(value, true);
			}
		}
		public void SetFourthPointType(ProvidedPointType inValue, Boolean inManageUndoRedo)
		{
			SetValue(fourthPointType, inValue, v => { fourthPointType = v; OnPropertyChanged(nameof(FourthPointType), FourthPointPM); }, nameof(FourthPointType), inManageUndoRedo);
		}
		#endregion


		#region FifthPoint
		/// <summary>
		/// Fifth point. Its projection must not coincide with the fourth point's projection, or
		/// MakeGeometry returns null.
		/// </summary>
		private IPointProviderReference fifthPoint;
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public IPointProviderReference FifthPoint
		{
			get
			{
				return fifthPoint;
			}
			set
			{
				SetFifthPoint(value, true);
			}
		}
		public void SetFifthPoint(IPointProviderReference inValue, Boolean inManageUndoRedo)
		{
			SetReference(fifthPoint, inValue, v => { fifthPoint = v; OnPropertyChanged(nameof(FifthPoint), FifthPointPM); }, nameof(FifthPoint), FifthPointPM, inManageUndoRedo);
		}
		public void SetFifthPointRaw(IPointProviderReference inValue)
		{
			fifthPoint = inValue;
		}
		#endregion


		#region FifthPointType
		private ProvidedPointType fifthPointType;
		public ProvidedPointType FifthPointType
		{
			get
			{
				return fifthPointType;
			}
			set
			{
				SetFifthPointType(value, true);
			}
		}
		public void SetFifthPointType(ProvidedPointType inValue, Boolean inManageUndoRedo)
		{
			SetValue(fifthPointType, inValue, v => { fifthPointType = v; OnPropertyChanged(nameof(FifthPointType), FifthPointPM); }, nameof(FifthPointType), inManageUndoRedo);
		}
		#endregion


		#region SixthPoint
		/// <summary>
		/// Sixth point. Its projection onto the X axis becomes the frame's origin.
		/// </summary>
		private IPointProviderReference sixthPoint;
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public IPointProviderReference SixthPoint
		{
			get
			{
				return sixthPoint;
			}
			set
			{
				SetSixthPoint(value, true);
			}
		}
		public void SetSixthPoint(IPointProviderReference inValue, Boolean inManageUndoRedo)
		{
			SetReference(sixthPoint, inValue, v => { sixthPoint = v; OnPropertyChanged(nameof(SixthPoint), SixthPointPM); }, nameof(SixthPoint), SixthPointPM, inManageUndoRedo);
		}
		public void SetSixthPointRaw(IPointProviderReference inValue)
		{
			sixthPoint = inValue;
		}
		#endregion


		#region SixthPointType
		private ProvidedPointType sixthPointType;
		public ProvidedPointType SixthPointType
		{
			get
			{
				return sixthPointType;
			}
			set
			{
				SetSixthPointType(value, true);
			}
		}
		public void SetSixthPointType(ProvidedPointType inValue, Boolean inManageUndoRedo)
		{
			SetValue(sixthPointType, inValue, v => { sixthPointType = v; OnPropertyChanged(nameof(SixthPointType), SixthPointPM); }, nameof(SixthPointType), inManageUndoRedo);
		}
		#endregion


		#region ReverseX
		/// <summary>
		/// When true, MakeGeometry negates the axis direction before using it as X. Y is computed
		/// afterwards from that reversed X, so the flag also affects Y.
		/// </summary>
		private bool reverseX;
		[BooleanParameterType(Name = "FrameByPoints_ReverseX", ResourceType = typeof(Properties.Resources))]
		public bool ReverseX
		{
			get
			{
				return reverseX;
			}
			set
			{
				SetReverseX(value, true);
			}
		}
		public void SetReverseX(bool inValue, Boolean inManageUndoRedo)
		{
			SetValue(reverseX, inValue, v => { reverseX = v; OnPropertyChanged(nameof(ReverseX), ReverseXPM); }, nameof(ReverseX), inManageUndoRedo);
		}
		#endregion


		#region ReverseZ
		/// <summary>
		/// When true, the plane's Vz is negated before it becomes Z. Y is computed afterwards from
		/// it, so Y is affected as well.
		/// </summary>
		private bool reverseZ;
		[BooleanParameterType(Name = "FrameByPoints_ReverseZ", ResourceType = typeof(Properties.Resources))]
		public bool ReverseZ
		{
			get
			{
				return reverseZ;
			}
			set
			{
				SetReverseZ(value, true);
			}
		}
		public void SetReverseZ(bool inValue, Boolean inManageUndoRedo)
		{
			SetValue(reverseZ, inValue, v => { reverseZ = v; OnPropertyChanged(nameof(ReverseZ), ReverseZPM); }, nameof(ReverseZ), inManageUndoRedo);
		}
		#endregion


		#region Constructor / Cloning / Copying / ReadFrom / FromMacroAction
		/// <summary>
		/// A default frame has all six references null and every type Unknown, so it yields no
		/// geometry until all six points are assigned.
		/// </summary>
		public FrameByPoints()
			: base()
		{
			this.firstPoint = null;
			this.secondPoint = null;
			this.thirdPoint = null;
			this.fourthPoint = null;
			this.fifthPoint = null;
			this.sixthPoint = null;
			this.firstPointType = ProvidedPointType.Unknown;
			this.secondPointType = ProvidedPointType.Unknown;
			this.thirdPointType = ProvidedPointType.Unknown;
			this.fourthPointType = ProvidedPointType.Unknown;
			this.fifthPointType = ProvidedPointType.Unknown;
			this.sixthPointType = ProvidedPointType.Unknown;
			this.reverseX = false;
			this.reverseZ = false;
		}

		protected FrameByPoints(IReader inReader)
			: base(inReader)
		{
			// Each reference is read with this frame as owner and its point's flags. The sequence
			// matches WriteRaw: a reference then its type for points one to six, followed by
			// ReverseX and ReverseZ.
			this.firstPoint = inReader.ReadReference<IPointProviderReference>(nameof(FirstPoint), this, FirstPointPM);
			// Each type is stored as a single byte and cast back to the enum.
			this.firstPointType = (ProvidedPointType)inReader.ReadEnumAsByte(nameof(FirstPointType));
			this.secondPoint = inReader.ReadReference<IPointProviderReference>(nameof(SecondPoint), this, SecondPointPM);
			this.secondPointType = (ProvidedPointType)inReader.ReadEnumAsByte(nameof(SecondPointType));
			this.thirdPoint = inReader.ReadReference<IPointProviderReference>(nameof(ThirdPoint), this, ThirdPointPM);
			this.thirdPointType = (ProvidedPointType)inReader.ReadEnumAsByte(nameof(ThirdPointType));
			this.fourthPoint = inReader.ReadReference<IPointProviderReference>(nameof(FourthPoint), this, FourthPointPM);
			this.fourthPointType = (ProvidedPointType)inReader.ReadEnumAsByte(nameof(FourthPointType));
			this.fifthPoint = inReader.ReadReference<IPointProviderReference>(nameof(FifthPoint), this, FifthPointPM);
			this.fifthPointType = (ProvidedPointType)inReader.ReadEnumAsByte(nameof(FifthPointType));
			this.sixthPoint = inReader.ReadReference<IPointProviderReference>(nameof(SixthPoint), this, SixthPointPM);
			this.sixthPointType = (ProvidedPointType)inReader.ReadEnumAsByte(nameof(SixthPointType));
			this.reverseX = inReader.ReadBool(nameof(ReverseX));
			this.reverseZ = inReader.ReadBool(nameof(ReverseZ));
		}

		/// <summary>
		/// Passing null infos selects the clone branch of the next constructor, so each reference
		/// is cloned with the new frame rather than copied.
		/// </summary>
		public FrameByPoints(FrameByPoints inBasicFrameProvider)
			 : this(inBasicFrameProvider, null)
		{ }
		/// <summary>
		/// Base state is copied first by the base constructor. Then the six references are
		/// duplicated one of two ways, and the plain values are assigned.
		/// </summary>
		public FrameByPoints(FrameByPoints inFrameBy3Points, CopyingInfos inInfos)
			: base(inFrameBy3Points, inInfos)
		{
			if (inInfos != null)
			{
				// With copying infos each reference goes through Copy(inInfos); a null reference
				// stays null through the ?. operator.
				this.firstPoint = (IPointProviderReference)inFrameBy3Points.firstPoint?.Copy(inInfos);
				this.secondPoint = (IPointProviderReference)inFrameBy3Points.secondPoint?.Copy(inInfos);
				this.thirdPoint = (IPointProviderReference)inFrameBy3Points.thirdPoint?.Copy(inInfos);
				this.fourthPoint = (IPointProviderReference)inFrameBy3Points.fourthPoint?.Copy(inInfos);
				this.fifthPoint = (IPointProviderReference)inFrameBy3Points.fifthPoint?.Copy(inInfos);
				this.sixthPoint = (IPointProviderReference)inFrameBy3Points.sixthPoint?.Copy(inInfos);
			}
			else
			{
				// Without infos each non-null reference is duplicated through Clone(this), which
				// is given the new frame; null references stay null.
				this.firstPoint = inFrameBy3Points.firstPoint != null ? (IPointProviderReference)inFrameBy3Points.firstPoint.Clone(this) : null;
				this.secondPoint = inFrameBy3Points.secondPoint != null ? (IPointProviderReference)inFrameBy3Points.secondPoint.Clone(this) : null;
				this.thirdPoint = inFrameBy3Points.thirdPoint != null ? (IPointProviderReference)inFrameBy3Points.thirdPoint.Clone(this) : null;
				this.fourthPoint = inFrameBy3Points.fourthPoint != null ? (IPointProviderReference)inFrameBy3Points.fourthPoint.Clone(this) : null;
				this.fifthPoint = inFrameBy3Points.fifthPoint != null ? (IPointProviderReference)inFrameBy3Points.fifthPoint.Clone(this) : null;
				this.sixthPoint = inFrameBy3Points.sixthPoint != null ? (IPointProviderReference)inFrameBy3Points.sixthPoint.Clone(this) : null;
			}
			// Point types and flags are plain values, so both branches share these assignments.
			this.firstPointType = inFrameBy3Points.firstPointType;
			this.secondPointType = inFrameBy3Points.secondPointType;
			this.thirdPointType = inFrameBy3Points.thirdPointType;
			this.fourthPointType = inFrameBy3Points.fourthPointType;
			this.fifthPointType = inFrameBy3Points.fifthPointType;
			this.sixthPointType = inFrameBy3Points.sixthPointType;
			this.reverseX = inFrameBy3Points.reverseX;
			this.reverseZ = inFrameBy3Points.reverseZ;
		}

		public FrameByPoints(IDocument inDocument, FrameByPointsMacroAction inMacroAction)
			: base(inDocument, inMacroAction)
		{
			// reference is reused as the out target for all six lookups. Each ternary reads it
			// right after its own TryCreateReference, and a null identifier short-circuits to
			// null, so an earlier result cannot be picked up by a later point.
			IPointProviderReference reference;
			// A null identifier or a failed lookup leaves that point null, so MakeGeometry returns
			// null until the point is set.
			this.firstPoint = ((inMacroAction.FirstPointIdentifier != null) && inMacroAction.FirstPointIdentifier.TryCreateReference(inDocument, out reference)) ? reference : null;
			this.secondPoint = ((inMacroAction.SecondPointIdentifier != null) && inMacroAction.SecondPointIdentifier.TryCreateReference(inDocument, out reference)) ? reference : null;
			this.thirdPoint = ((inMacroAction.ThirdPointIdentifier != null) && inMacroAction.ThirdPointIdentifier.TryCreateReference(inDocument, out reference)) ? reference : null;
			this.fourthPoint = ((inMacroAction.FourthPointIdentifier != null) && inMacroAction.FourthPointIdentifier.TryCreateReference(inDocument, out reference)) ? reference : null;
			this.fifthPoint = ((inMacroAction.FifthPointIdentifier != null) && inMacroAction.FifthPointIdentifier.TryCreateReference(inDocument, out reference)) ? reference : null;
			this.sixthPoint = ((inMacroAction.SixthPointIdentifier != null) && inMacroAction.SixthPointIdentifier.TryCreateReference(inDocument, out reference)) ? reference : null;
			// Types and flags are taken as they are from the macro action.
			this.firstPointType = inMacroAction.FirstPointType;
			this.secondPointType = inMacroAction.SecondPointType;
			this.thirdPointType = inMacroAction.ThirdPointType;
			this.fourthPointType = inMacroAction.FourthPointType;
			this.fifthPointType = inMacroAction.FifthPointType;
			this.sixthPointType = inMacroAction.SixthPointType;
			this.reverseX = inMacroAction.ReverseX;
			this.reverseZ = inMacroAction.ReverseZ;
		}
		#endregion

		#region MakeGeometry
		/// <summary>
		/// Resolves all six points to absolute positions and builds a plane from the first three.
		/// It projects points four and five into that plane to get the X axis, and projects point
		/// six onto that axis for the origin. Z comes from the plane's Vz and Y from vz ^ vx. Every
		/// failure path returns null instead of throwing.
		/// </summary>
		protected override Frame? MakeGeometry()
		{
			// Any missing reference means no frame rather than an exception; the same holds for
			// the second group of three below.
			if (this.firstPoint == null || this.secondPoint == null || this.thirdPoint == null)
			{
				return null;
			}
			if (this.fourthPoint == null || this.fifthPoint == null || this.sixthPoint == null)
			{
				return null;
			}
			// Each reference is resolved with its own ProvidedPointType, so changing a type or
			// moving a referenced item changes the result.
			Point firstPoint = this.firstPoint.GetAbsolutePoint(firstPointType);
			Point secondPoint = this.secondPoint.GetAbsolutePoint(secondPointType);
			Point thirdPoint = this.thirdPoint.GetAbsolutePoint(thirdPointType);
			Point fourthPoint = this.fourthPoint.GetAbsolutePoint(fourthPointType);
			Point fifthPoint = this.fifthPoint.GetAbsolutePoint(fifthPointType);
			Point sixthPoint = this.sixthPoint.GetAbsolutePoint(sixthPointType);
			Plane plane = default(Plane);
			// When TryMakePlane cannot build a plane from the first three points, no frame is
			// produced.
			if (!Plane.TryMakePlane(firstPoint, secondPoint, thirdPoint, out plane))
			{
				return null;
			}

			// Example: with points one to three spanning the plane z = 0, point four (2,0,5) and
			// point five (5,0,-1) project to (2,0,0) and (5,0,0).
			var projectedPoint4 = plane.FindProjection(fourthPoint);
			var projectedPoint5 = plane.FindProjection(fifthPoint);

			// Points four and five with the same projection leave X with no direction. For
			// example, (2,0,5) and (2,0,-3) on the plane z = 0 both give (2,0,0), so the result is
			// null.
			if (projectedPoint4.CoincidesWith(projectedPoint5))
			{
				return null;
			}

			Axis axis = new Axis(projectedPoint4, projectedPoint5);

			// The flags act on the direction vectors only; the origin below does not depend on
			// them.
			Vector vx = reverseX ? -axis.Vx : axis.Vx;
			Vector vz = reverseZ ? -plane.Vz : plane.Vz;
			// Y is computed from Z and X after both flags have been applied, so either flag can
			// change Y.
			Vector vy = vz ^ vx;

			// Continuing the example, with the axis through (2,0,0) and (5,0,0), point six (3,4,7)
			// projects to (3,0,0), which becomes the origin.
			var projectedPoint6 = axis.FindProjection(sixthPoint);

			// The three vectors are cast to UnitVector and the sixth point's projection is used as
			// the origin.
			return new Frame(projectedPoint6, (UnitVector)vx, (UnitVector)vy, (UnitVector)vz);
		}
		#endregion


		#region GetReferencedItems
		/// <summary>
		/// Yields the base items first, then the items behind each non-null reference in order from
		/// first to sixth; null references contribute nothing.
		/// </summary>
		protected override IEnumerable<IEditable> GetReferencedItems()
		{
			foreach (var item in base.GetReferencedItems())
			{
				yield return item;
			}
			if (firstPoint != null)
			{
				foreach (IEditable contained in firstPoint.ReferencedItems)
				{
					yield return contained;
				}
			}
			if (secondPoint != null)
			{
				foreach (IEditable contained in secondPoint.ReferencedItems)
				{
					yield return contained;
				}
			}
			if (thirdPoint != null)
			{
				foreach (IEditable contained in thirdPoint.ReferencedItems)
				{
					yield return contained;
				}
			}
			if (fourthPoint != null)
			{
				foreach (IEditable contained in fourthPoint.ReferencedItems)
				{
					yield return contained;
				}
			}
			if (fifthPoint != null)
			{
				foreach (IEditable contained in fifthPoint.ReferencedItems)
				{
					yield return contained;
				}
			}
			if (sixthPoint != null)
			{
				foreach (IEditable contained in sixthPoint.ReferencedItems)
				{
					yield return contained;
				}
			}
		}

		/// <summary>
		/// Yields the same items as GetReferencedItems, each wrapped with the name of the property
		/// it came through and that point's flags.
		/// </summary>
		protected override IEnumerable<ByReference> GetByReferenceItems()
		{
			foreach (var item in base.GetByReferenceItems())
			{
				yield return item;
			}
			if (firstPoint != null)
			{
				foreach (IEditable contained in firstPoint.ReferencedItems)
				{
					// The property name stored here is what NotifyReferenceableChanged later
					// matches with IsProperty.
					yield return new ByReference(contained, nameof(FirstPoint), FirstPointPM);
				}
			}
			if (secondPoint != null)
			{
				foreach (IEditable contained in secondPoint.ReferencedItems)
				{
					yield return new ByReference(contained, nameof(SecondPoint), SecondPointPM);
				}
			}
			if (thirdPoint != null)
			{
				foreach (IEditable contained in thirdPoint.ReferencedItems)
				{
					yield return new ByReference(contained, nameof(ThirdPoint), ThirdPointPM);
				}
			}
			if (fourthPoint != null)
			{
				foreach (IEditable contained in fourthPoint.ReferencedItems)
				{
					yield return new ByReference(contained, nameof(FourthPoint), FourthPointPM);
				}
			}
			if (fifthPoint != null)
			{
				foreach (IEditable contained in fifthPoint.ReferencedItems)
				{
					yield return new ByReference(contained, nameof(FifthPoint), FifthPointPM);
				}
			}
			if (sixthPoint != null)
			{
				foreach (IEditable contained in sixthPoint.ReferencedItems)
				{
					yield return new ByReference(contained, nameof(SixthPoint), SixthPointPM);
				}
			}
		}
		#endregion

		#region Unreference
		/// <summary>
		/// Clears each point through its setter, so every clearing goes through SetReference with
		/// the caller's undo choice. base.Unreference runs only after all six are cleared.
		/// </summary>
		public override void Unreference(bool inManageUndoRedo)
		{
			SetFirstPoint(null, inManageUndoRedo);
			SetSecondPoint(null, inManageUndoRedo);
			SetThirdPoint(null, inManageUndoRedo);
			SetFourthPoint(null, inManageUndoRedo);
			SetFifthPoint(null, inManageUndoRedo);
			SetSixthPoint(null, inManageUndoRedo);
			base.Unreference(inManageUndoRedo);
		}
		#endregion

		#region NotifyReferenceableChanged
		/// <summary>
		/// A change carrying the Geometry flag that arrives through any of the six point properties
		/// is answered with Geometry alone, so this frame is rebuilt. Any other change falls
		/// through to base.
		/// </summary>
		public override PropertyModifications NotifyReferenceableChanged(DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications, BackReference inBackReference)
		{
			// These literals must equal the nameof values used in GetByReferenceItems, or geometry
			// changes from that point would fall through to base.
			if (inModifications.Contains(PropertyModifications.Geometry) && inBackReference.IsProperty("FirstPoint"))
			{
				return PropertyModifications.Geometry;
			}
			if (inModifications.Contains(PropertyModifications.Geometry) && inBackReference.IsProperty("SecondPoint"))
			{
				return PropertyModifications.Geometry;
			}
			if (inModifications.Contains(PropertyModifications.Geometry) && inBackReference.IsProperty("ThirdPoint"))
			{
				return PropertyModifications.Geometry;
			}
			if (inModifications.Contains(PropertyModifications.Geometry) && inBackReference.IsProperty("FourthPoint"))
			{
				return PropertyModifications.Geometry;
			}
			if (inModifications.Contains(PropertyModifications.Geometry) && inBackReference.IsProperty("FifthPoint"))
			{
				return PropertyModifications.Geometry;
			}
			if (inModifications.Contains(PropertyModifications.Geometry) && inBackReference.IsProperty("SixthPoint"))
			{
				return PropertyModifications.Geometry;
			}
			// Reached for changes without the Geometry flag, such as a property-only change on
			// FirstPoint, or for changes arriving through a property not listed above.
			return base.NotifyReferenceableChanged(inDeepPropertyChange, inModifications, inBackReference);
		}
		#endregion


		#region Equals
		/// <summary>
		/// A non-FrameByPoints argument becomes null through as, and the typed Equals returns false
		/// for null.
		/// </summary>
		public override bool Equals(object obj)
		{
			return Equals(obj as FrameByPoints);
		}
		#endregion


		#region GetMacroAction
		/// <summary>
		/// Captures the current state in a FrameByPointsMacroAction; the macro constructor above
		/// builds a frame from such an action.
		/// </summary>
		public override IMacroAction GetMacroAction()
		{
			return new FrameByPointsMacroAction(this);
		}
		#endregion


		#region IsSimilar / Equals / Equalise
		#region IsSimilar
		/// <summary>
		/// Compares the six references with Editable.AreSimilar and then the two flags, returning
		/// at the first mismatch before deferring to base.
		/// </summary>
		public override bool IsSimilar(object inOther)
		{
			var castInOther = inOther as FrameByPoints;
			if (castInOther == null)
			{
				return false;
			}
			if (!Editable.AreSimilar(this.firstPoint, castInOther.firstPoint))
			{
				return false;
			}
			if (!Editable.AreSimilar(this.secondPoint, castInOther.secondPoint))
			{
				return false;
			}
			if (!Editable.AreSimilar(this.thirdPoint, castInOther.thirdPoint))
			{
				return false;
			}
			if (!Editable.AreSimilar(this.fourthPoint, castInOther.fourthPoint))
			{
				return false;
			}
			if (!Editable.AreSimilar(this.fifthPoint, castInOther.fifthPoint))
			{
				return false;
			}
			if (!Editable.AreSimilar(this.sixthPoint, castInOther.sixthPoint))
			{
				return false;
			}
			if (this.reverseX != castInOther.reverseX)
			{
				return false;
			}
			if (this.reverseZ != castInOther.reverseZ)
			{
				return false;
			}
			return base.IsSimilar(castInOther);
		}
		#endregion
		#region Equals
		/// <summary>
		/// Exact comparison: references with Object.Equals, so two nulls match, then the six types,
		/// the two flags, and finally base.Equals.
		/// </summary>
		public bool Equals(FrameByPoints other)
		{
			if (other == null)
			{
				return false;
			}
			if (!Object.Equals(this.firstPoint, other.firstPoint))
			{
				return false;
			}
			if (!Object.Equals(this.secondPoint, other.secondPoint))
			{
				return false;
			}
			if (!Object.Equals(this.thirdPoint, other.thirdPoint))
			{
				return false;
			}
			if (!Object.Equals(this.fourthPoint, other.fourthPoint))
			{
				return false;
			}
			if (!Object.Equals(this.fifthPoint, other.fifthPoint))
			{
				return false;
			}
			if (!Object.Equals(this.sixthPoint, other.sixthPoint))
			{
				return false;
			}
			if (this.firstPointType != other.firstPointType)
			{
				return false;
			}
			if (this.secondPointType != other.secondPointType)
			{
				return false;
			}
			if (this.thirdPointType != other.thirdPointType)
			{
				return false;
			}
			if (this.fourthPointType != other.fourthPointType)
			{
				return false;
			}
			if (this.fifthPointType != other.fifthPointType)
			{
				return false;
			}
			if (this.sixthPointType != other.sixthPointType)
			{
				return false;
			}
			if (this.reverseX != other.reverseX)
			{
				return false;
			}
			if (this.reverseZ != other.reverseZ)
			{
				return false;
			}
			return base.Equals(other);
		}
		#endregion
		#region Equalise
		/// <summary>
		/// Copies every differing value from inOther through the public setters, so each change
		/// asks for undo handling and raises its notification. Returns false without changes when
		/// inOther is not a FrameByPoints.
		/// </summary>
		public override bool Equalise(object inOther)
		{
			var castInOther = inOther as FrameByPoints;
			if (castInOther == null)
			{
				return false;
			}
			bool changed = false;
			if (!Object.Equals(this.firstPoint, castInOther.firstPoint))
			{
				// Assigns the other frame's reference object itself, not a copy of it.
				this.FirstPoint = castInOther.firstPoint;
				changed = true;
			}
			if (!Object.Equals(this.secondPoint, castInOther.secondPoint))
			{
				this.SecondPoint = castInOther.secondPoint;
				changed = true;
			}
			if (!Object.Equals(this.thirdPoint, castInOther.thirdPoint))
			{
				this.ThirdPoint = castInOther.thirdPoint;
				changed = true;
			}
			if (!Object.Equals(this.fourthPoint, castInOther.fourthPoint))
			{
				this.FourthPoint = castInOther.fourthPoint;
				changed = true;
			}
			if (!Object.Equals(this.fifthPoint, castInOther.fifthPoint))
			{
				this.FifthPoint = castInOther.fifthPoint;
				changed = true;
			}
			if (!Object.Equals(this.sixthPoint, castInOther.sixthPoint))
			{
				this.SixthPoint = castInOther.sixthPoint;
				changed = true;
			}
			if (this.firstPointType != castInOther.firstPointType)
			{
				this.FirstPointType = castInOther.firstPointType;
				changed = true;
			}
			if (this.secondPointType != castInOther.secondPointType)
			{
				this.SecondPointType = castInOther.secondPointType;
				changed = true;
			}
			if (this.thirdPointType != castInOther.thirdPointType)
			{
				this.ThirdPointType = castInOther.thirdPointType;
				changed = true;
			}
			if (this.fourthPointType != castInOther.fourthPointType)
			{
				this.FourthPointType = castInOther.fourthPointType;
				changed = true;
			}
			if (this.fifthPointType != castInOther.fifthPointType)
			{
				this.FifthPointType = castInOther.fifthPointType;
				changed = true;
			}
			if (this.sixthPointType != castInOther.sixthPointType)
			{
				this.SixthPointType = castInOther.sixthPointType;
				changed = true;
			}
			if (this.reverseX != castInOther.reverseX)
			{
				this.ReverseX = castInOther.reverseX;
				changed = true;
			}
			if (this.reverseZ != castInOther.reverseZ)
			{
				this.ReverseZ = castInOther.reverseZ;
				changed = true;
			}
			// The non-short-circuit | makes base.Equalise run even when this class already changed
			// something, and the result is true if either side changed.
			return changed | base.Equalise(inOther);
		}
		#endregion
		#endregion IsSimilar / Equals / Equalise


		#region LocalizedName
		/// <summary>
		/// Display name read from the project's resources; GetLocalizedName returns the same
		/// string.
		/// </summary>
		public static string LocalizedClassName
		{ get { return Properties.Resources.FrameByPoints_FrameByPoints; } }
		protected override string GetLocalizedName()
		{
			return LocalizedClassName;
		}
		#endregion

		#region GetKnownType
		[Preserve]
		private static IEnumerable<System.Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}
		#endregion

		#region MachinableTypeInfo implementation
		/// <summary>
		/// Fixed identifier returned by GetTypeIdentifier for every FrameByPoints.
		/// </summary>
		static readonly Guid TypeIdentifier = new Guid("79D6F5D4-DFE2-42CF-AF5F-BACF8F469969");
		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}
		/// <summary>
		/// Creates a default frame; the next delegate instead runs the reader constructor.
		/// </summary>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new FrameByPoints();
		}
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return reader => new FrameByPoints(reader);
		}
		/// <summary>
		/// Lists only this class; it is separate from GetKnownType, which returns every registered
		/// type.
		/// </summary>
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(FrameByPoints) };
		}
		#endregion

		#region ICloneable Members
		/// <summary>
		/// Goes through the copy constructor with null infos, so references are cloned with the new
		/// frame rather than copied.
		/// </summary>
		public override Object Clone()
		{
			return new FrameByPoints(this);
		}
		#endregion

		#region ICopyable Members
		/// <summary>
		/// Passes inInfos on, so each reference is duplicated through Copy(inInfos).
		/// </summary>
		public override Object Copy(CopyingInfos inInfos)
		{
			return new FrameByPoints(this, inInfos);
		}
		#endregion

		#region IReplaceable Members
		/// <summary>
		/// Each non-null reference of this frame is asked to replace itself from the matching
		/// reference of inOther. Returns false when inOther is not a FrameByPoints.
		/// </summary>
		public override Boolean Replace(Object inOther, ReplacingInfos inInfos)
		{
			FrameByPoints castInOther = inOther as FrameByPoints;
			if (castInOther == null) { return false; }
			Boolean changed = false;
			if (this.firstPoint != null)
			{
				changed |= this.firstPoint.Replace(castInOther.firstPoint, inInfos);
			}
			if (this.secondPoint != null)
			{
				changed |= this.secondPoint.Replace(castInOther.secondPoint, inInfos);
			}
			if (this.thirdPoint != null)
			{
				changed |= this.thirdPoint.Replace(castInOther.thirdPoint, inInfos);
			}
			if (this.fourthPoint != null)
			{
				changed |= this.fourthPoint.Replace(castInOther.fourthPoint, inInfos);
			}
			if (this.fifthPoint != null)
			{
				changed |= this.fifthPoint.Replace(castInOther.fifthPoint, inInfos);
			}
			if (this.sixthPoint != null)
			{
				changed |= this.sixthPoint.Replace(castInOther.sixthPoint, inInfos);
			}
			// | rather than || so base.Replace always runs; the result is true if any reference or
			// base reported a change.
			return changed | base.Replace(castInOther, inInfos);
		}
		#endregion

		#region IO
		/// <summary>
		/// Returns the length reported by base plus every write. The order is reference then type
		/// for each point, followed by ReverseX and ReverseZ, which both read paths follow.
		/// </summary>
		protected override Int64 WriteRaw(IWriter inWriter)
		{
			Int64 length = base.WriteRaw(inWriter);
			// These literals equal the nameof values used by the reader constructor, so the names
			// written and read match.
			length += inWriter.WriteReference("FirstPoint", firstPoint);
			// Each type is stored as one byte.
			length += inWriter.WriteEnumAsByte<ProvidedPointType>("FirstPointType", (Byte)firstPointType);
			length += inWriter.WriteReference("SecondPoint", secondPoint);
			length += inWriter.WriteEnumAsByte<ProvidedPointType>("SecondPointType", (Byte)secondPointType);
			length += inWriter.WriteReference("ThirdPoint", thirdPoint);
			length += inWriter.WriteEnumAsByte<ProvidedPointType>("ThirdPointType", (Byte)thirdPointType);
			length += inWriter.WriteReference("FourthPoint", fourthPoint);
			length += inWriter.WriteEnumAsByte<ProvidedPointType>("FourthPointType", (Byte)fourthPointType);
			length += inWriter.WriteReference("FifthPoint", fifthPoint);
			length += inWriter.WriteEnumAsByte<ProvidedPointType>("FifthPointType", (Byte)fifthPointType);
			length += inWriter.WriteReference("SixthPoint", sixthPoint);
			length += inWriter.WriteEnumAsByte<ProvidedPointType>("SixthPointType", (Byte)sixthPointType);
			length += inWriter.WriteBool(nameof(ReverseX), this.reverseX);
			length += inWriter.WriteBool(nameof(ReverseZ), this.reverseZ);
			return length;
		}

		/// <summary>
		/// Restores fields directly rather than through setters, so no notifications or undo
		/// records are produced. Base state is read first, matching WriteRaw.
		/// </summary>
		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			firstPoint = inReader.ReadReference<IPointProviderReference>("FirstPoint", this, FirstPointPM);
			firstPointType = (ProvidedPointType)inReader.ReadEnumAsByte("FirstPointType");
			secondPoint = inReader.ReadReference<IPointProviderReference>("SecondPoint", this, SecondPointPM);
			secondPointType = (ProvidedPointType)inReader.ReadEnumAsByte("SecondPointType");
			thirdPoint = inReader.ReadReference<IPointProviderReference>("ThirdPoint", this, ThirdPointPM);
			thirdPointType = (ProvidedPointType)inReader.ReadEnumAsByte("ThirdPointType");
			fourthPoint = inReader.ReadReference<IPointProviderReference>("FourthPoint", this, FourthPointPM);
			fourthPointType = (ProvidedPointType)inReader.ReadEnumAsByte("FourthPointType");
			fifthPoint = inReader.ReadReference<IPointProviderReference>("FifthPoint", this, FifthPointPM);
			fifthPointType = (ProvidedPointType)inReader.ReadEnumAsByte("FifthPointType");
			sixthPoint = inReader.ReadReference<IPointProviderReference>("SixthPoint", this, SixthPointPM);
			sixthPointType = (ProvidedPointType)inReader.ReadEnumAsByte("SixthPointType");
			this.reverseX = inReader.ReadBool(nameof(ReverseX));
			this.reverseZ = inReader.ReadBool(nameof(ReverseZ));
		}
		#endregion IO
	}

}
