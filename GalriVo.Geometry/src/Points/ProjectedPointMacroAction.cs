/*
 * Records how a projected point is defined: the point being projected, whether it projects onto an
 * axis or a plane, and the axis and plane it can use. Each live object is kept as an identifier,
 * together with the kind of point, axis or plane it supplies. The ProjectedPoint constructor
 * captures this state, and GetSceneObject rebuilds a ProjectedPoint in a document. The reader
 * constructor, ReadRaw and WriteRaw move the seven values through the serializer after the base's
 * data. Both the axis and plane slots are stored and compared whatever the projection type, so an
 * axis projection that still holds a plane identifier differs from one that does not.
 */
using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Providers;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Runtime.Versioning;

namespace GalriVo.Geometry.Points {
	/// <summary>
	/// KnownType names GetKnownType, so data contract serialization accepts every type the known
	/// object factory reports.
	/// </summary>
	[DataContract]
	[KnownType(nameof(GetKnownType))]
	public class ProjectedPointMacroAction : SceneObjectMacroAction<IPointReferenceable>, IPointMacroAction {
		#region Private Static Fields

		/// <summary>
		/// GetTypeIdentifier returns this value. It differs from the values used by the other macro
		/// action types.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("89781E78-01B4-46C8-8706-1047A71E4B4A");

		#endregion

		#region Private Fields

		/// <summary>
		/// Identifier of the point being projected. It is null when the captured scene object had
		/// none.
		/// </summary>
		private IReferenceableIdentifier originalPointIdentifier;

		private ProvidedPointType originalPointType;

		/// <summary>
		/// Chooses whether the axis fields or the plane fields describe the target. The default
		/// constructor starts it at Axis.
		/// </summary>
		private PointProjectionType projectionType;

		/// <summary>
		/// Identifier of the axis to project onto. It is kept even when the projection type is not
		/// Axis.
		/// </summary>
		private IReferenceableIdentifier projectionAxisIdentifier;

		private ProvidedAxisType projectionAxisType;

		/// <summary>
		/// Identifier of the plane to project onto. It is kept even when the projection type is not
		/// the plane case.
		/// </summary>
		private IReferenceableIdentifier projectionPlaneIdentifier;

		private ProvidedPlaneType projectionPlaneType;

		#endregion

		#region Public Properties

		public IReferenceableIdentifier OriginalPointIdentifier {
			get => this.originalPointIdentifier;
			set {
				if (Object.ReferenceEquals(this.originalPointIdentifier, value)) {
					return;
				}

				this.originalPointIdentifier = value;
			}
		}

		public ProvidedPointType OriginalPointType {
			get => this.originalPointType;
			set => this.originalPointType = value;
		}

		public PointProjectionType ProjectionType {
			get => this.projectionType;
			set => this.projectionType = value;
		}

		public IReferenceableIdentifier ProjectionAxisIdentifier {
			get => this.projectionAxisIdentifier;
			set {
				if (Object.ReferenceEquals(this.projectionAxisIdentifier, value)) {
					return;
				}

				this.projectionAxisIdentifier = value;
			}
		}

		public ProvidedAxisType ProjectionAxisType {
			get => this.projectionAxisType;
			set => this.projectionAxisType = value;
		}

		public IReferenceableIdentifier ProjectionPlaneIdentifier {
			get => this.projectionPlaneIdentifier;
			set {
				if (Object.ReferenceEquals(this.projectionPlaneIdentifier, value)) {
					return;
				}

				this.projectionPlaneIdentifier = value;
			}
		}

		public ProvidedPlaneType ProjectionPlaneType {
			get => this.projectionPlaneType;
			set => this.projectionPlaneType = value;
		}

		#endregion

		#region Public Constructors

		/// <summary>
		/// Starts as an axis projection with no identifiers and every supplied kind set to Unknown.
		/// </summary>
		public ProjectedPointMacroAction() {
			this.originalPointIdentifier = null;
			this.originalPointType = ProvidedPointType.Unknown;
			this.projectionType = PointProjectionType.Axis;
			this.projectionAxisIdentifier = null;
			this.projectionAxisType = ProvidedAxisType.Unknown;
			this.projectionPlaneIdentifier = null;
			this.projectionPlaneType = ProvidedPlaneType.Unknown;
		}

