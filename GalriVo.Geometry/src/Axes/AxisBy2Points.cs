/*
 * Defines a construction axis that passes through two points, each given by a point-provider
 * reference plus a ProvidedPointType choosing which point of that provider to use. The public
 * setters go through SetReference or SetValue, which can record undo/redo and raise a property
 * change, while the Raw setters only assign the field. MakeGeometry derives the bounded axis from
 * the two absolute points. The referenced-item and back-reference enumerations expose both points
 * to change tracking, and a delete arriving through either point is answered with Delete.
 * Instances convert to and from AxisBy2PointsMacroAction and serialize their fields in a fixed
 * order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using GalriVo.Base;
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
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.Axes {
	[DebuggerDisplay("AxisBy2Points")]
	[DataContract]
	[KnownType("GetKnownType")]
	public class AxisBy2Points : ConstructionAxis, IEquatable<AxisBy2Points> {

		/// <summary>
		/// Both point properties use the Local modification kind, and the same value is passed to
		/// property changes, back references and reads so that they all agree.
		/// </summary>
		private const PropertyModifications FirstPointPM = PropertyModifications.Local;
		private const PropertyModifications SecondPointPM = PropertyModifications.Local;
		
		/// <summary>
		/// Null until a point is set, and also when a macro action's identifier cannot be resolved.
		/// The matching type field selects which point of this provider is used.
		/// </summary>
		private IPointProviderReference firstPoint;
		
		private IPointProviderReference secondPoint;
		
		private ProvidedPointType firstPointType;

		private ProvidedPointType secondPointType;

		#region Properties ///////////////////////////////////////////////

		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public IPointProviderReference FirstPoint {
			get {
				return this.firstPoint;
			}
			set {
				this.SetFirstPoint(value, true);
			}
		}

		/// <summary>
		/// Passes SetReference the current value, the new value and a callback that assigns the
		/// field and raises FirstPoint with FirstPointPM. The property setter always passes true
		/// for inManageUndoRedo.
		/// </summary>
		public void SetFirstPoint(IPointProviderReference inValue, bool inManageUndoRedo) {
			this.SetReference(this.firstPoint, inValue, v =>
								{
									this.firstPoint = v;
									this.OnPropertyChanged("FirstPoint", FirstPointPM);
								},
								"FirstPoint", FirstPointPM,
								inManageUndoRedo);
		}

		/// <summary>
		/// Assigns the field only: no property change is raised and no undo/redo step is recorded.
		/// </summary>
		public void SetFirstPointRaw(IPointProviderReference inValue) {
			this.firstPoint = inValue;
		}
		
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public IPointProviderReference SecondPoint {
			get {
				return this.secondPoint;
			}
			set {
				this.SetSecondPoint(value, true);
			}
		}

		public void SetSecondPoint(IPointProviderReference inValue, bool inManageUndoRedo) {
			this.SetReference(this.secondPoint, inValue, v =>
								{
									this.secondPoint = v;
									this.OnPropertyChanged("SecondPoint", SecondPointPM);
								},
								"SecondPoint", SecondPointPM,
								inManageUndoRedo);
		}
		
		public void SetSecondPointRaw(IPointProviderReference inValue) {
			this.secondPoint = inValue;
		}

		public ProvidedPointType FirstPointType {
			get {
				return this.firstPointType;
			}
			set {
				this.SetFirstPointType(value, true);
			}
		}

		/// <summary>
		/// SetValue receives no modification kind, but the callback still raises the change with
		/// FirstPointPM.
		/// </summary>
		public void SetFirstPointType(ProvidedPointType inValue, bool inManageUndoRedo) {
			this.SetValue(this.firstPointType, inValue, v =>
								{
									this.firstPointType = v;
									this.OnPropertyChanged("FirstPointType", FirstPointPM);
								},
								"FirstPointType",
								inManageUndoRedo);
		}
		
		public ProvidedPointType SecondPointType {
			get {
				return this.secondPointType;
			}
			set {
				this.SetSecondPointType(value, true);
			}
		}

		public void SetSecondPointType(ProvidedPointType inValue, bool inManageUndoRedo) {
			this.SetValue(this.secondPointType, inValue, v =>
								{
									this.secondPointType = v;
									this.OnPropertyChanged("SecondPointType", SecondPointPM);
								},
								"SecondPointType",
								inManageUndoRedo);
		}
			
		#endregion ////////////////////////////////////////////////////////

		/// <summary>
		/// Both points are unset and both types are Unknown, so MakeGeometry returns null until
		/// both points are assigned.
		/// </summary>
		public AxisBy2Points() {
			this.firstPoint = null;
			this.secondPoint = null;

			this.firstPointType = ProvidedPointType.Unknown;
			this.secondPointType = ProvidedPointType.Unknown;

		}
		
		/// <summary>
		/// Reads each reference with this axis and its modification kind, followed by its type, in
		/// the order WriteRaw writes them.
		/// </summary>
		protected AxisBy2Points(IReader inReader)
			: base(inReader) {

			this.firstPoint = inReader.ReadReference<IPointProviderReference>("FirstPoint", this, FirstPointPM);
			this.firstPointType = (ProvidedPointType)inReader.ReadEnumAsByte("FirstPointType");
			
			this.secondPoint = inReader.ReadReference<IPointProviderReference>("SecondPoint", this, SecondPointPM);
			this.secondPointType = (ProvidedPointType)inReader.ReadEnumAsByte("SecondPointType");
			
		}

		public AxisBy2Points(AxisBy2Points inBasicAxisProvider)
			: this(inBasicAxisProvider, null) {

		}
		
		/// <summary>
		/// When inInfos is given, each reference is copied with it; otherwise each reference is
		/// cloned with the new axis passed in. The point types are always copied directly.
		/// </summary>
		public AxisBy2Points(AxisBy2Points inAxisBy3Points, CopyingInfos inInfos)
			: base(inAxisBy3Points, inInfos) {

			if (inInfos != null) {
				this.firstPoint = inAxisBy3Points.firstPoint == null ? null : (IPointProviderReference)inAxisBy3Points.firstPoint.Copy(inInfos);
				this.secondPoint = inAxisBy3Points.secondPoint == null ? null : (IPointProviderReference)inAxisBy3Points.secondPoint.Copy(inInfos);
				
			} else {
				this.firstPoint = inAxisBy3Points.firstPoint == null ? null : (IPointProviderReference)inAxisBy3Points.firstPoint.Clone(this);
				this.secondPoint = inAxisBy3Points.secondPoint == null ? null : (IPointProviderReference)inAxisBy3Points.secondPoint.Clone(this);
				
			}
			this.firstPointType = inAxisBy3Points.firstPointType;
			this.secondPointType = inAxisBy3Points.secondPointType;
			
		}

		/// <summary>
		/// Resolves the action's identifiers against inDocument. A null identifier or a failed
		/// TryCreateReference leaves that point null, and the axis then has no geometry.
		/// </summary>
		public AxisBy2Points(IDocument inDocument, AxisBy2PointsMacroAction inMacroAction)
			: base(inDocument, inMacroAction) {

			if (inMacroAction.FirstPointIdentifier != null &&
			    inMacroAction.FirstPointIdentifier.TryCreateReference(inDocument, out IPointProviderReference firstPointReference))
				this.firstPoint = firstPointReference;
			else
				this.firstPoint = null;

			if (inMacroAction.SecondPointIdentifier != null &&
			    inMacroAction.SecondPointIdentifier.TryCreateReference(inDocument, out IPointProviderReference secondPointReference))
				this.secondPoint = secondPointReference;
			else
				this.secondPoint = null;

			this.firstPointType = inMacroAction.FirstPointType;
			this.secondPointType = inMacroAction.SecondPointType;

		}
		
		/// <summary>
		/// If either reference is missing, or the two absolute points coincide, no axis is
		/// produced. For example, absolute points (0,0,0) and (0,0,0) give null, while (0,0,0) and
		/// (1,0,0) give a BoundedAxis from the first point to the second.
		/// </summary>
		protected override BoundedAxis? MakeGeometry() {

			if (this.firstPoint == null || this.secondPoint == null)
				return null;

			var firstRealPoint = this.firstPoint.GetAbsolutePoint(this.firstPointType);
			var secondRealPoint = this.secondPoint.GetAbsolutePoint(this.secondPointType);
			
			if (firstRealPoint.CoincidesWith(secondRealPoint))
				return null;
			else
				return new BoundedAxis(firstRealPoint, secondRealPoint);
		}

		/// <summary>
		/// Yields the base items first, then the items behind the first point, then those behind
		/// the second, skipping any null reference.
		/// </summary>
		protected override IEnumerable<IEditable> GetReferencedItems() {

			foreach (var item in base.GetReferencedItems())
				yield return item;

			if (this.firstPoint != null)
			foreach (var item in this.firstPoint.ReferencedItems)
				yield return item;

			if (this.secondPoint != null)
			foreach (var item in this.secondPoint.ReferencedItems)
				yield return item;

		}
		
		/// <summary>
		/// Tags each item with the property it came from, so that a later notification's back
		/// reference can be matched by property name in NotifyReferenceableChanged.
		/// </summary>
		protected override IEnumerable<ByReference> GetByReferenceItems() {

			foreach (var item in base.GetByReferenceItems())
				yield return item;

			if (this.firstPoint != null)
			foreach (var item in this.firstPoint.ReferencedItems)
				yield return new ByReference(item, "FirstPoint", FirstPointPM);
			
			if (this.secondPoint != null)
			foreach (var item in this.secondPoint.ReferencedItems)
				yield return new ByReference(item, "SecondPoint", SecondPointPM);
			
		}
		
		/// <summary>
		/// Clears both points through the undo-aware setters before the base class unreferences its
		/// own items.
		/// </summary>
		public override void Unreference(bool inManageUndoRedo) {

			this.SetFirstPoint(null, inManageUndoRedo);
			this.SetSecondPoint(null, inManageUndoRedo);

			base.Unreference(inManageUndoRedo);
			
		}
		
		/// <summary>
		/// A Delete arriving through the FirstPoint or SecondPoint back reference is answered with
		/// Delete instead of being passed on. Any other change, or a change through another
		/// property, goes to the base class.
		/// </summary>
		public override PropertyModifications NotifyReferenceableChanged(DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications, BackReference inBackReference) {
			
			if (inModifications.Contains(PropertyModifications.Delete) && inBackReference.IsProperty("FirstPoint"))
				return PropertyModifications.Delete;

			if (inModifications.Contains(PropertyModifications.Delete) && inBackReference.IsProperty("SecondPoint"))
				return PropertyModifications.Delete;

			return base.NotifyReferenceableChanged(inDeepPropertyChange, inModifications, inBackReference);
		}

		public override bool Equals(object obj) {
			return this.Equals(obj as AxisBy2Points);
		}
		
		public override IMacroAction GetMacroAction() {
			return new AxisBy2PointsMacroAction(this);
		}
        
		/// <summary>
		/// Compares only the point references, using AreSimilar, and ignores the point types,
		/// whereas Equals also compares the types.
		/// </summary>
		public override bool IsSimilar(object inOther) {
			if (!(inOther is AxisBy2Points other))
				return false;
			
			if (!AreSimilar(this.firstPoint, other.firstPoint))
				return false;

			if (!AreSimilar(this.secondPoint, other.secondPoint))
				return false;

			return base.IsSimilar(other);
		}

		/// <summary>
		/// Checks the references with Object.Equals, then both types, then the base state; the
		/// first difference found returns false.
		/// </summary>
		public bool Equals(AxisBy2Points other) {

			if (other == null)
				return false;

			if (!Object.Equals(this.firstPoint, other.firstPoint))
				return false;

			if (!Object.Equals(this.secondPoint, other.secondPoint))
				return false;

			if (this.firstPointType != other.firstPointType)
				return false;

			if (this.secondPointType != other.secondPointType)
				return false;

			return base.Equals(other);
		}

		/// <summary>
		/// Changes are made through the public properties, so each one goes through the
		/// undo-managed setters. The non-short-circuit | makes base.Equalise run even when this
		/// level already changed something.
		/// </summary>
		public override bool Equalise(object inOther) {

			if (!(inOther is AxisBy2Points other))
				return false;

			var anyChanges = false;

			if (!Object.Equals(this.firstPoint, other.firstPoint)) {
				this.FirstPoint = other.firstPoint;
				anyChanges = true;
			}

			if (!Object.Equals(this.secondPoint, other.secondPoint)) {
				this.SecondPoint = other.secondPoint;
				anyChanges = true;
			}

			if (this.firstPointType != other.firstPointType) {
				this.FirstPointType = other.firstPointType;
				anyChanges = true;
			}

			if (this.secondPointType != other.secondPointType) {
				this.SecondPointType = other.secondPointType;
				anyChanges = true;
			}

			return anyChanges | base.Equalise(inOther);
		}

		/// <summary>
		/// The class's display name, taken from the localized resources.
		/// </summary>
		public static string LocalizedClassName => Resources.AxisBy2Points_AxisBy2Points;
			
		protected override string GetLocalizedName() {
			return LocalizedClassName;
		}

		/// <summary>
		/// The KnownType attribute looks this method up by name for data contract serialization.
		/// </summary>
		[Preserve]
		private static IEnumerable<Type> GetKnownType() {
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		private static readonly Guid TypeIdentifier = new Guid("B5984A1D-5108-437C-86A0-A88DD83076E4");
		
		public override Guid GetTypeIdentifier() {
			return TypeIdentifier;
		}

		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() {
			return () => new AxisBy2Points();
		}

		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() {
			return (IReader reader) => new AxisBy2Points(reader);
		}
		
		public override Type[] GetKnownTypes() {
			return new Type[] { typeof(AxisBy2Points) };
		}
		
		public override object Clone() {
			return new AxisBy2Points(this);
		}

		public override object Copy(CopyingInfos inInfos) {
			return new AxisBy2Points(this, inInfos);
		}
		
		/// <summary>
		/// Only points that are already set here are replaced, each by delegating to its own
		/// reference's Replace with the other axis's matching point. The point types are not
		/// touched, and | ensures base.Replace always runs.
		/// </summary>
		public override bool Replace(object inOther, ReplacingInfos inInfos) {

			if (!(inOther is AxisBy2Points other))
				return false;

			var anyChanges = false;

			if (!(this.firstPoint == null))
			anyChanges |= this.firstPoint.Replace(other.firstPoint, inInfos);
			if (!(this.secondPoint == null))
			anyChanges |= this.secondPoint.Replace(other.secondPoint, inInfos);

			return anyChanges | base.Replace(other, inInfos);
		}

		/// <summary>
		/// Writes base data, then each reference followed by its type; the total length is
		/// returned.
		/// </summary>
		protected override long WriteRaw(IWriter inWriter) {
			var length = base.WriteRaw(inWriter);

			length += inWriter.WriteReference("FirstPoint", this.firstPoint);
			length += inWriter.WriteEnumAsByte<ProvidedPointType>("FirstPointType", (byte)this.firstPointType);
			length += inWriter.WriteReference("SecondPoint", this.secondPoint);
			length += inWriter.WriteEnumAsByte<ProvidedPointType>("SecondPointType", (byte)this.secondPointType);
			
			return length;
		}

		/// <summary>
		/// Must read the same sequence that WriteRaw writes, matching the reader constructor.
		/// </summary>
		protected override void ReadRaw(IReader inReader) {
			base.ReadRaw(inReader);

			this.firstPoint = inReader.ReadReference<IPointProviderReference>("FirstPoint", this, FirstPointPM);
			this.firstPointType = (ProvidedPointType)inReader.ReadEnumAsByte("FirstPointType");
			
			this.secondPoint = inReader.ReadReference<IPointProviderReference>("SecondPoint", this, SecondPointPM);
			this.secondPointType = (ProvidedPointType)inReader.ReadEnumAsByte("SecondPointType");
			
		}
	}
}
