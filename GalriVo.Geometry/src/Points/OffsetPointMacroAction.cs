/*
 * Records how an offset point is defined so that it can be stored, compared and rebuilt. The
 * source point and the direction are kept as identifiers rather than live objects, along with
 * which point and direction each one supplies and a distance. The constructor taking an
 * OffsetPoint captures that state, and GetSceneObject turns it back into a new OffsetPoint for a
 * given document. WriteRaw, ReadRaw and the reader constructor each handle the base class first
 * and then this class's five values in one fixed order. The factory members near the end let a
 * reader recreate the type from its Guid.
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
	/// KnownType names GetKnownType, so data contract serialization accepts every type that the
	/// application's known object factory reports, not only this class.
	/// </summary>
	[DataContract]
	[KnownType(nameof(GetKnownType))]
	public class OffsetPointMacroAction : SceneObjectMacroAction<IPointReferenceable>, IPointMacroAction {
		#region Private Static Fields

		/// <summary>
		/// GetTypeIdentifier returns this value, and each macro action type in these files has its
		/// own value.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("296BBBC4-28AB-486E-A53E-5BDD7E4137BD");

		#endregion

		#region Private Fields

		/// <summary>
		/// Identifier of the point the offset starts from. It is null when the captured scene
		/// object had no original point.
		/// </summary>
		private IReferenceableIdentifier originalPointIdentifier;

		private ProvidedPointType originalPointType;

		/// <summary>
		/// Identifier of the object that gives the offset direction. It is null when the captured
		/// scene object had no direction.
		/// </summary>
		private IReferenceableIdentifier directionIdentifier;

		private ProvidedDirectionType offsetDirectionType;

		/// <summary>
		/// Distance along the direction. The equality check compares it with tolerance rather than
		/// exactly.
		/// </summary>
		private Double offsetDistance;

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

		public IReferenceableIdentifier DirectionIdentifier {
			get => this.directionIdentifier;
			set {
				if (Object.ReferenceEquals(this.directionIdentifier, value)) {
					return;
				}

				this.directionIdentifier = value;
			}
		}

		public ProvidedDirectionType OffsetDirectionType {
			get => this.offsetDirectionType;
			set => this.offsetDirectionType = value;
		}

		public Double OffsetDistance {
			get => this.offsetDistance;
			set => this.offsetDistance = value;
		}
		#endregion

		#region Public Constructors

		/// <summary>
		/// Leaves both identifiers null and both kinds Unknown, and offsetDistance keeps the double
		/// default of 0. The parameterless factory delegate uses this constructor.
		/// </summary>
		public OffsetPointMacroAction() {
			this.originalPointIdentifier = null;
			this.originalPointType = ProvidedPointType.Unknown;
			this.directionIdentifier = null;
			this.offsetDirectionType = ProvidedDirectionType.Unknown;
		}

		public OffsetPointMacroAction(OffsetPoint inSceneObject) : base(inSceneObject) {
			// Live references become identifiers through CreateIdentifier, so the action keeps no
			// scene objects itself. A missing point or direction stays null instead of being
			// dereferenced.
			this.originalPointIdentifier = inSceneObject.OriginalPoint is null ? null : inSceneObject.OriginalPoint.CreateIdentifier();
			this.originalPointType = inSceneObject.OriginalPointType;
			this.directionIdentifier = inSceneObject.Direction is null ? null : inSceneObject.Direction.CreateIdentifier();
			this.offsetDirectionType = inSceneObject.OffsetDirectionType;
			this.offsetDistance = inSceneObject.OffsetDistance;
		}

		/// <summary>
		/// Reads the same five values in the same order as ReadRaw and WriteRaw, after the base has
		/// read its own data. All three must change together, or values land in the wrong fields.
		/// </summary>
		public OffsetPointMacroAction(IReader inReader) : base(inReader) {
			this.originalPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>(nameof(OffsetPointMacroAction.OriginalPointIdentifier));
			this.originalPointType = (ProvidedPointType)inReader.ReadEnumAsByte(nameof(OffsetPointMacroAction.OriginalPointType));
			this.directionIdentifier = inReader.ReadReadable<IReferenceableIdentifier>(nameof(OffsetPointMacroAction.DirectionIdentifier));
			this.offsetDirectionType = (ProvidedDirectionType)inReader.ReadEnumAsByte(nameof(OffsetPointMacroAction.OffsetDirectionType));
			this.offsetDistance = inReader.ReadDouble(nameof(OffsetPointMacroAction.OffsetDistance));
		}

		public OffsetPointMacroAction(OffsetPointMacroAction inOffsetPointMacroAction) : this(inOffsetPointMacroAction, null) { }

		/// <summary>
		/// The identifier references are shared with the source action. inInfos goes only to the
		/// base and is null when the one-argument constructor calls this one.
		/// </summary>
		public OffsetPointMacroAction(OffsetPointMacroAction inOffsetPointMacroAction, CopyingInfos inInfos) : base(inOffsetPointMacroAction, inInfos) {
			this.originalPointIdentifier = inOffsetPointMacroAction.originalPointIdentifier;
			this.originalPointType = inOffsetPointMacroAction.originalPointType;
			this.directionIdentifier = inOffsetPointMacroAction.directionIdentifier;
			this.offsetDirectionType = inOffsetPointMacroAction.OffsetDirectionType;
			this.offsetDistance = inOffsetPointMacroAction.offsetDistance;
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Builds a fresh OffsetPoint in inDocument from the values stored here. Each call returns
		/// a new object.
		/// </summary>
		public ConstructionPoint GetSceneObject(IDocument inDocument) => new OffsetPoint(inDocument, this);

		#endregion

		#region Public Object Method Overrides

		public override bool Equals(object obj) => this.Equals(obj as OffsetPointMacroAction);

		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

		#endregion

		#region Equality Methods

		/// <summary>
		/// Returns false at the first field that differs and only then asks the base. Object.Equals
		/// counts two null identifiers as equal and one null as different. The distance uses
		/// EqualsWithTol, so two values that differ only within that tolerance still count as
		/// equal.
		/// </summary>
		public bool Equals(OffsetPointMacroAction other) {
			if (other is null) {
				return false;
			}

			if (!Object.Equals(this.originalPointIdentifier, other.originalPointIdentifier)) {
				return false;
			}

			if (this.originalPointType != other.originalPointType) {
				return false;
			}

			if (!Object.Equals(this.directionIdentifier, other.directionIdentifier)) {
				return false;
			}

			if (this.offsetDirectionType != other.offsetDirectionType) {
				return false;
			}

			if (!this.offsetDistance.EqualsWithTol(other.offsetDistance)) {
				return false;
			}

			return base.Equals(other);
		}
		#endregion
		#region IKnownObject Implementation

		/// <summary>
		/// Nothing calls this directly. The KnownType attribute on the class refers to it by name
		/// as a string.
		/// </summary>
		[Preserve]
		private static IEnumerable<Type> GetKnownType() => ApplicationContext.Current.KnownObjectFactory.GetAll();

		public override Guid GetTypeIdentifier() => TypeIdentifier;

		/// <summary>
		/// Lets the known object factory create an empty instance without naming the concrete type.
		/// </summary>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() => () => new OffsetPointMacroAction();

		/// <summary>
		/// The factory uses this delegate to rebuild an instance straight from a reader through the
		/// reader constructor.
		/// </summary>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() => (IReader reader) => new OffsetPointMacroAction(reader);

		public override Type[] GetKnownTypes() => new Type[] { typeof(OffsetPointMacroAction) };

		#endregion
		#region ICloneable Implementation

		public override object Clone() => new OffsetPointMacroAction(this);

		#endregion
		#region ICopyable Implementation

		public override object Copy(CopyingInfos inInfos) => new OffsetPointMacroAction(this, inInfos);

		#endregion
		#region IWritable Implementaion

		/// <summary>
		/// Returns the total size: the base's size plus what each of the five writes reports. Each
		/// enum is written as a single byte by casting it to Byte.
		/// </summary>
		protected override Int64 WriteRaw(IWriter inWriter) {
			Int64 lSize = base.WriteRaw(inWriter);

			lSize += inWriter.WriteWritable(nameof(OffsetPointMacroAction.OriginalPointIdentifier), this.originalPointIdentifier);
			lSize += inWriter.WriteEnumAsByte<ProvidedPointType>(nameof(OffsetPointMacroAction.OriginalPointType), (Byte)this.originalPointType);
			lSize += inWriter.WriteWritable(nameof(OffsetPointMacroAction.DirectionIdentifier), this.directionIdentifier);
			lSize += inWriter.WriteEnumAsByte<ProvidedDirectionType>(nameof(OffsetPointMacroAction.OffsetDirectionType), (Byte)this.offsetDirectionType);
			lSize += inWriter.WriteDouble(nameof(OffsetPointMacroAction.OffsetDistance), this.offsetDistance);

			return lSize;
		}

		#endregion
		#region IReadable Implementaion

		/// <summary>
		/// Base state is read first because WriteRaw writes it first. The field order then matches
		/// WriteRaw exactly.
		/// </summary>
		protected override void ReadRaw(IReader inReader) {
			base.ReadRaw(inReader);

			this.originalPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>(nameof(OffsetPointMacroAction.OriginalPointIdentifier));
			this.originalPointType = (ProvidedPointType)inReader.ReadEnumAsByte(nameof(OffsetPointMacroAction.OriginalPointType));
			this.directionIdentifier = inReader.ReadReadable<IReferenceableIdentifier>(nameof(OffsetPointMacroAction.DirectionIdentifier));
			this.offsetDirectionType = (ProvidedDirectionType)inReader.ReadEnumAsByte(nameof(OffsetPointMacroAction.OffsetDirectionType));
			this.offsetDistance = inReader.ReadDouble(nameof(OffsetPointMacroAction.OffsetDistance));
		}
		#endregion
	}
}
