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
	/// Positioned the Axis on a Point.
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public class AxisOnPointConstraintMacroAction : DistanceConstraintMacroAction<AxisOnPointConstraint>, IAxisOnPointConstraintMacroAction, IEquatable<AxisOnPointConstraintMacroAction>
	{
		#region Private Fields
	
		/// <summary>
		/// Source axis kind and destination point kind; both start as Unknown.
		/// </summary>
		private ProvidedAxisType sourceAxisType;
		private ProvidedPointType destinationPointType;

		#endregion
	
		#region Public Properties

		[DataMember]
		public ProvidedAxisType SourceAxisType
		{
			get
			{
				return sourceAxisType;
			}
			set
			{
				sourceAxisType = value;
			}
		}

		[DataMember]
		public ProvidedPointType DestinationPointType
		{
			get
			{
				return destinationPointType;
			}
			set
			{
				destinationPointType = value;
			}
		}

		#endregion
	
		#region Constructors
	
		/// <summary>
		/// Default Constructor.
		/// </summary>
		public AxisOnPointConstraintMacroAction() : base()
		{
			// A new action has both kinds Unknown until set through the properties, a live
			// constraint or a reader.
			sourceAxisType = ProvidedAxisType.Unknown;
			destinationPointType = ProvidedPointType.Unknown;
		}
	
		/// <summary>
		/// Since Constraints can be applied to SceneObjects that are persistent in the Scene,
		/// such as PointPath, a reference needs to be maintained to the last known SceneObject.
		/// </summary>
		public AxisOnPointConstraintMacroAction(AxisOnPointConstraint inSceneObject, IPositionableSceneObject inPositionableSceneObject) : base(inSceneObject, inPositionableSceneObject)
		{
			// Copies only the two kind values here; the distance data is taken by the base
			// constructor.
			sourceAxisType = inSceneObject.SourceAxisType;
			destinationPointType = inSceneObject.DestinationPointType;			
		}
	
		/// <summary>
		/// Instanciation from IReader.
		/// </summary>
		protected AxisOnPointConstraintMacroAction(IReader inReader) : base(inReader)
		{
			// Streams older than 1.0.1 hold no SourceAxisType byte. Reading nothing here keeps
			// DestinationPointType on its own byte, and the axis kind falls back to Unknown.
			if(inReader.FileVersion.IsBefore(1,0,1))
				sourceAxisType = ProvidedAxisType.Unknown;
			else
				sourceAxisType = (ProvidedAxisType)inReader.ReadEnumAsByte("SourceAxisType");
			
			// Read in every version; it must come after the optional source byte to match the
			// order in WriteRaw.
			destinationPointType = (ProvidedPointType)inReader.ReadEnumAsByte("DestinationPointType");
		}
	
		/// <summary>
		/// Copy Constructor.
		/// </summary>
		public AxisOnPointConstraintMacroAction(AxisOnPointConstraintMacroAction inAxisOnPointConstraintMacroAction) 
			: this(inAxisOnPointConstraintMacroAction, null)
		{
		}

		/// <summary>
		/// Copy Constructor.
		/// </summary>
		public AxisOnPointConstraintMacroAction(AxisOnPointConstraintMacroAction inAxisOnPointConstraintMacroAction, CopyingInfos inInfos) 
			: base(inAxisOnPointConstraintMacroAction, inInfos)
		{
			// Both fields are enums, so the copy shares no state with the source.
			sourceAxisType = inAxisOnPointConstraintMacroAction.sourceAxisType;
			destinationPointType = inAxisOnPointConstraintMacroAction.destinationPointType;
		}
	
		#endregion

		#region Public Overrides
	
		public override bool Equals(object obj)
		{
			return Equals(obj as AxisOnPointConstraintMacroAction);
		}

		public override int GetHashCode()
		{
			// The hash follows the two kinds compared by Equals.
			unchecked
			{
				return (sourceAxisType.GetHashCode() * 397) ^ destinationPointType.GetHashCode();
			}
		}

		/// <summary>
		/// Creates a new instance not already initialized IConstraint, using this IConstraintMacroAction.
		/// </summary>
		public override IConstraint CreateConstraint(IDocument inDocument)
		{
			// Builds a constraint from this action; initialising it is left to the caller.
			return new AxisOnPointConstraint(inDocument, this);
		}
	
		#endregion
		
		#region IEquatable Implementation
		
		/// <summary>
		/// Compares the two kinds, then the distance data in the base class.
		/// </summary>
		public bool Equals(AxisOnPointConstraintMacroAction other)
		{
			if (other == null) return false;
			if (sourceAxisType != other.sourceAxisType) return false;
			if (destinationPointType != other.destinationPointType) return false;
			return base.Equals(other);
		}

		#endregion	
		
		#region IKnownObject Implementation

		/// <summary>
		/// Stored with the data to pick this type on load. It must not change, or older files will
		/// no longer map to this class.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("D3CCA896-F880-41B9-9527-60A1DF6ACFD4");

		/// <summary>
		/// Reached only through the KnownType attribute by name, so it must not be renamed or
		/// removed.
		/// </summary>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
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
			return () => new AxisOnPointConstraintMacroAction();
		}
	
		/// <summary>
		/// Returns a Delegate method that is able to instanciate a new instance of
		/// this KnownObject using an IReader.
		/// </summary>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			// The loading path; the reader constructor handles streams both before and after
			// 1.0.1.
			return (IReader reader) => new AxisOnPointConstraintMacroAction(reader);
		}
	
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(AxisOnPointConstraintMacroAction) };
		}
	
		#endregion

		#region ICloneable Implementation
		
		/// <summary>
		/// Creates a new instance that is a copy of the current instance.
		/// </summary>
		public override object Clone()
		{
			return new AxisOnPointConstraintMacroAction(this);
		}
		
		#endregion
		
		#region ICopyable Implementation
		
		/// <summary>
		/// Creates a copy of the current instance.
		/// </summary>
		public override object Copy(CopyingInfos inInfos)
		{
			return new AxisOnPointConstraintMacroAction(this, inInfos);
		}
		
		#endregion
		
		#region IWritable Implementation
		
		/// <summary>
		/// Writes the object with a writer.
		/// </summary>
		protected override long WriteRaw(IWriter inWriter)
		{
			// The base class writes first, then source, then destination, each as one byte.
			// Readers expect exactly this order.
			long size = base.WriteRaw(inWriter);
			size += inWriter.WriteEnumAsByte<ProvidedAxisType>("SourceAxisType", (byte)sourceAxisType);
			size += inWriter.WriteEnumAsByte<ProvidedPointType>("DestinationPointType", (byte)destinationPointType);
			return size;
		}
			
		#endregion
		
		#region IReadable Implementation
		
		/// <summary>
		/// Reads the object with a reader.
		/// </summary>
		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			// Same version rule as the reader constructor: older streams skip the source byte, and
			// the kind becomes Unknown.
			if(inReader.FileVersion.IsBefore(1,0,1))
				sourceAxisType = ProvidedAxisType.Unknown;
			else
				sourceAxisType = (ProvidedAxisType)inReader.ReadEnumAsByte("SourceAxisType");
			
			destinationPointType = (ProvidedPointType)inReader.ReadEnumAsByte("DestinationPointType");
		}
		
		#endregion
	}
}
