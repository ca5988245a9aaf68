/*
 * Computes a construction point by projecting another point onto either an axis or a plane, with
 * projectionType choosing the target and the three type enums choosing which variant of each
 * provided geometry is resolved. References and values change through setters that pass the old
 * and new value, a storing callback and the undo flag to SetReference or SetValue, while the Raw
 * setters assign the field alone. WriteRaw, ReadRaw and the reader constructor handle the same
 * seven fields in the same order, after the base data. GetReferencedItems and GetByReferenceItems
 * expose the referenced items, and NotifyReferenceableChanged passes a geometry change of the
 * original point on as a geometry change of this point.
 */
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
using GalriVo.Geometry.Scenes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Points
{
	/// <summary>
	/// A point in the projection of another point over an axis or plane.
	/// </summary>
	[DebuggerDisplay("ProjectedPoint")]
	[DataContract]
	[KnownType("GetKnownType")]
	public class ProjectedPoint : ConstructionPoint, IEquatable<ProjectedPoint>
	{
		// ----------------------------------------------------
		// Variables and constants
		// ----------------------------------------------------

		private const PropertyModifications OriginalPointPM = PropertyModifications.Base;								// Property Modifications when changing OriginalPoint property
		/// <summary>
		/// Like OriginalPointPM, the axis and plane constants are Base; each is used both in the
		/// change notification and in the ByReference entries built for that property.
		/// </summary>
		private const PropertyModifications ProjectionAxisPM = PropertyModifications.Base;								// Property Modifications when changing ProjectionAxis property
		private const PropertyModifications ProjectionPlanePM = PropertyModifications.Base;								// Property Modifications when changing ProjectionPlane property

		/// <summary>
		/// The point being projected; while it is null MakeGeometry returns null whatever the other
		/// fields hold.
		/// </summary>
		private IPointProviderReference originalPoint;
		/// <summary>
		/// Passed to GetAbsolutePoint to pick which variant of the provided point is projected.
		/// </summary>
		private ProvidedPointType originalPointType;

		/// <summary>
		/// The axis and plane references are both kept whatever projectionType is, so switching the
		/// type does not drop the other target.
		/// </summary>
		private IAxisProviderReference projectionAxis;
		private ProvidedAxisType projectionAxisType;
		private IPlaneProviderReference projectionPlane;
		private ProvidedPlaneType projectionPlaneType;

		/// <summary>
		/// Selects the branch of MakeGeometry; the parameterless constructor starts it at Axis.
		/// </summary>
		private PointProjectionType projectionType;


		// ----------------------------------------------------
		// Properties
		// ----------------------------------------------------

		/// <summary>
		/// Gets or sets the original point of the projection. Will return null if no reference is set.
		/// </summary>
		[IgnoreDataMember, IgnoreEntityFramework]
		public IPointProviderReference OriginalPoint
		{
			get { return this.originalPoint; }
			// The property setter always passes true, so assignments through the property go
			// through the undo-aware path.
			set { this.SetOriginalPoint(value, true); }
		}
		/// <summary>
		/// The callback stores the new reference and raises OriginalPoint with OriginalPointPM;
		/// inManageUndoRedo is forwarded unchanged to SetReference.
		/// </summary>
		public void SetOriginalPoint(IPointProviderReference inValue, bool inManageUndoRedo)
		{
			this.SetReference(this.originalPoint, inValue, v => { this.originalPoint = v; this.OnPropertyChanged(nameof(this.OriginalPoint), ProjectedPoint.OriginalPointPM); }, nameof(this.OriginalPoint), ProjectedPoint.OriginalPointPM, inManageUndoRedo);
		}
		/// <summary>
		/// Assigns the field only: no SetReference call and no OnPropertyChanged from this class.
		/// </summary>
		public void SetOriginalPointRaw(IPointProviderReference inValue)
		{
			this.originalPoint = inValue;
		}
		
		/// <summary>
		/// Gets or sets the type of the original point.
		/// </summary>
		public ProvidedPointType OriginalPointType
		{
			get { return this.originalPointType; }
			set { this.SetOriginalPointType(value, true); }
		}
		public void SetOriginalPointType(ProvidedPointType inValue, bool inManageUndoRedo)
		{
			// SetValue gets no flags argument, so the OriginalPointPM flags reach listeners only
			// through the callback's OnPropertyChanged.
			this.SetValue(this.originalPointType, inValue, v => { this.originalPointType = v; this.OnPropertyChanged(nameof(this.OriginalPointType), ProjectedPoint.OriginalPointPM); }, nameof(this.OriginalPointType), inManageUndoRedo);
		}
		
		/// <summary>
		/// Gets or sets the projection axis to which compute the projection.
		/// </summary>
		[IgnoreDataMember, IgnoreEntityFramework]
		public IAxisProviderReference ProjectionAxis
		{
			get { return this.projectionAxis; }
			set { this.SetProjectionAxis(value, true); }
		}
		/// <summary>
		/// Direct field assignment with no notification, like SetOriginalPointRaw.
		/// </summary>
		public void SetProjectionAxisRaw(IAxisProviderReference inValue)
		{
			this.projectionAxis = inValue;
		}
		public void SetProjectionAxis(IAxisProviderReference inValue, bool inManageUndoRedo)
		{
			// Same pattern as SetOriginalPoint, with ProjectionAxisPM and the ProjectionAxis name.
			this.SetReference(this.projectionAxis, inValue, v => { this.projectionAxis = v; this.OnPropertyChanged(nameof(this.ProjectionAxis), ProjectedPoint.ProjectionAxisPM); }, nameof(this.ProjectionAxis), ProjectedPoint.ProjectionAxisPM, inManageUndoRedo);
		}
		
		/// <summary>
		/// Gets or sets the projection axis type to which compute the projection.
		/// </summary>
		public ProvidedAxisType ProjectionAxisType
		{
			get { return this.projectionAxisType; }
			set { this.SetProjectionAxisType(value, true); }
		}
		public void SetProjectionAxisType(ProvidedAxisType inValue, bool inManageUndoRedo)
		{
			this.SetValue(this.projectionAxisType, inValue, v => { this.projectionAxisType = v; this.OnPropertyChanged(nameof(this.ProjectionAxisType), ProjectedPoint.ProjectionAxisPM); }, nameof(this.ProjectionAxisType), inManageUndoRedo);
		}
		
		/// <summary>
		/// Gets or sets the projection plane to which compute the projection.
		/// </summary>
		[IgnoreDataMember, IgnoreEntityFramework]
		public IPlaneProviderReference ProjectionPlane
		{
			get { return this.projectionPlane; }
			set { this.SetProjectionPlane(value, true); }
		}
		/// <summary>
		/// This overload takes a plane reference and stores it in projectionPlane without
		/// notification.
		/// </summary>
		public void SetProjectionAxisRaw(IPlaneProviderReference inValue)
		{
			this.projectionPlane = inValue;
		}
		public void SetProjectionPlane(IPlaneProviderReference inValue, bool inManageUndoRedo)
		{
			// Same pattern as SetOriginalPoint, with ProjectionPlanePM and the ProjectionPlane
			// name.
			this.SetReference(this.projectionPlane, inValue, v => { this.projectionPlane = v; this.OnPropertyChanged(nameof(this.ProjectionPlane), ProjectedPoint.ProjectionPlanePM); }, nameof(this.ProjectionPlane), ProjectedPoint.ProjectionPlanePM, inManageUndoRedo);
		}
		
		/// <summary>
		/// Gets or sets the projection plane type to which compute the projection.
		/// </summary>
		public ProvidedPlaneType ProjectionPlaneType
		{
			get { return this.projectionPlaneType; }
			set { this.SetProjectionPlaneType(value, true); }
		}
		public void SetProjectionPlaneType(ProvidedPlaneType inValue, bool inManageUndoRedo)
		{
			this.SetValue(this.projectionPlaneType, inValue, v => { this.projectionPlaneType = v; this.OnPropertyChanged(nameof(this.ProjectionPlaneType), ProjectedPoint.ProjectionPlanePM); }, nameof(this.ProjectionPlaneType), inManageUndoRedo);
		}
		
		/// <summary>Gets or sets the PointProjectionType of the Point.</summary>
		[DataMember(EmitDefaultValue = false), DefaultValue(GalriVo.Geometry.Meshes.LodMode.None)]
		[EnumByteParameterType(Name = "PointProjectionType", ResourceType = typeof(Properties.Resources), Prompt = "MaterialModel_Prompt", EnumType = typeof(PointProjectionType))]
		public PointProjectionType ProjectionType { get { return this.projectionType; } set { this.SetProjectionType(value, true); } }
		public void SetProjectionType(PointProjectionType inValue, bool inManageUndoRedo)
		{
			// A change of projection type is notified with the same Base flags the references use.
			this.SetValue(this.projectionType, inValue, v => { this.projectionType = v; this.OnPropertyChanged(nameof(this.ProjectionType), PropertyModifications.Base); }, nameof(this.ProjectionType), inManageUndoRedo);
		}

		// ----------------------------------------------------
		// Constructors and deserializers
		// ----------------------------------------------------

		public ProjectedPoint()
		{
			// A new point has no references and Unknown types, so MakeGeometry returns null until
			// an original point and an axis are set.
			this.originalPoint = null;
			this.originalPointType = ProvidedPointType.Unknown;
			this.projectionType = PointProjectionType.Axis;
			this.projectionAxis = null;
			this.projectionAxisType = ProvidedAxisType.Unknown;
			this.projectionPlane = null;
			this.projectionPlaneType = ProvidedPlaneType.Unknown;
		}

		/// <summary>
		/// Reads the fields in the order WriteRaw writes them: original point, its type, projection
		/// type, axis, axis type, plane, plane type; each reference is read with this point as
		/// owner and Base flags.
		/// </summary>
		protected ProjectedPoint(IReader inReader) : base(inReader)  // Serializer
		{
			this.originalPoint = inReader.ReadReference<IPointProviderReference>("OriginalPoint", this, PropertyModifications.Base);
			this.originalPointType = (ProvidedPointType)inReader.ReadEnumAsByte("OriginalPointType");
			this.projectionType = (PointProjectionType)inReader.ReadEnumAsByte("ProjectionType");
			this.projectionAxis = inReader.ReadReference<IAxisProviderReference>("ProjectionAxis", this, PropertyModifications.Base);
			this.projectionAxisType = (ProvidedAxisType)inReader.ReadEnumAsByte("ProjectionAxisType");
			this.projectionPlane = inReader.ReadReference<IPlaneProviderReference>("ProjectionPlane", this, PropertyModifications.Base);
			this.projectionPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte("ProjectionPlaneType");
		}

		/// <summary>
		/// Passes null infos, which selects the Clone branch of the copying constructor.
		/// </summary>
		public ProjectedPoint(ProjectedPoint inBasicPointProvider) : this(inBasicPointProvider, null)
		{ }

		/// <summary>
		/// With infos each reference is copied through Copy(inInfos); without, Clone(this) is
		/// called with the new point as argument. Null references stay null through the ?.
		/// operator, and the four enum values are copied as they are.
		/// </summary>
		public ProjectedPoint(ProjectedPoint inProjectedPoint, CopyingInfos inInfos) : base(inProjectedPoint, inInfos)
		{
			if (inInfos != null)
			{
				this.originalPoint = (IPointProviderReference)inProjectedPoint.originalPoint?.Copy(inInfos);
				this.projectionAxis = (IAxisProviderReference)inProjectedPoint.projectionAxis?.Copy(inInfos);
				this.projectionPlane = (IPlaneProviderReference)inProjectedPoint.projectionPlane?.Copy(inInfos);
			}
			else
			{
				this.originalPoint = (IPointProviderReference)inProjectedPoint.originalPoint?.Clone(this);
				this.projectionAxis = (IAxisProviderReference)inProjectedPoint.projectionAxis?.Clone(this);
				this.projectionPlane = (IPlaneProviderReference)inProjectedPoint.projectionPlane?.Clone(this);
			}
			this.originalPointType = inProjectedPoint.originalPointType;
			this.projectionAxisType = inProjectedPoint.projectionAxisType;
			this.projectionPlaneType = inProjectedPoint.projectionPlaneType;
			this.projectionType = inProjectedPoint.projectionType;
		}

		public ProjectedPoint(IDocument inDocument, ProjectedPointMacroAction inMacroAction) : base(inDocument, inMacroAction)
		{
			// An absent identifier or one that TryCreateReference cannot resolve in the document
			// leaves the reference null instead of failing.
			if (inMacroAction.OriginalPointIdentifier != null && inMacroAction.OriginalPointIdentifier.TryCreateReference<IPointProviderReference>(inDocument, out var reference))
				this.originalPoint = reference;
			else
				this.originalPoint = null;

			if (inMacroAction.ProjectionAxisIdentifier != null && inMacroAction.ProjectionAxisIdentifier.TryCreateReference<IAxisProviderReference>(inDocument, out var a))
				this.projectionAxis = a;
			else
				this.projectionAxis = null;

			if (inMacroAction.ProjectionPlaneIdentifier != null && inMacroAction.ProjectionPlaneIdentifier.TryCreateReference<IPlaneProviderReference>(inDocument, out var p))
				this.projectionPlane = p;
			else
				this.projectionPlane = null;

			// The enum values are taken from the macro action even when the matching reference did
			// not resolve.
			this.originalPointType = inMacroAction.OriginalPointType;
			this.projectionAxisType = inMacroAction.ProjectionAxisType;
			this.projectionPlaneType = inMacroAction.ProjectionPlaneType;
			this.projectionType = inMacroAction.ProjectionType;
		}


		// ----------------------------------------------------
		// Overrides
		// ----------------------------------------------------

		protected override IEnumerable<IEditable> GetReferencedItems()
		{
			// Yields base items first, then those of the original point, axis and plane; the axis
			// and plane are both included whatever projectionType is.
			foreach (var i in base.GetReferencedItems())
				yield return i;

			if (this.originalPoint != null)
			{
				foreach (var i in this.originalPoint.ReferencedItems)
					yield return i;
			}
			if (this.projectionAxis != null)
			{
				foreach (var i in this.projectionAxis.ReferencedItems)
					yield return i;
			}
			if (this.projectionPlane != null)
			{
				foreach (var i in this.projectionPlane.ReferencedItems)
					yield return i;
			}
		}
		/// <summary>
		/// Same order as GetReferencedItems, but each item is tagged with the property name and
		/// flags, so a later notification can tell which property it came through.
		/// </summary>
		protected override IEnumerable<ByReference> GetByReferenceItems()
		{
			foreach (var i in base.GetByReferenceItems())
				yield return i;

			if (this.originalPoint != null)
			{
				foreach (var i in this.originalPoint.ReferencedItems)
					yield return new ByReference(i, nameof(this.OriginalPoint), ProjectedPoint.OriginalPointPM);
			}
			if (this.projectionAxis != null)
			{
				foreach (var i in this.projectionAxis.ReferencedItems)
					yield return new ByReference(i, nameof(this.ProjectionAxis), ProjectedPoint.ProjectionAxisPM);
			}
			if (this.projectionPlane != null)
			{
				foreach (var i in this.projectionPlane.ReferencedItems)
					yield return new ByReference(i, nameof(this.ProjectionPlane), ProjectedPoint.ProjectionPlanePM);
			}
		}
		/// <summary>
		/// Clears the three references through the notifying setters, so each clearing is announced
		/// and inManageUndoRedo is forwarded, before the base class unreferences.
		/// </summary>
		public override void Unreference(bool inManageUndoRedo)
		{
			this.SetOriginalPoint(null, inManageUndoRedo);
			this.SetProjectionAxis(null, inManageUndoRedo);
			this.SetProjectionPlane(null, inManageUndoRedo);

			base.Unreference(inManageUndoRedo);
		}
		public override PropertyModifications NotifyReferenceableChanged(DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications, BackReference inBackReference)
		{
			// Every Geometry bit must be set in inModifications. Example: a Geometry|Base change
			// arriving through OriginalPoint returns just Geometry without calling the base; the
			// same change through ProjectionAxis goes to the base implementation.
			if (((inModifications & PropertyModifications.Geometry) == PropertyModifications.Geometry) && inBackReference.IsProperty(nameof(this.OriginalPoint)))
			{
				return PropertyModifications.Geometry;
			}
			return base.NotifyReferenceableChanged(inDeepPropertyChange, inModifications, inBackReference);
		}
		/// <summary>
		/// Returns null when the original point is missing, when the selected target is missing, or
		/// for any projection type other than Axis and Plane. Example: with projectionType Plane
		/// and projectionPlane null the result is null even if an axis is set.
		/// </summary>
		protected override Point? MakeGeometry()
		{
			if (this.originalPoint == null)
				return null;

			switch (this.projectionType)
			{
				case PointProjectionType.Axis:
					if (this.projectionAxis == null)
						return null;

					// Resolves the absolute axis with projectionAxisType and the absolute original
					// point with originalPointType, then asks the axis for the projection of that
					// point.
					return this.projectionAxis.GetAbsoluteAxis(this.projectionAxisType).FindProjection(this.originalPoint.GetAbsolutePoint(this.originalPointType));

				case PointProjectionType.Plane:
					if (this.projectionPlane == null)
						return null;

					// Same as the axis branch, using the absolute plane chosen by
					// projectionPlaneType.
					return this.projectionPlane.GetAbsolutePlane(this.projectionPlaneType).FindProjection(this.originalPoint.GetAbsolutePoint(this.originalPointType));

				default:
					return null;
			}
		}
		public override bool Equals(object obj)
		{
			// A non-ProjectedPoint becomes null through as, and the typed Equals returns false for
			// null.
			return this.Equals(obj as ProjectedPoint);
		}
		public override IMacroAction GetMacroAction()
		{
			// Captures this point in a macro action; the constructor taking a
			// ProjectedPointMacroAction rebuilds a point from one.
			return new ProjectedPointMacroAction(this);
		}
		/// <summary>
		/// Compares the references with Editable.AreSimilar and compares projectionType; the three
		/// type enums are not compared here, so the base decides once those checks pass.
		/// </summary>
		public override bool IsSimilar(object inOther)
		{
			if (!(inOther is ProjectedPoint other))
				return false;

			if (!Editable.AreSimilar(this.originalPoint, other.originalPoint))
				return false;
			if (this.projectionType != other.projectionType)
				return false;
			if (!Editable.AreSimilar(this.projectionAxis, other.projectionAxis))
				return false;
			if (!Editable.AreSimilar(this.projectionPlane, other.projectionPlane))
				return false;

			return base.IsSimilar(other);
		}
		/// <summary>
		/// Stricter than IsSimilar: references are compared with object.Equals and all four enum
		/// values must match before the base comparison.
		/// </summary>
		public bool Equals(ProjectedPoint other)
		{
			if (other == null)
				return false;

			if (!object.Equals(this.originalPoint, other.originalPoint))
				return false;
			if (this.originalPointType != other.originalPointType)
				return false;
			if (this.projectionType != other.projectionType)
				return false;

			if (!object.Equals(this.projectionAxis, other.projectionAxis))
				return false;
			if (this.projectionAxisType != other.projectionAxisType)
				return false;
			if (!object.Equals(this.projectionPlane, other.projectionPlane))
				return false;
			if (this.projectionPlaneType != other.projectionPlaneType)
				return false;

			return base.Equals(other);
		}
		/// <summary>
		/// Each differing field is copied from the other point through its public property, so
		/// every change goes through the undo-aware setter and raises its notification; the
		/// reference objects of the other point are assigned as they are.
		/// </summary>
		public override bool Equalise(object inOther)
		{
			if (!(inOther is ProjectedPoint other))
				return false;

			bool modifications = false;

			if (!object.Equals(this.originalPoint, other.originalPoint))
			{
				this.OriginalPoint = other.originalPoint;
				modifications = true;
			}
			if (this.originalPointType != other.originalPointType)
			{
				this.OriginalPointType = other.originalPointType;
				modifications = true;
			}
			if (this.projectionType != other.projectionType)
			{
				this.ProjectionType = other.projectionType;
				modifications = true;
			}
			if (!object.Equals(this.projectionAxis, other.projectionAxis))
			{
				this.ProjectionAxis = other.projectionAxis;
				modifications = true;
			}
			if (this.projectionAxisType != other.projectionAxisType)
			{
				this.ProjectionAxisType = other.projectionAxisType;
				modifications = true;
			}
			if (!object.Equals(this.projectionPlane, other.projectionPlane))
			{
				this.ProjectionPlane = other.projectionPlane;
				modifications = true;
			}
			if (this.projectionPlaneType != other.projectionPlaneType)
			{
				this.ProjectionPlaneType = other.projectionPlaneType;
				modifications = true;
			}

			// The non-short-circuit | makes base.Equalise run even when a field here already
			// changed.
			return modifications | base.Equalise(inOther);
		}


		// ----------------------------------------------------
		// SceneObject overrides
		// ----------------------------------------------------

		public static string LocalizedClassName { get { return Properties.Resources.ProjectedPoint_ProjectedPoint; } }
		protected override string GetLocalizedName()
		{
			// The localized name comes from the static LocalizedClassName resource.
			return ProjectedPoint.LocalizedClassName;
		}
		protected override string GetImageResourceName()
		{
			// Resource name of the image, looked up in the assembly returned by
			// GetResourceAssembly.
			return "GalriVo.Geometry.Images.construction.points.projection";
		}
		protected override Assembly GetResourceAssembly()
		{
			return typeof(ProjectedPoint).GetTypeInfo().Assembly;
		}


		// ----------------------------------------------------
		// Methods
		// ----------------------------------------------------

		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// Called through the KnownType attribute so data contract serialization sees every
			// type registered in the current known object factory.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}
		private static readonly Guid TypeIdentifier = new Guid("2FCEA251-E760-41C2-AA8F-779570DD5501");
		/// <summary>
		/// Returns the same fixed Guid for every instance, identifying the type rather than the
		/// object.
		/// </summary>
		public override Guid GetTypeIdentifier()
		{
			return ProjectedPoint.TypeIdentifier;
		}
		/// <summary>
		/// Factory for an empty point; the reader factory below uses the serializing constructor.
		/// </summary>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => { return new ProjectedPoint(); };
		}
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return (IReader reader) => { return new ProjectedPoint(reader); };
		}
		public override Type[] GetKnownTypes()
		{
			return new[] { typeof(ProjectedPoint) };
		}
		public override object Clone()
		{
			// Clone takes the null-infos path, so references are cloned with this new point as
			// argument.
			return new ProjectedPoint(this);
		}
		public override object Copy(CopyingInfos inInfos)
		{
			// Copy passes the infos on, so references are copied through Copy(inInfos).
			return new ProjectedPoint(this, inInfos);
		}
		/// <summary>
		/// Only non-null local references are asked to replace themselves with the other point's
		/// matching reference; a null local reference is skipped and the enum fields are left as
		/// they are.
		/// </summary>
		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			if (!(inOther is ProjectedPoint basic))
				return false;

			bool modifications = false;

			if (this.originalPoint != null)
				modifications |= this.originalPoint.Replace(basic.originalPoint, inInfos);

			if (this.projectionAxis != null)
				modifications |= this.projectionAxis.Replace(basic.projectionAxis, inInfos);

			if (this.projectionPlane != null)
				modifications |= this.projectionPlane.Replace(basic.projectionPlane, inInfos);

			// | keeps base.Replace running whatever the earlier results were.
			return modifications | base.Replace(basic, inInfos);
		}
		/// <summary>
		/// Writes the base data first, then the seven fields in the order ReadRaw and the reader
		/// constructor read them, and returns the running total of written lengths.
		/// </summary>
		protected override long WriteRaw(IWriter inWriter)
		{
			long contentLength = base.WriteRaw(inWriter);

			contentLength += inWriter.WriteReference("OriginalPoint", this.originalPoint);
			contentLength += inWriter.WriteEnumAsByte<ProvidedPointType>("OriginalPointType", (byte)this.originalPointType);
			contentLength += inWriter.WriteEnumAsByte<PointProjectionType>("ProjectionType", (byte)this.projectionType);
			contentLength += inWriter.WriteReference("ProjectionAxis", this.projectionAxis);
			contentLength += inWriter.WriteEnumAsByte<ProvidedAxisType>("ProjectionAxisType", (byte)this.projectionAxisType);
			contentLength += inWriter.WriteReference("ProjectionPlane", this.projectionPlane);
			contentLength += inWriter.WriteEnumAsByte<ProvidedAxisType>("ProjectionPlaneType", (byte)this.projectionPlaneType);

			return contentLength;
		}
		/// <summary>
		/// Reads the base data first, then mirrors the field order of WriteRaw, assigning fields
		/// directly without notifications.
		/// </summary>
		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);

			this.originalPoint = inReader.ReadReference<IPointProviderReference>("OriginalPoint", this, PropertyModifications.Base);
			this.originalPointType = (ProvidedPointType)inReader.ReadEnumAsByte("OriginalPointType");
			this.projectionType = (PointProjectionType)inReader.ReadEnumAsByte("ProjectionType");
			this.projectionAxis = inReader.ReadReference<IAxisProviderReference>("ProjectionAxis", this, PropertyModifications.Base);
			this.projectionAxisType = (ProvidedAxisType)inReader.ReadEnumAsByte("ProjectionAxisType");
			this.projectionPlane = inReader.ReadReference<IPlaneProviderReference>("ProjectionPlane", this, PropertyModifications.Base);
			this.projectionPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte("ProjectionPlaneType");
		}
	}
}
