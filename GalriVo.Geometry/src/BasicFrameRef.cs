using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Attributes;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry
{
	/// <summary>
	/// Represents a concrete and basic frame reference that gives a fixed frame.
	/// </summary>
	[DebuggerDisplay("BasicFrameRef Po=({frame.Po.X}, {frame.Po.Y}, {frame.Po.Z}) Vz=({frame.Vz.X}, {frame.Vz.Y}, {frame.Vz.Z})")]
	[DataContract]
	[KnownType("GetKnownType")]
	public sealed class BasicFrameRef : FrameRef, IEquatable<BasicFrameRef>
	{
		/// <summary>
		/// Identifies this type to the known-object factory and to stored data, so it must stay
		/// fixed once instances have been written.
		/// </summary>
		static readonly Guid TypeIdentifier = new Guid("519DC4B6-2213-4043-B938-9E0F2D4D33F2");

		Frame frame;

		/// <summary>
		/// Gets or sets the frame.
		/// </summary>
		/// <value>
		/// The frame.
		/// </value>
		[FrameParameterType(Name = "BasicFrameRef_Frame", ResourceType = typeof(Properties.Resources))]
		[DataMember]
		public Frame Frame
		{
			get { return frame; }
			set
			{
				SetFrame(value, true);
			}
		}

		/// <summary>
		/// Sets the frame.
		/// </summary>
		/// <param name="inValue">The in value.</param>
		/// <param name="inManageUndoRedo">if set to <c>true</c> [manage undo redo].</param>
		public void SetFrame(Frame inValue, bool inManageUndoRedo)
		{
			// The setter goes through OnFrameChanged rather than a plain OnPropertyChanged, so any
			// notifications added by the base are raised too. When inManageUndoRedo is true, the
			// edit is recorded in the undo history.
			SetValue(frame, inValue, v => { frame = v; OnFrameChanged("Frame"); }, "Frame", inManageUndoRedo);
		}

		/// <summary>
		/// Sets the frame.
		/// </summary>
		/// <param name="inValue">The in value.</param>
		/// <remarks>This method does not take care of Undo/Redo.</remarks>
		public void SetFrameRaw(Frame inValue)
		{
			// Only the field is assigned. This records no undo entry and raises no change event,
			// so callers must refresh any dependents themselves.
			frame = inValue;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BasicFrameRef"/> class.
		/// </summary>
		public BasicFrameRef()
		{
			// The default instance starts on the OXYZ frame, so the parameterless factory delegate
			// gives a usable frame.
			frame = Frame.OXYZ;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BasicFrameRef" /> class.
		/// </summary>
		/// <param name="inFrame">The in frame.</param>
		public BasicFrameRef(Frame inFrame)
		{
			frame = inFrame;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BasicFrameRef" /> class.
		/// </summary>
		/// <param name="inReader">The IReader.</param>
		private BasicFrameRef(IReader inReader)
			: base(inReader)
		{
			// The reader constructor reads the base part first and then "Frame", matching the
			// order used by WriteRaw.
			frame = inReader.ReadReadableStruct<Frame>("Frame");
		}

		/// <summary>
		/// Copy constructor: initializes a new instance of the <see cref="BasicFrameRef "/> class.
		/// </summary>
		/// <param name="inBasicFrameRef">The in basic frame ref.</param>
		public BasicFrameRef(BasicFrameRef inBasicFrameRef)
			: this(inBasicFrameRef, null)
		{
		}

		/// <summary>
		/// Copy constructor: initializes a new instance of the <see cref="BasicFrameRef "/> class.
		/// </summary>
		/// <param name="inBasicFrameRef">The in basic frame ref.</param>
		/// <param name="inInfos">The in infos.</param>
		public BasicFrameRef(BasicFrameRef inBasicFrameRef, CopyingInfos inInfos)
			: base(inBasicFrameRef, inInfos)
		{
			frame = inBasicFrameRef.frame;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BasicFrameRef" /> class.
		/// </summary>
		/// <param name="inDocument">The in document.</param>
		/// <param name="inMacroAction">The in macro action.</param>
		/// <remarks>This constructor is usefull for displaying and manipulations tasks.</remarks>
		public BasicFrameRef(IDocument inDocument, IBasicFrameRefMacroAction inMacroAction)
			: base(inDocument, inMacroAction)
		{
			// The starting frame is taken from the macro action, and the base constructor receives
			// the document and the action.
			frame = inMacroAction.Frame;
		}

		/// <summary>
		/// Determines whether the specified <see cref="object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as BasicFrameRef);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			// The hash comes from object identity, so it stays stable when Frame changes. Equal
			// instances will usually hash differently.
			return RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>
		/// This method applies units from an UnitsConfiguration instance to the frame.
		/// </summary>
		/// <param name="inConfiguration">Configuration of units.</param>
		/// <returns>True if something changed</returns>
		public override bool ApplyUnits(UnitsConfiguration inConfiguration)
		{
			bool result = frame.ApplyUnits(inConfiguration);
			// The change is raised even when the conversion altered nothing.
			OnFrameChanged("Frame");
			// Both results are combined with |=, so the return value is true when the frame
			// or the base reports a change.
			result |= base.ApplyUnits(inConfiguration);
			return result;
		}

		/// <summary>
		/// This method applies units from an UnitsConfiguration instance to the frame without raising the PropertyChanged event.
		/// <param name="inConfiguration">Configuration of units.</param>
		/// <returns>True if something changed</returns>
		public override bool ApplyUnitsRaw(UnitsConfiguration inConfiguration)
		{
			// This is the same conversion as ApplyUnits, but it raises no change event.
			bool result = frame.ApplyUnits(inConfiguration);
			result |= base.ApplyUnitsRaw(inConfiguration);
			return result;
		}

		/// <summary>
		/// Returns True is the type is basic.
		/// </summary>
		public override bool IsBasic
		{
			get { return true; }
		}

		/// <summary>
		/// Returns the equalged constraints if the object is a provider.
		/// </summary>
		public override IConstrainsProvider IsConstrainsProvider
		{
			// Null means this reference provides no constraints.
			get { return null; }
		}

		/// <summary>
		/// Creates a macro action with the provided positionable object. For user interface experience only.
		/// </summary>
		/// <param name="inPositionableSceneObject">The in positionable scene object.</param>
		/// <returns>The macro action.</returns>
		public override IFrameRefMacroAction CreateMacroAction(IPositionableSceneObject inPositionableSceneObject)
		{
			// The scene object passed in is ignored, and the action is built from this reference
			// alone.
			return new BasicFrameRefMacroAction(this);
		}

		/// <summary>
		/// Returns True if the current instance support the SetPo method.
		/// </summary>
		public override bool CanSetPo
		{
			get { return true; }
		}

		// Remarks: this method does not call undo history
		/// <summary>
		/// Sets the Po.
		/// </summary>
		/// <param name="inOrigin">The in origin.</param>
		public override void SetPo(Point inOrigin)
		{
			// Only the origin of the stored frame is changed in place. This records no undo entry
			// and raises no change event.
			frame.Po = inOrigin;
		}

		/// <summary>
		/// Returns True if the current instance support the SetFr method.
		/// </summary>
		public override bool CanSetFr
		{
			get { return true; }
		}

		/// <summary>
		/// Sets the Fr.
		/// </summary>
		/// <param name="inFrame">The in frame.</param>
		/// <param name="inManageUndoRedo">if set to <c>true</c> this method manage Undo History.</param>
		public override void SetFr(Frame inFrame, bool inManageUndoRedo)
		{
			// Both the undo-aware path and the change notification come from SetFrame.
			SetFrame(inFrame, inManageUndoRedo);
		}

		/// <summary>
		/// Sets the frame without raising the PropertChanged event.
		/// </summary>
		/// <param name="inFrame">The frame.</param>
		public override void SetFrRaw(Frame inFrame)
		{
			SetFrameRaw(inFrame);
		}

		/// <summary>
		/// Gets the frame.
		/// </summary>
		/// <returns>The frame.</returns>
		protected override Frame GetFrame()
		{
			return frame;
		}

		/// <summary>
		/// Determines whether the specified object is similar.
		/// </summary>
		/// <param name="inOther">The object.</param>
		/// <returns>True if objects are similar.</returns>
		public override bool IsSimilar(object inOther)
		{
			BasicFrameRef other = inOther as BasicFrameRef;
			if (other == null)
			{
				return false;
			}

			if (!frame.Equals(other.frame))
			{
				return false;
			}
			// The frame is compared first, so the base comparison runs only when the frames match.
			return base.IsSimilar(other);
		}

		public bool Equals(BasicFrameRef other)
		{
			if (other == null)
			{
				return false;
			}

			if (!frame.Equals(other.frame))
			{
				return false;
			}
			return base.Equals(other);
		}

		/// <summary>
		/// Tries to convert and make equal the specified other object.
		/// </summary>
		/// <param name="inOther">The object.</param>
		/// <returns>True if the object could be converted and made equal.</returns>
		public override bool Equalise(object inOther)
		{
			BasicFrameRef other = inOther as BasicFrameRef;
			if (other == null)
			{
				return false;
			}
			bool returnedValue = false;

			if (!frame.Equals(other.frame))
			{
				// The change goes through the Frame property, so the undo history records it and
				// the change is raised.
				Frame = other.frame;
				returnedValue = true;
			}
			
			// A non-short-circuit | is used so that base.Equalise always runs.
			return returnedValue | base.Equalise(inOther);
		}

		/// <summary>
		/// The GetKnownType method helps the generation of known objects.
		/// This method is used by the WCF serializer to get the list of the derived classes.
		/// </summary>
		/// <returns></returns>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// The WCF serializer resolves this method by name through KnownType("GetKnownType").
			// Preserve keeps it from being removed.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		/// <summary>
		/// Gets the type identifier. The type identifier is located onto the KnownObjectDescriptor type.
		/// </summary>
		/// <returns>The type identifier.</returns>
		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		/// <summary>
		/// Gets the instantiate known object delegate.
		/// </summary>
		/// <returns>The instantiation delegate.</returns>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new BasicFrameRef();
		}

		/// <summary>
		/// Gets the instantiate with reader known object delegate.
		/// </summary>
		/// <returns>The instantiate with reader known object delegate.</returns>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return reader => new BasicFrameRef(reader);
		}

		/// <summary>
		/// Gets an array of all known object representing this instance (so that's an array of the class hierarchy).
		/// This method should be aggregative and should internally call the base class implementation.
		/// </summary>
		/// <returns>An array of all known object representing this instance.</returns>
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(BasicFrameRef) };
		}

		/// <summary>
		/// Clone the current instance.
		/// </summary>
		/// <returns>The clone.</returns>
		public override object Clone()
		{
			return new BasicFrameRef(this);
		}

		/// <summary>
		/// Creates a copy of the current instance. The input informations may be used for references.
		/// </summary>
		/// <param name="inInfos">The Copying informations. Transmit wires and other element by references.</param>
		/// <returns>The Copy.</returns>
		public override object Copy(CopyingInfos inInfos)
		{
			return new BasicFrameRef(this, inInfos);
		}

		/// <summary>
		/// Writes the specified inWriter and returns the number of written bytes.
		/// </summary>
		/// <param name="inWriter">The in writer.</param>
		/// <returns></returns>
		protected override long WriteRaw(IWriter inWriter)
		{
			long result = base.WriteRaw(inWriter);
			// The base is written before "Frame". ReadRaw and the reader constructor must read in
			// this same order.
			result += inWriter.WriteWritableStruct("Frame", ref frame);
			return result;
		}

		/// <summary>
		/// Reads the specified inReader and instantiates accordingly the current object.
		/// </summary>
		/// <param name="inReader">The in reader.</param>
		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			frame = inReader.ReadReadableStruct<Frame>("Frame");
		}
	}
}
