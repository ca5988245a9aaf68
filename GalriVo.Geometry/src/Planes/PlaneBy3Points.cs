using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.Planes
{
	/// <summary>
	/// A construction plane defined by three points
	/// </summary>
	[DebuggerDisplay("PlaneBy3Points")]
	[DataContract]
	[KnownType("GetKnownType")]
	public class PlaneBy3Points : ConstructionPlane, IEquatable<PlaneBy3Points>
	{
		#region constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		public PlaneBy3Points()
		{
			firstPoint = null;
			secondPoint = null;
			thirdPoint = null;
			firstPointType = ProvidedPointType.Unknown;
			secondPointType = ProvidedPointType.Unknown;
			thirdPointType = ProvidedPointType.Unknown;
		}

		/// <summary>
		/// Read constructor
		/// </summary>
		/// <param name="inReader"></param>
		protected PlaneBy3Points(IReader inReader) : base(inReader)
		{
			// The read order here must match the write order in WriteRaw: each reference followed
			// by its point type, first to third. Changing one side without the other misreads the
			// stream.
			firstPoint = inReader.ReadReference<IPointProviderReference>("FirstPoint", this, FirstPointPM);
			// The point types are stored as a single byte, so ProvidedPointType values must fit in
			// 0 to 255.
			firstPointType = (ProvidedPointType) inReader.ReadEnumAsByte("FirstPointType");
			secondPoint = inReader.ReadReference<IPointProviderReference>("SecondPoint", this, SecondPointPM);
			secondPointType = (ProvidedPointType) inReader.ReadEnumAsByte("SecondPointType");
			thirdPoint = inReader.ReadReference<IPointProviderReference>("ThirdPoint", this, ThirdPointPM);
			thirdPointType = (ProvidedPointType) inReader.ReadEnumAsByte("ThirdPointType");
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="inBasicPlaneProvider"></param>
		public PlaneBy3Points(PlaneBy3Points inBasicPlaneProvider) : this(inBasicPlaneProvider, null)
		{}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="inPlaneBy3Points"></param>
		/// <param name="inInfos"></param>
		public PlaneBy3Points(PlaneBy3Points inPlaneBy3Points, CopyingInfos inInfos) : base(inPlaneBy3Points, inInfos)
		{
			// With copying infos the references go through ICopyable.Copy so they can be remapped
			// as part of a larger copy; without them each reference is cloned with this plane as
			// its new owner.
			if (inInfos != null)
			{
				firstPoint = inPlaneBy3Points.firstPoint != null ? (IPointProviderReference)inPlaneBy3Points.firstPoint.Copy(inInfos) : null;
				secondPoint = inPlaneBy3Points.secondPoint != null ? (IPointProviderReference)inPlaneBy3Points.secondPoint.Copy(inInfos) : null;
				thirdPoint = inPlaneBy3Points.thirdPoint != null ? (IPointProviderReference)inPlaneBy3Points.thirdPoint.Copy(inInfos) : null;
			}
			else
			{
				firstPoint = inPlaneBy3Points.firstPoint != null ? (IPointProviderReference) inPlaneBy3Points.firstPoint.Clone(this) : null;
				secondPoint = inPlaneBy3Points.secondPoint != null ? (IPointProviderReference) inPlaneBy3Points.secondPoint.Clone(this) : null;
				thirdPoint = inPlaneBy3Points.thirdPoint != null ? (IPointProviderReference) inPlaneBy3Points.thirdPoint.Clone(this) : null;
			}
			// Point types are plain enum values and are copied as they are in both branches.
			firstPointType = inPlaneBy3Points.firstPointType;
			secondPointType = inPlaneBy3Points.secondPointType;
			thirdPointType = inPlaneBy3Points.thirdPointType;
		}

		/// <summary>
		/// Constructor for a scene object macro action
		/// </summary>
		/// <param name="inDocument"></param>
		/// <param name="inMacroAction"></param>
		public PlaneBy3Points(IDocument inDocument, PlaneBy3PointsMacroAction inMacroAction) : base(inDocument, inMacroAction)
		{
			// A missing identifier, or one that cannot be resolved in the target document, leaves
			// that point null instead of failing, so the plane is created but produces no geometry
			// until the point is set.
			IPointProviderReference newItem;
			if (inMacroAction.FirstPointIdentifier != null)
			{
				if (inMacroAction.FirstPointIdentifier.TryCreateReference(inDocument, out newItem))
				{
					firstPoint = newItem;
				}
				else
				{
					firstPoint = null;
				}
			}
			else
			{
				firstPoint = null;
			}
			if (inMacroAction.SecondPointIdentifier != null)
			{
				if (inMacroAction.SecondPointIdentifier.TryCreateReference(inDocument, out newItem))
				{
					secondPoint = newItem;
				}
				else
				{
					secondPoint = null;
				}
			}
			else
			{
				secondPoint = null;
			}
			if (inMacroAction.ThirdPointIdentifier != null)
			{
				if (inMacroAction.ThirdPointIdentifier.TryCreateReference(inDocument, out newItem))
				{
					thirdPoint = newItem;
				}
				else
				{
					thirdPoint = null;
				}
			}
			else
			{
				thirdPoint = null;
			}
			// Point types are taken from the macro action regardless of whether their references
			// resolved.
			firstPointType = inMacroAction.FirstPointType;
			secondPointType = inMacroAction.SecondPointType;
			thirdPointType = inMacroAction.ThirdPointType;
		}

		#endregion

		#region methods

		/// <summary>
		/// Make the geometry for this object
		/// </summary>
		/// <returns>The made geometry or null if the geometry is there but couldn't be created</returns>
		protected override Nullable<BoundedPlane> MakeGeometry()
		{
			// Check if the points are not wrapped correctly
			if (firstPoint == null || secondPoint == null || thirdPoint == null)
			{
				return null;
			}
			Point tLocation1 = firstPoint.GetAbsolutePoint(firstPointType);
			Point tLocation2 = secondPoint.GetAbsolutePoint(secondPointType);
			Point tLocation3 = thirdPoint.GetAbsolutePoint(thirdPointType);
			Plane tPlane;
			// TryMakePlane fails when no single plane can be built from the points, such as
			// coincident or collinear picks; the object then has no geometry rather than a
			// degenerate one.
			if (Plane.TryMakePlane(tLocation1, tLocation2, tLocation3, out tPlane))
			{
				// Extent is only computed when empty, so once set it is kept across rebuilds;
				// moving a point later changes the plane but not its bounds. Clearing Extent
				// forces a fresh fit to the three points.
				if (Extent.IsEmpty)
				{
					var tExtent = Range2D.Empty;
					// Each point is mapped into the plane's own 2D frame and the range grows to
					// enclose it. For example, relative points (0,0), (4,0) and (1,3) give an
					// extent from (0,0) to (4,3).
					Point2D tRelativeLocation = tPlane.Frame.ToRelative2D(tLocation1);
					tExtent.Extend(tRelativeLocation);
					tRelativeLocation = tPlane.Frame.ToRelative2D(tLocation2);
					tExtent.Extend(tRelativeLocation);
					tRelativeLocation = tPlane.Frame.ToRelative2D(tLocation3);
					tExtent.Extend(tRelativeLocation);
					Extent = tExtent;
				}
				return new BoundedPlane(tPlane, Extent);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Enumerate all referenced items, their owned items and the owned parameter expression
		/// </summary>
		/// <returns></returns>
		protected override IEnumerable<IEditable> GetReferencedItems()
		{
			// Get all the children from the base object
			foreach (IEditable tReferencedItem in base.GetReferencedItems())
			{
				yield return tReferencedItem;
			}
			// Get the first point reference and its targets if any
			if (firstPoint != null)
			{
				foreach (var tReferencedItem in firstPoint.ReferencedItems)
				{
					yield return tReferencedItem;
				}
			}
			// Get the second point reference and its targets if any
			if (secondPoint != null)
			{
				foreach (var tReferencedItem in secondPoint.ReferencedItems)
				{
					yield return tReferencedItem;
				}
			}
			// Get the third point reference and its targets if any
			if (thirdPoint != null)
			{
				foreach (var tReferencedItem in thirdPoint.ReferencedItems)
				{
					yield return tReferencedItem;
				}
			}
		}

		// Enumerating back references
		protected override IEnumerable<ByReference> GetByReferenceItems()
		{
			foreach (var tByReference in base.GetByReferenceItems())
			{
				yield return tByReference;
			}
			// Get the first point reference and its targets if any
			if (firstPoint != null)
			{
				foreach (var tReferencedItem in firstPoint.ReferencedItems)
				{
					yield return new ByReference(tReferencedItem, "FirstPoint", FirstPointPM);
				}
			}
			// Get the second point reference and its targets if any
			if (secondPoint != null)
			{
				foreach (var tReferencedItem in secondPoint.ReferencedItems)
				{
					yield return new ByReference(tReferencedItem, "SecondPoint", SecondPointPM);
				}
			}
			// Get the third point reference and its targets if any
			if (thirdPoint != null)
			{
				foreach (var tReferencedItem in thirdPoint.ReferencedItems)
				{
					yield return new ByReference(tReferencedItem, "ThirdPoint", ThirdPointPM);
				}
			}
		}

		/// <summary>
		/// Unreference pointing objects from this object
		/// </summary>
		public override void Unreference(bool inManageUndoRedo)
		{
			// Point references are cleared through the undo-aware setters before the base is
			// unreferenced, so the detachment can be undone when inManageUndoRedo is true.
			SetFirstPoint(null, inManageUndoRedo);
			SetSecondPoint(null, inManageUndoRedo);
			SetThirdPoint(null, inManageUndoRedo);
			base.Unreference(inManageUndoRedo);
		}

		/// <summary>
		/// Notify referencable items of a change
		/// </summary>
		/// <param name="inDeepPropertyChange"></param>
		/// <param name="inModifications"></param>
		/// <param name="inBackReference">The back reference that this message was passed through</param>
		/// <returns>Any additional changes that were made</returns>
		public override PropertyModifications NotifyReferenceableChanged(DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications, BackReference inBackReference)
		{
			// If this message applies to the first point, we must update and call to reevaluate the extent
			if (inModifications.Contains(PropertyModifications.DeepValue) && inBackReference.IsProperty("FirstPoint"))
			{
				return PropertyModifications.DeepValue;
			}
			// If this message applies to the second point, we must update and call to reevaluate the extent
			else if (inModifications.Contains(PropertyModifications.DeepValue) && inBackReference.IsProperty("SecondPoint"))
			{
				return PropertyModifications.DeepValue;
			}
			// If this message applies to the third point, we must update and call to reevaluate the extent
			else if (inModifications.Contains(PropertyModifications.DeepValue) && inBackReference.IsProperty("ThirdPoint"))
			{
				return PropertyModifications.DeepValue;
			}
			else
			{
				return base.NotifyReferenceableChanged(inDeepPropertyChange, inModifications, inBackReference);
			}
		}

		/// <summary>
		/// Determine equality to another object
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as PlaneBy3Points);
		}

		/// <summary>
		/// Get the document macro action which will allow this item to be wholy shared between documents.
		/// </summary>
		/// <returns></returns>
		public override IMacroAction GetMacroAction()
		{
			return new PlaneBy3PointsMacroAction(this);
		}

		/// <summary>
		/// Determine similarity to another object
		/// </summary>
		/// <param name="inOther"></param>
		/// <returns></returns>
		public override bool IsSimilar(object inOther)
		{
			var tReal = inOther as PlaneBy3Points;
			if (tReal == null)
			{
				return false;
			}
			// Similarity compares only the point references, not the point types; the types are
			// checked only by Equals.
			if (!Editable.AreSimilar(firstPoint, tReal.firstPoint))
			{
				return false;
			}
			if (!Editable.AreSimilar(secondPoint, tReal.secondPoint))
			{
				return false;
			}
			if (!Editable.AreSimilar(thirdPoint, tReal.thirdPoint))
			{
				return false;
			}
			return base.IsSimilar(tReal);
		}

		/// <summary>
		/// Determine equality to another object
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool Equals(PlaneBy3Points other)
		{
			if (other == null)
			{
				return false;
			}
			// Equality covers references and point types, then the base state; a null argument or
			// one of another type is never equal.
			if (!Equals(firstPoint, other.firstPoint))
			{
				return false;
			}
			if (!Equals(secondPoint, other.secondPoint))
			{
				return false;
			}
			if (!Equals(thirdPoint, other.thirdPoint))
			{
				return false;
			}
			if (firstPointType != other.firstPointType)
			{
				return false;
			}
			if (secondPointType != other.secondPointType)
			{
				return false;
			}
			if (thirdPointType != other.thirdPointType)
			{
				return false;
			}
			return base.Equals(other);
		}

		/// <summary>
		/// Equalise with another object
		/// </summary>
		/// <param name="inOther"></param>
		public override bool Equalise(object inOther)
		{
			// Verify that the other object is the right one
			var tReal = inOther as PlaneBy3Points;
			if (tReal == null)
			{
				return false;
			}
			var tReturn = false;
			// Compare the first point
			if (!Equals(firstPoint, tReal.firstPoint))
			{
				FirstPoint = tReal.firstPoint;
				tReturn = true;
			}
			// Compare the second point
			if (!Equals(secondPoint, tReal.secondPoint))
			{
				SecondPoint = tReal.secondPoint;
				tReturn = true;
			}
			// Compare the third point
			if (!Equals(thirdPoint, tReal.thirdPoint))
			{
				ThirdPoint = tReal.thirdPoint;
				tReturn = true;
			}
			// Compare the first point type
			if (firstPointType != tReal.firstPointType)
			{
				FirstPointType = tReal.firstPointType;
				tReturn = true;
			}
			// Compare the second point type
			if (secondPointType != tReal.secondPointType)
			{
				SecondPointType = tReal.secondPointType;
				tReturn = true;
			}
			// Compare the third point type
			if (thirdPointType != tReal.thirdPointType)
			{
				ThirdPointType = tReal.thirdPointType;
				tReturn = true;
			}
			// The non-short-circuit | makes sure the base equalisation always runs even when this
			// level already changed something.
			return tReturn | base.Equalise(inOther);
		}

		/// <summary>
		/// Get the localized name of the class
		/// </summary>
		/// <returns></returns>
		protected override string GetLocalizedName()
		{
			return LocalizedClassName;
		}

		/// <summary>
		/// Get a known objects for use in deserialization
		/// </summary>
		/// <returns></returns>
		// ReSharper disable once UnusedMember.Local
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// Deserialization accepts every type the application's known-object factory reports,
			// not only this class.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		/// <summary>
		/// Gets the type identifier for this object
		/// </summary>
		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		/// <summary>
		/// Get the delegate that instanciates an known object with only an ID
		/// </summary>
		/// <returns></returns>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new PlaneBy3Points();
		}

		/// <summary>
		/// Get the delegate that instanciates an known object from a reader
		/// </summary>
		/// <returns></returns>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return reader => new PlaneBy3Points(reader);
		}

		/// <summary>
		/// Get the known types for this object
		/// </summary>
		/// <returns></returns>
		public override Type[] GetKnownTypes()
		{
			return new[]
	               {
		               typeof(PlaneBy3Points)
	               };
		}

		/// <summary>
		/// Perform a deep copy of this object
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			return new PlaneBy3Points(this);
		}

		/// <summary>
		/// Perform a deep copy of this object with copying infos
		/// </summary>
		/// <returns></returns>
		public override object Copy(CopyingInfos inInfos)
		{
			return new PlaneBy3Points(this, inInfos);
		}

		/// <summary>
		/// Replace the content of an existing object with the content of another
		/// </summary>
		/// <param name="inOther"></param>
		/// <param name="inInfos"></param>
		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			var tSource = inOther as PlaneBy3Points;
			if (tSource == null)
			{
				return false;
			}
			var tReplaced = false;
			// Only existing references are replaced in place; a null local point stays null even
			// when the source has one.
			if (firstPoint != null)
			{
				tReplaced |= firstPoint.Replace(tSource.firstPoint, inInfos);
			}
			if (secondPoint != null)
			{
				tReplaced |= secondPoint.Replace(tSource.secondPoint, inInfos);
			}
			if (thirdPoint != null)
			{
				tReplaced |= thirdPoint.Replace(tSource.thirdPoint, inInfos);
			}
			// | rather than || keeps the base replacement running regardless of the result here.
			return tReplaced | base.Replace(tSource, inInfos);
		}

		/// <summary>
		/// Write the object
		/// </summary>
		/// <param name="inWriter"></param>
		protected override long WriteRaw(IWriter inWriter)
		{
			// Base data is written first so that ReadRaw and the read constructor can consume it
			// before the point fields.
			var tWritten = base.WriteRaw(inWriter);
			tWritten += inWriter.WriteReference("FirstPoint", firstPoint);
			tWritten += inWriter.WriteEnumAsByte<ProvidedPointType>("FirstPointType", (byte) firstPointType);
			tWritten += inWriter.WriteReference("SecondPoint", secondPoint);
			tWritten += inWriter.WriteEnumAsByte<ProvidedPointType>("SecondPointType", (byte) secondPointType);
			tWritten += inWriter.WriteReference("ThirdPoint", thirdPoint);
			tWritten += inWriter.WriteEnumAsByte<ProvidedPointType>("ThirdPointType", (byte) thirdPointType);
			return tWritten;
		}

		/// <summary>
		/// Do the actual reading of a object
		/// </summary>
		/// <param name="inReader"></param>
		protected override void ReadRaw(IReader inReader)
		{
			// Same field order as WriteRaw and the read constructor; the three must stay in step.
			base.ReadRaw(inReader);
			firstPoint = inReader.ReadReference<IPointProviderReference>("FirstPoint", this, FirstPointPM);
			firstPointType = (ProvidedPointType) inReader.ReadEnumAsByte("FirstPointType");
			secondPoint = inReader.ReadReference<IPointProviderReference>("SecondPoint", this, SecondPointPM);
			secondPointType = (ProvidedPointType) inReader.ReadEnumAsByte("SecondPointType");
			thirdPoint = inReader.ReadReference<IPointProviderReference>("ThirdPoint", this, ThirdPointPM);
			thirdPointType = (ProvidedPointType) inReader.ReadEnumAsByte("ThirdPointType");
		}
		#endregion

		#region fields

		// The type identifier for this object
		private static readonly Guid TypeIdentifier = new Guid("2B04F9FF-9798-4D0E-ACF8-D0F6E9DF66D4");
		// The first point
		private IPointProviderReference firstPoint;
		// The second point
		private IPointProviderReference secondPoint;
		// The third point
		private IPointProviderReference thirdPoint;
		// The first point type
		private ProvidedPointType firstPointType;
		// The second point type
		private ProvidedPointType secondPointType;
		// The third point type
		private ProvidedPointType thirdPointType;
		// The first point modifications
		private const PropertyModifications FirstPointPM = PropertyModifications.Value;
		// The second point modifications
		private const PropertyModifications SecondPointPM = PropertyModifications.Value;
		// The third point modifications
		private const PropertyModifications ThirdPointPM = PropertyModifications.Value;
		#endregion

		#region properties

		/// <summary>
		/// The first point
		/// </summary>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public IPointProviderReference FirstPoint
		{
			get { return firstPoint; }
			set { SetFirstPoint(value, true); }
		}

		/// <summary>
		/// Set the <see cref="FirstPoint"/> property.
		/// </summary>
		/// <param name="inValue"></param>
		/// <param name="inManageUndoRedo"></param>
		public void SetFirstPoint(IPointProviderReference inValue, bool inManageUndoRedo)
		{
			// SetReference records the change for undo when asked and hands the new value to the
			// delegate, which stores it and raises the change notification.
			SetReference(firstPoint, inValue,
							delegate (IPointProviderReference v)
							{
								firstPoint = v;
								OnPropertyChanged("FirstPoint", PropertyModifications.Value);
							}, "FirstPoint", PropertyModifications.Value, inManageUndoRedo);
		}

		/// <summary>
		/// Set the <see cref="FirstPoint"/> property raw.
		/// </summary>
		/// <param name="inValue"></param>
		public void SetFirstPointRaw(IPointProviderReference inValue)
		{
			firstPoint = inValue;
		}

		/// <summary>
		/// The second point
		/// </summary>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public IPointProviderReference SecondPoint
		{
			get { return secondPoint; }
			set { SetSecondPoint(value, true); }
		}

		/// <summary>
		/// Set the <see cref="SecondPoint"/> property.
		/// </summary>
		/// <param name="inValue"></param>
		/// <param name="inManageUndoRedo"></param>
		public void SetSecondPoint(IPointProviderReference inValue, bool inManageUndoRedo)
		{
			SetReference(secondPoint, inValue,
							delegate (IPointProviderReference v)
							{
								secondPoint = v;
								OnPropertyChanged("SecondPoint", PropertyModifications.Value);
							}, "SecondPoint", PropertyModifications.Value, inManageUndoRedo);
		}

		/// <summary>
		/// Set the <see cref="SecondPoint"/> property raw.
		/// </summary>
		/// <param name="inValue"></param>
		public void SetSecondPointRaw(IPointProviderReference inValue)
		{
			secondPoint = inValue;
		}

		/// <summary>
		/// The third point
		/// </summary>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public IPointProviderReference ThirdPoint
		{
			get { return thirdPoint; }
			set { SetThirdPoint(value, true); }
		}

		/// <summary>
		/// Set the <see cref="ThirdPoint"/> property.
		/// </summary>
		/// <param name="inValue"></param>
		/// <param name="inManageUndoRedo"></param>
		public void SetThirdPoint(IPointProviderReference inValue, bool inManageUndoRedo)
		{
			SetReference(thirdPoint, inValue,
							delegate (IPointProviderReference v)
							{
								thirdPoint = v;
								OnPropertyChanged("ThirdPoint", PropertyModifications.Value);
							}, "ThirdPoint", PropertyModifications.Value, inManageUndoRedo);
		}

		/// <summary>
		/// Set the <see cref="ThirdPoint"/> property raw.
		/// </summary>
		/// <param name="inValue"></param>
		public void SetThirdPointRaw(IPointProviderReference inValue)
		{
			thirdPoint = inValue;
		}

		/// <summary>
		/// Get or set the first point type that has to be used
		/// </summary>
		public ProvidedPointType FirstPointType
		{
			get { return firstPointType; }
			set { SetFirstPointType(value, true); }
		}

		/// <summary>
		/// Set the <see cref="FirstPointType"/> property.
		/// </summary>
		/// <param name="inValue"></param>
		/// <param name="inManageUndoRedo"></param>
		public void SetFirstPointType(ProvidedPointType inValue, bool inManageUndoRedo)
		{
			// SetValue handles undo for the point type; the delegate stores the value and raises
			// its notification.
			SetValue(firstPointType, inValue,
							delegate (ProvidedPointType v)
							{
								firstPointType = v;
								OnPropertyChanged("FirstPointType", PropertyModifications.Value);
							}, "FirstPointType", inManageUndoRedo);
		}

		/// <summary>
		/// Get or set the second point type that has to be used
		/// </summary>
		public ProvidedPointType SecondPointType
		{
			get { return secondPointType; }
			set { SetSecondPointType(value, true); }
		}

		/// <summary>
		/// Set the <see cref="SecondPointType"/> property.
		/// </summary>
		/// <param name="inValue"></param>
		/// <param name="inManageUndoRedo"></param>
		public void SetSecondPointType(ProvidedPointType inValue, bool inManageUndoRedo)
		{
			SetValue(secondPointType, inValue,
							delegate (ProvidedPointType v)
							{
								secondPointType = v;
								OnPropertyChanged("SecondPointType", PropertyModifications.Value);
							}, "SecondPointType", inManageUndoRedo);
		}

		/// <summary>
		/// Get or set the third point type that has to be used
		/// </summary>
		public ProvidedPointType ThirdPointType
		{
			get { return thirdPointType; }
			set { SetThirdPointType(value, true); }
		}

		/// <summary>
		/// Set the <see cref="ThirdPointType"/> property.
		/// </summary>
		/// <param name="inValue"></param>
		/// <param name="inManageUndoRedo"></param>
		public void SetThirdPointType(ProvidedPointType inValue, bool inManageUndoRedo)
		{
			SetValue(thirdPointType, inValue,
							delegate (ProvidedPointType v)
							{
								thirdPointType = v;
								OnPropertyChanged("ThirdPointType", PropertyModifications.Value);
							}, "ThirdPointType", inManageUndoRedo);
		}
		#endregion
		#region statics

		/// <summary>
		/// Get the localized class name
		/// </summary>
		public static string LocalizedClassName { get { return Properties.Resources.PlaneBy3Points_PlaneBy3Points; } }
		#endregion
	}
}