		/// <summary>
		/// Each of the three references becomes an identifier through CreateIdentifier, and a
		/// missing one stays null. The axis and plane are both captured regardless of the
		/// projection type.
		/// </summary>
		public ProjectedPointMacroAction(ProjectedPoint inSceneObject) : base(inSceneObject) {
			this.originalPointIdentifier = inSceneObject.OriginalPoint is null ? null : inSceneObject.OriginalPoint.CreateIdentifier();
			this.originalPointType = inSceneObject.OriginalPointType;
			this.projectionType = inSceneObject.ProjectionType;
			this.projectionAxisIdentifier = inSceneObject.ProjectionAxis is null ? null : inSceneObject.ProjectionAxis.CreateIdentifier();
			this.projectionAxisType = inSceneObject.ProjectionAxisType;
			this.projectionPlaneIdentifier = inSceneObject.ProjectionPlane is null ? null : inSceneObject.ProjectionPlane.CreateIdentifier();
			this.projectionPlaneType = inSceneObject.ProjectionPlaneType;
		}

		/// <summary>
		/// Must read in exactly the order WriteRaw writes: point identifier, point kind, projection
		/// type, axis identifier, axis kind, plane identifier, plane kind. ReadRaw repeats the same
		/// sequence.
		/// </summary>
		public ProjectedPointMacroAction(IReader inReader) : base(inReader) {
			this.originalPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>(nameof(ProjectedPointMacroAction.OriginalPointIdentifier));
			this.originalPointType = (ProvidedPointType)inReader.ReadEnumAsByte(nameof(ProjectedPointMacroAction.OriginalPointType));
			this.projectionType = (PointProjectionType)inReader.ReadEnumAsByte(nameof(ProjectedPointMacroAction.ProjectionType));
			this.projectionAxisIdentifier = inReader.ReadReadable<IReferenceableIdentifier>(nameof(ProjectedPointMacroAction.ProjectionAxisIdentifier));
			this.projectionAxisType = (ProvidedAxisType)inReader.ReadEnumAsByte(nameof(ProjectedPointMacroAction.ProjectionAxisType));
			this.projectionPlaneIdentifier = inReader.ReadReadable<IReferenceableIdentifier>(nameof(ProjectedPointMacroAction.ProjectionPlaneIdentifier));
			this.projectionPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte(nameof(ProjectedPointMacroAction.ProjectionPlaneType));
		}

		public ProjectedPointMacroAction(ProjectedPointMacroAction inProjectedPointMacroAction) : this(inProjectedPointMacroAction, null) { }

