using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Macros;
using GalriVo.Base.Types;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Documents;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Constraints
{
	/// <summary>
	/// Joins two frames.
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public class FrameOnFrameConstraintMacroAction : PairConstraintMacroAction<FrameOnFrameConstraint>, IFrameOnFrameConstraintMacroAction, IEquatable<FrameOnFrameConstraintMacroAction>
	{
		#region Private Fields

		/// <summary>
		/// Source and destination frame kinds stay Unknown until set from a live constraint or read
		/// from a stream.
		/// </summary>
		private ProvidedFrameType sourceFrameType;
		private ProvidedFrameType destinationFrameType;

		/// <summary>
		/// Offsets and rotations are applied as given; the setters do no range check or
		/// normalisation.
		/// </summary>
		private double xOffset;
		private double yOffset;
		private double zOffset;
		private double xRotation;
		private double yRotation;
		private double zRotation;

		#endregion

		#region Public Properties

		[DataMember]
		public ProvidedFrameType SourceFrameType
		{
			get
			{
				return sourceFrameType;
			}
			set
			{
				sourceFrameType = value;
			}
		}

		[DataMember]
		public ProvidedFrameType DestinationFrameType
		{
			get
			{
				return destinationFrameType;
			}
			set
			{
				destinationFrameType = value;
			}
		}

		[DataMember]
		public double XOffset 
		{
			get
			{
				return xOffset;
			}
			set
			{
				xOffset = value;
			}
		}

		[DataMember]
		public double YOffset
		{
			get
			{
				return yOffset;
			}
			set
			{
				yOffset = value;
			}
		}

		[DataMember]
		public double ZOffset
		{
			get
			{
				return zOffset;
			}
			set
			{
				zOffset = value;
			}
		}

		[DataMember]
		public double XRotation
		{
			get
			{
				return xRotation;
			}
			set
			{
				xRotation = value;
			}
		}

		[DataMember]
		public double YRotation
		{
			get
			{
				return yRotation;
			}
			set
			{
				yRotation = value;
			}
		}

		[DataMember]
		public double ZRotation
		{
			get
			{
				return zRotation;
			}
			set
			{
				zRotation = value;
			}
		}
	
		#endregion

		#region Constructors

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public FrameOnFrameConstraintMacroAction() : base()
		{
			// A fresh action has Unknown frame kinds and zero offsets and rotations, so it
			// compares equal to any other fresh one.
			sourceFrameType = ProvidedFrameType.Unknown;
			destinationFrameType = ProvidedFrameType.Unknown;
			xOffset = 0;
			yOffset = 0;
			zOffset = 0;
			xRotation = 0;
			yRotation = 0;
			zRotation = 0;
		}

		/// <summary>
		/// Since Constraints can be applied to SceneObjects that are persistent in the Scene,
		/// such as PointPath, a reference needs to be maintained to the last known SceneObject.
		/// </summary>
		public FrameOnFrameConstraintMacroAction(FrameOnFrameConstraint inSceneObject, IPositionableSceneObject inPositionableSceneObject) : base(inSceneObject, inPositionableSceneObject)
		{
			// Takes a snapshot of the live constraint's settings, so later edits to that
			// constraint do not reach this action.
			sourceFrameType = inSceneObject.SourceFrameType;
			destinationFrameType = inSceneObject.DestinationFrameType;
			xOffset = inSceneObject.XOffset;
			yOffset = inSceneObject.YOffset;
			zOffset = inSceneObject.ZOffset;
			xRotation = inSceneObject.XRotation;
			yRotation = inSceneObject.YRotation;
			zRotation = inSceneObject.ZRotation;
		}
	
		/// <summary>
		/// Instanciation from IReader.
		/// </summary>
		protected FrameOnFrameConstraintMacroAction(IReader inReader) : base(inReader)
		{
			// These reads must keep the order and keys used in WriteRaw: two enum bytes, then
			// three offsets, then three rotations. Any other order would shift every value after
			// it.
			sourceFrameType = (ProvidedFrameType)inReader.ReadEnumAsByte("SourceFrameType");
			destinationFrameType = (ProvidedFrameType)inReader.ReadEnumAsByte("DestinationFrameType");
			xOffset = inReader.ReadDouble("XOffset");
			yOffset = inReader.ReadDouble("YOffset");
			zOffset = inReader.ReadDouble("ZOffset");
			xRotation = inReader.ReadDouble("XRotation");
			yRotation = inReader.ReadDouble("YRotation");
			zRotation = inReader.ReadDouble("ZRotation");
		}
	
		/// <summary>
		/// Copy Constructor.
		/// </summary>
		public FrameOnFrameConstraintMacroAction(FrameOnFrameConstraintMacroAction inFrameOnFrameConstraintMacroAction) 
			: this(inFrameOnFrameConstraintMacroAction, null)
		{
		}

		/// <summary>
		/// Copy Constructor.
		/// </summary>
		public FrameOnFrameConstraintMacroAction(FrameOnFrameConstraintMacroAction inFrameOnFrameConstraintMacroAction, CopyingInfos inInfos) 
			: base(inFrameOnFrameConstraintMacroAction, inInfos)
		{
			// Both copy constructors end here. Every field is value-typed, so the copy shares no
			// state with the source.
			sourceFrameType = inFrameOnFrameConstraintMacroAction.sourceFrameType;
			destinationFrameType = inFrameOnFrameConstraintMacroAction.destinationFrameType;
			xOffset = inFrameOnFrameConstraintMacroAction.xOffset;
			yOffset = inFrameOnFrameConstraintMacroAction.yOffset;
			zOffset = inFrameOnFrameConstraintMacroAction.zOffset;
			xRotation = inFrameOnFrameConstraintMacroAction.xRotation;
			YRotation = inFrameOnFrameConstraintMacroAction.YRotation;
			ZRotation = inFrameOnFrameConstraintMacroAction.ZRotation;
		}
	
		#endregion

		#region Public Overrides

		/// <summary>
		/// A non-matching type turns into null through the cast, and Equals then returns false.
		/// </summary>
		public override bool Equals(object obj)
		{
			return Equals(obj as FrameOnFrameConstraintMacroAction);
		}

		public override int GetHashCode()
		{
			// The hash uses only the frame kinds, since offsets and rotations are compared within a
			// tolerance and cannot be hashed consistently with Equals.
			unchecked
			{
				return (sourceFrameType.GetHashCode() * 397) ^ destinationFrameType.GetHashCode();
			}
		}

		/// <summary>
		/// Creates a new instance not already initialized IConstraint, using this IConstraintMacroAction.
		/// </summary>
		public override IConstraint CreateConstraint(IDocument inDocument)
		{
			// The constraint gets this action passed in and reads its settings from it. The
			// returned constraint is not yet initialised.
			return new FrameOnFrameConstraint(inDocument, this);
		}
	
		#endregion
		
		#region IEquatable Implementation
		
		/// <summary>
		/// Compares the fields declared here, then the state held by the base class.
		/// </summary>
		public bool Equals(FrameOnFrameConstraintMacroAction other)
		{
			// The cast to object avoids calling any overloaded == and tests only for a null
			// reference.
			if (other == null) return false;
			if (sourceFrameType != other.sourceFrameType) return false;
			if (destinationFrameType != other.destinationFrameType) return false;
			// Each offset and rotation is compared within the same fixed tolerance, so tiny
			// floating-point drift after a save and load still counts as equal.
			if (!xOffset.EqualsWithTol(other.xOffset, 1.7453292519943296e-05))
				return false;
			if (!yOffset.EqualsWithTol(other.yOffset, 1.7453292519943296e-05))
				return false;
			if (!zOffset.EqualsWithTol(other.zOffset, 1.7453292519943296e-05))
				return false;
			if (!xRotation.EqualsWithTol(other.xRotation, GalriVo.Base.Maths.Tolerances.AngleRadian))
				return false;
			if (!yRotation.EqualsWithTol(other.yRotation, GalriVo.Base.Maths.Tolerances.AngleRadian))
				return false;
			if (!zRotation.EqualsWithTol(other.zRotation, GalriVo.Base.Maths.Tolerances.AngleRadian))
				return false;
			return base.Equals(other);
		}

		#endregion

		#region IKnownObject Implementation

		/// <summary>
		/// This identifier marks the type in stored data. Changing it would stop earlier saved
		/// actions from resolving to this class.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("0BB2C373-BC59-4E2D-A8AF-C1076F4FCB9E");

		/// <summary>
		/// The data contract serializer calls this only by the name given in KnownType. It has no
		/// direct callers, so it must not be renamed or removed.
		/// </summary>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// Returns every type the application's factory knows about, so any registered object
			// can appear in the data contract graph.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}
	
		/// <summary>
		/// Returns the type identifier of the current instance.
		/// Each KnownObject should have an unique identifier.
		/// </summary>
		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}
	
		/// <summary>
			/// Returns a Delegate method that is able to instanciate a new instance of
			/// this KnownObject.
			/// </summary>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			// Used when a type identifier is resolved with no reader; every value starts at its
			// default.
			return () => new FrameOnFrameConstraintMacroAction();
		}
	
		/// <summary>
		/// Returns a Delegate method that is able to instanciate a new instance of
		/// this KnownObject using an IReader.
		/// </summary>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			// Used when loading; delegates to the protected reader constructor, which fills every
			// field from the stream.
			return (IReader reader) => new FrameOnFrameConstraintMacroAction(reader);
		}
	
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(FrameOnFrameConstraintMacroAction) };
		}
	
		#endregion

		#region ICloneable Implementation
		
		/// <summary>
		/// Creates a new instance that is a copy of the current instance.
		/// </summary>
		public override object Clone()
		{
			// A clone carries no CopyingInfos, so it is the same as Copy(null).
			return new FrameOnFrameConstraintMacroAction(this);
		}
		
		#endregion
		
		#region ICopyable Implementation
		
		/// <summary>
		/// Creates a copy of the current instance.
		/// </summary>
		public override object Copy(CopyingInfos inInfos)
		{
			return new FrameOnFrameConstraintMacroAction(this, inInfos);
		}
		
		#endregion
		
		#region IWritable Implementation
		
		/// <summary>
		/// Writes the object with a writer.
		/// </summary>
		protected override long WriteRaw(IWriter inWriter)
		{
			// The base data is written first so that ReadRaw and the reader constructor, which
			// call the base first, find it at the front. The return value is the total number of
			// bytes written.
			long size = base.WriteRaw(inWriter);
			// Each frame kind is stored as a single byte, so its underlying value must fit in 0 to
			// 255.
			size += inWriter.WriteEnumAsByte<ProvidedFrameType>("SourceFrameType", (byte)sourceFrameType);
			size += inWriter.WriteEnumAsByte<ProvidedFrameType>("DestinationFrameType", (byte)destinationFrameType);
			size += inWriter.WriteDouble("XOffset", xOffset);
			size += inWriter.WriteDouble("YOffset", yOffset);
			size += inWriter.WriteDouble("ZOffset", zOffset);
			size += inWriter.WriteDouble("XRotation", xRotation);
			size += inWriter.WriteDouble("YRotation", yRotation);
			size += inWriter.WriteDouble("ZRotation", zRotation);
			return size;
		}
			
		#endregion
		
		#region IReadable Implementation
		
		/// <summary>
		/// Reads the object with a reader.
		/// </summary>
		protected override void ReadRaw(IReader inReader)
		{
			// Same layout as the reader constructor; both must change together with WriteRaw.
			base.ReadRaw(inReader);
			sourceFrameType = (ProvidedFrameType)inReader.ReadEnumAsByte("SourceFrameType");
			destinationFrameType = (ProvidedFrameType)inReader.ReadEnumAsByte("DestinationFrameType");
			xOffset = inReader.ReadDouble("XOffset");
			yOffset = inReader.ReadDouble("YOffset");
			zOffset = inReader.ReadDouble("ZOffset");
			xRotation = inReader.ReadDouble("XRotation");
			yRotation = inReader.ReadDouble("YRotation");
			zRotation = inReader.ReadDouble("ZRotation");
		}
		
		#endregion
	}
}
