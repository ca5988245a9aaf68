/*
 * Serializable macro action that records how a FrameByPoints frame was built. It holds six point
 * slots, each an identifier plus a ProvidedPointType, and the two flags ReverseX and ReverseZ. An
 * action is filled from an existing FrameByPoints, from a reader, or by copying another action,
 * and GetSceneObject turns it back into a new FrameByPoints for a document. Equality compares all
 * fourteen stored values before the base fields. Serialization writes and reads them in one fixed
 * order: identifier then type byte for each point in turn, then the two flags.
 */
namespace GalriVo.Geometry.Frames {

	using GalriVo.Base;
	using GalriVo.Base.Attributes;
	using GalriVo.Base.Context;
	using GalriVo.Base.Documents;
	using GalriVo.Base.Editables;
	using GalriVo.Base.RW.Serializers;
	using GalriVo.Base.Types;
	using GalriVo.Geometry.Macros;
	using GalriVo.Geometry.Providers;
	using System;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;
	using System.Runtime.Serialization;

	/// <summary>
	/// FrameByPointsMacroAction
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public class FrameByPointsMacroAction : SceneObjectMacroAction<IFrameReferenceable>, IFrameMacroAction {

		/// <summary>
		/// The type identifier
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("300053A2-9CED-4C1D-9685-98A947B71778");

		/// <summary>
		/// Identifier of the first point; null when the source frame had no first point.
		/// </summary>
		private IReferenceableIdentifier firstPointIdentifier;

		public IReferenceableIdentifier FirstPointIdentifier {
			get { return firstPointIdentifier; }
			set {
				// == on an interface type compares references, so an equal but distinct identifier
				// instance is still stored.
				if (firstPointIdentifier == value) {
					return;
				}

				firstPointIdentifier = value;
			}
		}

		/// <summary>
		/// Type paired with firstPointIdentifier; Unknown on a fresh action.
		/// </summary>
		private ProvidedPointType firstPointType;

		public ProvidedPointType FirstPointType {
			get { return firstPointType; }
			set { firstPointType = value; }
		}

		/// <summary>
		/// Second point slot, with the same null and reference-comparison rules as the first.
		/// </summary>
		private IReferenceableIdentifier secondPointIdentifier;

		public IReferenceableIdentifier SecondPointIdentifier {
			get { return secondPointIdentifier; }
			set {
				if (secondPointIdentifier == value) {
					return;
				}

				secondPointIdentifier = value;
			}
		}

		private ProvidedPointType secondPointType;

		public ProvidedPointType SecondPointType {
			get { return secondPointType; }
			set { secondPointType = value; }
		}

		/// <summary>
		/// Third point slot, with the same rules as the first.
		/// </summary>
		private IReferenceableIdentifier thirdPointIdentifier;

		public IReferenceableIdentifier ThirdPointIdentifier {
			get { return thirdPointIdentifier; }
			set {
				if (thirdPointIdentifier == value) {
					return;
				}

				thirdPointIdentifier = value;
			}
		}

		private ProvidedPointType thirdPointType;

		public ProvidedPointType ThirdPointType {
			get { return thirdPointType; }
			set { thirdPointType = value; }
		}

		/// <summary>
		/// Fourth point slot, with the same rules as the first.
		/// </summary>
		private IReferenceableIdentifier fourthPointIdentifier;

		public IReferenceableIdentifier FourthPointIdentifier {
			get { return fourthPointIdentifier; }
			set {
				if (fourthPointIdentifier == value) {
					return;
				}

				fourthPointIdentifier = value;
			}
		}

		private ProvidedPointType fourthPointType;

		public ProvidedPointType FourthPointType {
			get { return fourthPointType; }
			set { fourthPointType = value; }
		}

		/// <summary>
		/// Fifth point slot, with the same rules as the first.
		/// </summary>
		private IReferenceableIdentifier fifthPointIdentifier;

		public IReferenceableIdentifier FifthPointIdentifier {
			get { return fifthPointIdentifier; }
			set {
				if (fifthPointIdentifier == value) {
					return;
				}

				fifthPointIdentifier = value;
			}
		}

		private ProvidedPointType fifthPointType;

		public ProvidedPointType FifthPointType {
			get { return fifthPointType; }
			set { fifthPointType = value; }
		}

		/// <summary>
		/// Sixth point slot, with the same rules as the first.
		/// </summary>
		private IReferenceableIdentifier sixthPointIdentifier;

		public IReferenceableIdentifier SixthPointIdentifier {
			get { return sixthPointIdentifier; }
			set {
				if (sixthPointIdentifier == value) {
					return;
				}

				sixthPointIdentifier = value;
			}
		}

		private ProvidedPointType sixthPointType;

		public ProvidedPointType SixthPointType {
			get { return sixthPointType; }
			set { sixthPointType = value; }
		}

		/// <summary>
		/// Reverse flag for X, copied from the scene object and stored, compared and serialized
		/// alongside the points.
		/// </summary>
		private bool reverseX;

		public bool ReverseX {
			get { return reverseX; }
			set {
				if(reverseX == value) {
					return;
				}

				reverseX = value;
			}
		}

		/// <summary>
		/// Reverse flag for Z, handled exactly like reverseX.
		/// </summary>
		private bool reverseZ;

		public bool ReverseZ {
			get { return reverseZ; }
			set {
				if (reverseZ == value) {
					return;
				}

				reverseZ = value;
			}
		}

		//----------------------------------------------------------------------
		public FrameByPointsMacroAction()
			: base() {
			// Empty action: every slot has a null identifier and type Unknown, and both flags are
			// false; the parameterless factory delegate returns this state.
			this.firstPointIdentifier = null;
			this.secondPointIdentifier = null;
			this.thirdPointIdentifier = null;
			this.fourthPointIdentifier = null;
			this.fifthPointIdentifier = null;
			this.sixthPointIdentifier = null;
			this.firstPointType = ProvidedPointType.Unknown;
			this.secondPointType = ProvidedPointType.Unknown;
			this.thirdPointType = ProvidedPointType.Unknown;
			this.fourthPointType = ProvidedPointType.Unknown;
			this.fifthPointType = ProvidedPointType.Unknown;
			this.sixthPointType = ProvidedPointType.Unknown;
			this.reverseX = false;
			this.reverseZ = false;
		}

		//----------------------------------------------------------------------
		public FrameByPointsMacroAction(FrameByPoints inSceneObject)
			: base(inSceneObject) {
			// A missing point on the scene object becomes a null identifier rather than a call on
			// null; a present point gets a fresh identifier from CreateIdentifier.
			this.firstPointIdentifier = inSceneObject.FirstPoint == null ? null : inSceneObject.FirstPoint.CreateIdentifier();
			this.secondPointIdentifier = inSceneObject.SecondPoint == null ? null : inSceneObject.SecondPoint.CreateIdentifier();
			this.thirdPointIdentifier = inSceneObject.ThirdPoint == null ? null : inSceneObject.ThirdPoint.CreateIdentifier();
			this.fourthPointIdentifier = inSceneObject.FourthPoint == null ? null : inSceneObject.FourthPoint.CreateIdentifier();
			this.fifthPointIdentifier = inSceneObject.FifthPoint == null ? null : inSceneObject.FifthPoint.CreateIdentifier();
			this.sixthPointIdentifier = inSceneObject.SixthPoint == null ? null : inSceneObject.SixthPoint.CreateIdentifier();
			// Point types are copied as they are, even for slots whose point is null.
			this.firstPointType = inSceneObject.FirstPointType;
			this.secondPointType = inSceneObject.SecondPointType;
			this.thirdPointType = inSceneObject.ThirdPointType;
			this.fourthPointType = inSceneObject.FourthPointType;
			this.fifthPointType = inSceneObject.FifthPointType;
			this.sixthPointType = inSceneObject.SixthPointType;
			this.reverseX = inSceneObject.ReverseX;
			this.reverseZ = inSceneObject.ReverseZ;
		}

		//----------------------------------------------------------------------
		public FrameByPointsMacroAction(IReader inReader)
			: base(inReader) {
			// The base reads first, then fields in exactly the order WriteRaw writes them; this
			// constructor, ReadRaw and WriteRaw must change together or later fields are read from
			// the wrong position.
			this.firstPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("FirstPointIdentifier");
			this.firstPointType = (ProvidedPointType) inReader.ReadEnumAsByte("FirstPointType");
			this.secondPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("SecondPointIdentifier");
			this.secondPointType = (ProvidedPointType) inReader.ReadEnumAsByte("SecondPointType");
			this.thirdPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("ThirdPointIdentifier");
			this.thirdPointType = (ProvidedPointType) inReader.ReadEnumAsByte("ThirdPointType");
			this.fourthPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("FourthPointIdentifier");
			this.fourthPointType = (ProvidedPointType) inReader.ReadEnumAsByte("FourthPointType");
			this.fifthPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("FifthPointIdentifier");
			this.fifthPointType = (ProvidedPointType) inReader.ReadEnumAsByte("FifthPointType");
			this.sixthPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("SixthPointIdentifier");
			this.sixthPointType = (ProvidedPointType) inReader.ReadEnumAsByte("SixthPointType");
			this.reverseX = inReader.ReadBool("ReverseX");
			this.reverseZ = inReader.ReadBool("ReverseZ");
		}

		//----------------------------------------------------------------------
		public FrameByPointsMacroAction(FrameByPointsMacroAction inFrameByPointsMacroAction)
			: this(inFrameByPointsMacroAction, null) {
		}

		//----------------------------------------------------------------------
		public FrameByPointsMacroAction(FrameByPointsMacroAction inFrameByPointsMacroAction, CopyingInfos inInfos)
			: base(inFrameByPointsMacroAction, inInfos) {
			// Identifiers are assigned by reference, so the copy shares identifier instances with
			// its source; inInfos reaches only the base constructor.
			this.firstPointIdentifier = inFrameByPointsMacroAction.firstPointIdentifier;
			this.secondPointIdentifier = inFrameByPointsMacroAction.secondPointIdentifier;
			this.thirdPointIdentifier = inFrameByPointsMacroAction.thirdPointIdentifier;
			this.fourthPointIdentifier = inFrameByPointsMacroAction.fourthPointIdentifier;
			this.fifthPointIdentifier = inFrameByPointsMacroAction.fifthPointIdentifier;
			this.sixthPointIdentifier = inFrameByPointsMacroAction.sixthPointIdentifier;
			this.firstPointType = inFrameByPointsMacroAction.firstPointType;
			this.secondPointType = inFrameByPointsMacroAction.secondPointType;
			this.thirdPointType = inFrameByPointsMacroAction.thirdPointType;
			this.fourthPointType = inFrameByPointsMacroAction.fourthPointType;
			this.fifthPointType = inFrameByPointsMacroAction.fifthPointType;
			this.sixthPointType = inFrameByPointsMacroAction.sixthPointType;
			this.reverseX = inFrameByPointsMacroAction.reverseX;
			this.reverseZ = inFrameByPointsMacroAction.reverseZ;
		}

		//----------------------------------------------------------------------
		public ConstructionFrame GetSceneObject(IDocument inDocument) {
			// Each call creates a new FrameByPoints bound to inDocument and built from this
			// action.
			return new FrameByPoints(inDocument, this);
		}

		//----------------------------------------------------------------------
		public override bool Equals(object obj) {
			// A null or non-FrameByPointsMacroAction argument becomes null, which the typed Equals
			// rejects.
			return Equals(obj as FrameByPointsMacroAction);
		}

		//----------------------------------------------------------------------
		public override int GetHashCode() {
			return RuntimeHelpers.GetHashCode(this);
		}

		//----------------------------------------------------------------------
		public bool Equals(FrameByPointsMacroAction other) {
			if (other == null) {
				return false;
			}

			// Object.Equals treats two null identifiers as equal and a single null as different,
			// then defers to the identifier's own Equals; two actions built from frames lacking a
			// sixth point therefore match on that slot.
			if (!Object.Equals(this.firstPointIdentifier, other.firstPointIdentifier)) {
				return false;
			}
			if (!Object.Equals(this.secondPointIdentifier, other.secondPointIdentifier)) {
				return false;
			}
			if (!Object.Equals(this.thirdPointIdentifier, other.thirdPointIdentifier)) {
				return false;
			}
			if (!Object.Equals(this.fourthPointIdentifier, other.fourthPointIdentifier)) {
				return false;
			}
			if (!Object.Equals(this.fifthPointIdentifier, other.fifthPointIdentifier)) {
				return false;
			}
			if (!Object.Equals(this.sixthPointIdentifier, other.sixthPointIdentifier)) {
				return false;
			}
			// Point types are compared slot by slot, so the same points in a different slot order
			// do not match.
			if(this.firstPointType != other.firstPointType) {
				return false;
			}
			if (this.secondPointType != other.secondPointType) {
				return false;
			}
			if (this.thirdPointType != other.thirdPointType) {
				return false;
			}
			if (this.fourthPointType != other.fourthPointType) {
				return false;
			}
			if (this.fifthPointType != other.fifthPointType) {
				return false;
			}
			if (this.sixthPointType != other.sixthPointType) {
				return false;
			}
			if (reverseX != other.reverseX) {
				return false;
			}
			if (reverseZ != other.reverseZ) {
				return false;
			}

			// The base comparison runs only after every field here has matched.
			return base.Equals(other);
		}

		/// <summary>
		/// Gets the type of the known.
		/// </summary>
		[Preserve]
		private static IEnumerable<Type> GetKnownType() {
			// Named by the KnownType attribute; the list comes from the current application
			// context at call time.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		public override Guid GetTypeIdentifier() {
			// The fixed Guid identifies this action type, one value for the whole class.
			return TypeIdentifier;
		}

		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() {
			// Factory delegate producing an empty action, the state set by the parameterless
			// constructor.
			return delegate {
				return new FrameByPointsMacroAction();
			};
		}

		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() {
			// Factory delegate that builds an action directly from a reader through the reading
			// constructor.
			return delegate (IReader reader) {
				return new FrameByPointsMacroAction(reader);
			};
		}

		public override Type[] GetKnownTypes() {
			return new Type[] {
				typeof(FrameByPointsMacroAction)
			};
		}

		public override Object Clone() {
			// Goes through the copy constructor with null copying infos.
			return new FrameByPointsMacroAction(this);
		}

		public override Object Copy(CopyingInfos inInfos) {
			return new FrameByPointsMacroAction(this, inInfos);
		}

		/// <summary>
		/// Write the data specific to the instance
		/// to the writer.
		/// </summary>
		protected override long WriteRaw(IWriter inWriter) {
			// Each write returns a count that is added to the base count, so the result is the
			// total for this action; point types are stored as one byte each via a cast of the
			// enum value.
			long count = base.WriteRaw(inWriter);

			count += inWriter.WriteWritable("FirstPointIdentifier", this.firstPointIdentifier);
			count += inWriter.WriteEnumAsByte<ProvidedPointType>("FirstPointType", (Byte) this.firstPointType);
			count += inWriter.WriteWritable("SecondPointIdentifier", this.secondPointIdentifier);
			count += inWriter.WriteEnumAsByte<ProvidedPointType>("SecondPointType", (Byte) this.secondPointType);
			count += inWriter.WriteWritable("ThirdPointIdentifier", this.thirdPointIdentifier);
			count += inWriter.WriteEnumAsByte<ProvidedPointType>("ThirdPointType", (Byte) this.thirdPointType);
			count += inWriter.WriteWritable("FourthPointIdentifier", this.fourthPointIdentifier);
			count += inWriter.WriteEnumAsByte<ProvidedPointType>("FourthPointType", (Byte) this.fourthPointType);
			count += inWriter.WriteWritable("FifthPointIdentifier", this.fifthPointIdentifier);
			count += inWriter.WriteEnumAsByte<ProvidedPointType>("FifthPointType", (Byte) this.fifthPointType);
			count += inWriter.WriteWritable("SixthPointIdentifier", this.sixthPointIdentifier);
			count += inWriter.WriteEnumAsByte<ProvidedPointType>("SixthPointType", (Byte) this.sixthPointType);
			count += inWriter.WriteBool("ReverseX", this.reverseX);
			count += inWriter.WriteBool("ReverseZ", this.reverseZ);

			return count;
		}

		/// <summary>
		/// Read the data specific to the instance
		/// from the reader.
		/// </summary>
		protected override void ReadRaw(IReader inReader) {
			// The base reads first, then this class's fields in the order WriteRaw wrote them,
			// overwriting every field.
			base.ReadRaw(inReader);

			this.firstPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("FirstPointIdentifier");
			this.firstPointType = (ProvidedPointType) inReader.ReadEnumAsByte("FirstPointType");
			this.secondPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("SecondPointIdentifier");
			this.secondPointType = (ProvidedPointType) inReader.ReadEnumAsByte("SecondPointType");
			this.thirdPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("ThirdPointIdentifier");
			this.thirdPointType = (ProvidedPointType) inReader.ReadEnumAsByte("ThirdPointType");
			this.fourthPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("FourthPointIdentifier");
			this.fourthPointType = (ProvidedPointType) inReader.ReadEnumAsByte("FourthPointType");
			this.fifthPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("FifthPointIdentifier");
			this.fifthPointType = (ProvidedPointType) inReader.ReadEnumAsByte("FifthPointType");
			this.sixthPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("SixthPointIdentifier");
			this.sixthPointType = (ProvidedPointType) inReader.ReadEnumAsByte("SixthPointType");
			this.reverseX = inReader.ReadBool("ReverseX");
			this.reverseZ = inReader.ReadBool("ReverseZ");
		}
	}
}
