/*
 * Stores a replayable description of an axis defined by two planes: for each plane, an identifier
 * and the ProvidedPlaneType to use from it. An instance is built from a live AxisBy2Planes, from a
 * reader, or by copying another action, and GetSceneObject turns it back into a new AxisBy2Planes
 * inside a given document. WriteRaw writes the fields in a fixed order, and both ReadRaw and the
 * reader constructor must read them in that same order: base data, first identifier, first type,
 * second identifier, second type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.Axes {
	[DataContract]
	[KnownType("GetKnownType")]
	public class AxisBy2PlanesMacroAction : SceneObjectMacroAction<IAxisReferenceable>, IAxisMacroAction {

		/// <summary>
		/// Holds an identifier rather than a live reference, so GetSceneObject can resolve the
		/// plane again in whatever document it is given. It is null when the source axis had no
		/// first plane.
		/// </summary>
		private IReferenceableIdentifier firstPlaneIdentifier;
		
		private IReferenceableIdentifier secondPlaneIdentifier;
		
		private ProvidedPlaneType firstPlaneType;

		private ProvidedPlaneType secondPlaneType;
		
		#region Properties ///////////////////////////////////////////////

		public IReferenceableIdentifier FirstPlaneIdentifier {
			get {
				return this.firstPlaneIdentifier;
			}
			set {
				// The == here is a reference comparison on an interface type, so an equal but
				// distinct identifier instance is still stored.
				if (this.firstPlaneIdentifier == value)
					return;
				
				this.firstPlaneIdentifier = value;
			}
		}
		
		public IReferenceableIdentifier SecondPlaneIdentifier {
			get {
				return this.secondPlaneIdentifier;
			}
			set {
				if (this.secondPlaneIdentifier == value)
					return;
				
				this.secondPlaneIdentifier = value;
			}
		}
		
		public ProvidedPlaneType FirstPlaneType {
			get {
				return this.firstPlaneType;
			}
			set {
				this.firstPlaneType = value;
			}
		}

		public ProvidedPlaneType SecondPlaneType {
			get {
				return this.secondPlaneType;
			}
			set {
				this.secondPlaneType = value;
			}
		}
			
		#endregion ////////////////////////////////////////////////////////

		/// <summary>
		/// Leaves both planes unset and both types Unknown. The factory delegate in
		/// GetInstanciateKnownObjectDelegate uses this constructor.
		/// </summary>
		public AxisBy2PlanesMacroAction() {

			this.firstPlaneIdentifier = null;
			this.secondPlaneIdentifier = null;

			this.firstPlaneType = ProvidedPlaneType.Unknown;
			this.secondPlaneType = ProvidedPlaneType.Unknown;

		}
		
		/// <summary>
		/// Captures identifiers from the scene object's current planes, storing null for a missing
		/// plane instead of calling CreateIdentifier on it.
		/// </summary>
		public AxisBy2PlanesMacroAction(AxisBy2Planes inSceneObject) : base(inSceneObject) {
			this.firstPlaneIdentifier = inSceneObject.FirstPlane == null ? null : inSceneObject.FirstPlane.CreateIdentifier();
			this.secondPlaneIdentifier = inSceneObject.SecondPlane == null ? null : inSceneObject.SecondPlane.CreateIdentifier();
			this.firstPlaneType = inSceneObject.FirstPlaneType;
			this.secondPlaneType = inSceneObject.SecondPlaneType;
		}

		/// <summary>
		/// Reads the fields in the order WriteRaw wrote them.
		/// </summary>
		public AxisBy2PlanesMacroAction(IReader inReader)
			: base(inReader) {

			this.firstPlaneIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("FirstPlaneIdentifier");
			this.firstPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte("FirstPlaneType");
			this.secondPlaneIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("SecondPlaneIdentifier");
			this.secondPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte("SecondPlaneType");
			
		}

		public AxisBy2PlanesMacroAction(AxisBy2PlanesMacroAction inAxisBy2PlanesMacroAction)
			: this(inAxisBy2PlanesMacroAction, null) {

		}
		
		/// <summary>
		/// The identifiers are assigned, not copied, so the copy shares the same identifier
		/// instances; inInfos only reaches the base constructor.
		/// </summary>
		public AxisBy2PlanesMacroAction(AxisBy2PlanesMacroAction inAxisBy2PlanesMacroAction, CopyingInfos inInfos)
			: base(inAxisBy2PlanesMacroAction, inInfos) {

			this.firstPlaneIdentifier = inAxisBy2PlanesMacroAction.firstPlaneIdentifier;
			this.secondPlaneIdentifier = inAxisBy2PlanesMacroAction.secondPlaneIdentifier;
			this.firstPlaneType = inAxisBy2PlanesMacroAction.firstPlaneType;
			this.secondPlaneType = inAxisBy2PlanesMacroAction.secondPlaneType;
		}
		
		/// <summary>
		/// Creates a new AxisBy2Planes from this action in inDocument on each call.
		/// </summary>
		public ConstructionAxis GetSceneObject(IDocument inDocument) {
			return new AxisBy2Planes(inDocument, this);
		}

		public override bool Equals(object obj) {
			return this.Equals(obj as AxisBy2PlanesMacroAction);
		}

		/// <summary>
		/// Uses the object's identity hash, which does not depend on the plane identifiers or types
		/// that Equals compares.
		/// </summary>
		public override int GetHashCode() {
			return RuntimeHelpers.GetHashCode(this);
		}
		
		/// <summary>
		/// Checks the identifiers with Object.Equals (null on both sides counts as equal), then
		/// both plane types, then the base state.
		/// </summary>
		public bool Equals(AxisBy2PlanesMacroAction other) {

			if (other == null)
				return false;

			if (!Object.Equals(this.firstPlaneIdentifier, other.firstPlaneIdentifier))
				return false;

			if (!Object.Equals(this.secondPlaneIdentifier, other.secondPlaneIdentifier))
				return false;

			if (this.firstPlaneType != other.firstPlaneType)
				return false;

			if (this.secondPlaneType != other.secondPlaneType)
				return false;

			return base.Equals(other);
		}

		/// <summary>
		/// The KnownType attribute names this method by string; it returns every type the
		/// known-object factory holds so the data contract serializer can resolve them.
		/// </summary>
		[Preserve]
		private static IEnumerable<Type> GetKnownType() {
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		private static readonly Guid TypeIdentifier = new Guid("B278E1AF-709F-4393-806B-E89832F86C09");
		
		public override Guid GetTypeIdentifier() {
			return TypeIdentifier;
		}

		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() {
			return () => new AxisBy2PlanesMacroAction();
		}

		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() {
			return (IReader reader) => new AxisBy2PlanesMacroAction(reader);
		}
		
		public override Type[] GetKnownTypes() {
			return new Type[] { typeof(AxisBy2PlanesMacroAction) };
		}
		
		public override object Clone() {
			return new AxisBy2PlanesMacroAction(this);
		}

		public override object Copy(CopyingInfos inInfos) {
			return new AxisBy2PlanesMacroAction(this, inInfos);
		}
		
		/// <summary>
		/// Base data is written first and each field's length is added in turn; the returned total
		/// is the sum of all five writes.
		/// </summary>
		protected override long WriteRaw(IWriter inWriter) {
			var length = base.WriteRaw(inWriter);

			length += inWriter.WriteWritable("FirstPlaneIdentifier", this.firstPlaneIdentifier);
			length += inWriter.WriteEnumAsByte<ProvidedPlaneType>("FirstPlaneType", (byte)this.firstPlaneType);
			length += inWriter.WriteWritable("SecondPlaneIdentifier", this.secondPlaneIdentifier);
			length += inWriter.WriteEnumAsByte<ProvidedPlaneType>("SecondPlaneType", (byte)this.secondPlaneType);
			
			return length;
		}

		/// <summary>
		/// Must stay in step with WriteRaw and with the reader constructor, or later fields would
		/// be read from the wrong positions.
		/// </summary>
		protected override void ReadRaw(IReader inReader) {
			base.ReadRaw(inReader);

			this.firstPlaneIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("FirstPlaneIdentifier");
			this.firstPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte("FirstPlaneType");
			this.secondPlaneIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("SecondPlaneIdentifier");
			this.secondPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte("SecondPlaneType");
			
		}
	}
}