		/// <summary>
		/// Identifier references are shared with the source action. inInfos reaches only the base
		/// and is null when the one-argument constructor calls this one.
		/// </summary>
		public ProjectedPointMacroAction(ProjectedPointMacroAction inProjectedPointMacroAction, CopyingInfos inInfos) : base(inProjectedPointMacroAction, inInfos) {
			this.originalPointIdentifier = inProjectedPointMacroAction.originalPointIdentifier;
			this.originalPointType = inProjectedPointMacroAction.originalPointType;
			this.projectionType = inProjectedPointMacroAction.projectionType;
			this.projectionAxisIdentifier = inProjectedPointMacroAction.projectionAxisIdentifier;
			this.projectionAxisType = inProjectedPointMacroAction.ProjectionAxisType;
			this.projectionPlaneIdentifier = inProjectedPointMacroAction.projectionPlaneIdentifier;
			this.projectionPlaneType = inProjectedPointMacroAction.ProjectionPlaneType;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Creates a new ProjectedPoint in inDocument from the values stored here.
		/// </summary>
		public ConstructionPoint GetSceneObject(IDocument inDocument) => new ProjectedPoint(inDocument, this);

		#endregion

		#region Public Object Method Overrides

		public override bool Equals(object obj) => this.Equals(obj as ProjectedPointMacroAction);

		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

		#endregion

		#region Equality Methods

		/// <summary>
		/// Compares the seven fields in declaration order and returns false at the first
		/// difference, before the base is asked. Identifiers use Object.Equals, so null matches
		/// only null. For example, two axis projections that differ only in an unused plane
		/// identifier still compare unequal.
		/// </summary>
		public bool Equals(ProjectedPointMacroAction other) {
			if (other is null) {
				return false;
			}

			if (!Object.Equals(this.originalPointIdentifier, other.originalPointIdentifier)) {
				return false;
			}

			if (this.originalPointType != other.originalPointType) {
				return false;
			}

			if (this.projectionType != other.projectionType) {
				return false;
			}

			if (!Object.Equals(this.projectionAxisIdentifier, other.projectionAxisIdentifier)) {
				return false;
			}

			if (this.projectionAxisType != other.projectionAxisType) {
				return false;
			}

			if (!Object.Equals(this.projectionPlaneIdentifier, other.projectionPlaneIdentifier)) {
				return false;
			}

			if (this.projectionPlaneType != other.projectionPlaneType) {
				return false;
			}

			return base.Equals(other);
		}
		#endregion
		#region IKnownObject Implementation

		/// <summary>
		/// Nothing calls this directly. The KnownType attribute reaches it by its name.
		/// </summary>
		[Preserve]
		private static IEnumerable<Type> GetKnownType() => ApplicationContext.Current.KnownObjectFactory.GetAll();

		public override Guid GetTypeIdentifier() => TypeIdentifier;

		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() => () => new ProjectedPointMacroAction();

		/// <summary>
		/// Gives the factory a way to rebuild an instance from a reader without knowing the
		/// concrete type.
		/// </summary>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() => (IReader reader) => new ProjectedPointMacroAction(reader);

		public override Type[] GetKnownTypes() => new Type[] { typeof(ProjectedPointMacroAction) };

		#endregion
		#region ICloneable Implementation

		public override object Clone() => new ProjectedPointMacroAction(this);

		#endregion
		#region ICopyable Implementation

		public override object Copy(CopyingInfos inInfos) => new ProjectedPointMacroAction(this, inInfos);

		#endregion
		#region IWritable Implementaion

		/// <summary>
		/// Adds each write's reported size to the base's size, so the result is the base block plus
		/// seven value sizes. Each enum is cast to Byte and written as one byte.
		/// </summary>
		protected override Int64 WriteRaw(IWriter inWriter) {
			Int64 lSize = base.WriteRaw(inWriter);

			lSize += inWriter.WriteWritable(nameof(ProjectedPointMacroAction.OriginalPointIdentifier), this.originalPointIdentifier);
			lSize += inWriter.WriteEnumAsByte<ProvidedPointType>(nameof(ProjectedPointMacroAction.OriginalPointType), (Byte)this.originalPointType);
			lSize += inWriter.WriteEnumAsByte<PointProjectionType>(nameof(ProjectedPointMacroAction.ProjectionType), (Byte)this.projectionType);
			lSize += inWriter.WriteWritable(nameof(ProjectedPointMacroAction.ProjectionAxisIdentifier), this.projectionAxisIdentifier);
			lSize += inWriter.WriteEnumAsByte<ProvidedAxisType>(nameof(ProjectedPointMacroAction.ProjectionAxisType), (Byte)this.projectionAxisType);
			lSize += inWriter.WriteWritable(nameof(ProjectedPointMacroAction.ProjectionPlaneIdentifier), this.projectionPlaneIdentifier);
			lSize += inWriter.WriteEnumAsByte<ProvidedPlaneType>(nameof(ProjectedPointMacroAction.ProjectionPlaneType), (Byte)this.projectionPlaneType);

			return lSize;
		}

		#endregion
		#region IReadable Implementaion

		/// <summary>
		/// Reads the base first to mirror WriteRaw. After that it reads the same seven values in
		/// the same order.
		/// </summary>
		protected override void ReadRaw(IReader inReader) {
			base.ReadRaw(inReader);

			this.originalPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>(nameof(ProjectedPointMacroAction.OriginalPointIdentifier));
			this.originalPointType = (ProvidedPointType)inReader.ReadEnumAsByte(nameof(ProjectedPointMacroAction.OriginalPointType));
			this.projectionType = (PointProjectionType)inReader.ReadEnumAsByte(nameof(ProjectedPointMacroAction.ProjectionType));
			this.projectionAxisIdentifier = inReader.ReadReadable<IReferenceableIdentifier>(nameof(ProjectedPointMacroAction.ProjectionAxisIdentifier));
			this.projectionAxisType = (ProvidedAxisType)inReader.ReadEnumAsByte(nameof(ProjectedPointMacroAction.ProjectionAxisType));
			this.projectionPlaneIdentifier = inReader.ReadReadable<IReferenceableIdentifier>(nameof(ProjectedPointMacroAction.ProjectionPlaneIdentifier));
			this.projectionPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte(nameof(ProjectedPointMacroAction.ProjectionPlaneType));
		}
		#endregion
	}
}
