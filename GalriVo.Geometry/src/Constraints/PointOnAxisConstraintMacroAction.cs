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
	/// Positioned a Point on the Axis.
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public class PointOnAxisConstraintMacroAction : DistanceConstraintMacroAction<PointOnAxisConstraint>, IPointOnAxisConstraintMacroAction, IEquatable<PointOnAxisConstraintMacroAction>
	{
		#region Private Fields
		
		/// <summary>
		/// Source point kind and destination axis kind; both are Unknown by default.
		/// </summary>
		private ProvidedPointType sourcePointType;
		private ProvidedAxisType destinationAxisType;
		
		#endregion
	
		#region Public Properties

		[DataMember]
		public ProvidedPointType SourcePointType
		{
			get
			{
				return sourcePointType;
			}
			set
			{
				sourcePointType = value;
			}
		}

		[DataMember]
		public ProvidedAxisType DestinationAxisType
		{
			get
			{
				return destinationAxisType;
			}
			set
			{
				destinationAxisType = value;
			}
		}

		#endregion
	
		#region Constructors
	
		/// <summary>
		/// Default Constructor.
		/// </summary>
		public PointOnAxisConstraintMacroAction() : base()
		{
			// Both kinds start Unknown until assigned.
			sourcePointType = ProvidedPointType.Unknown;
			destinationAxisType = ProvidedAxisType.Unknown;
		}
	
		/// <summary>
		/// Since Constraints can be applied to SceneObjects that are persistent in the Scene,
		/// such as PointPath, a reference needs to be maintained to the last known SceneObject.
		/// </summary>
		public PointOnAxisConstraintMacroAction(PointOnAxisConstraint inSceneObject, IPositionableSceneObject inPositionableSceneObject) : base(inSceneObject, inPositionableSceneObject)
		{
			// Takes the two kinds from the live constraint; the base constructor takes the rest.
			sourcePointType = inSceneObject.SourcePointType;
			destinationAxisType = inSceneObject.DestinationAxisType;
		}
	
		/// <summary>
		/// Instanciation from IReader.
		/// </summary>
		protected PointOnAxisConstraintMacroAction(IReader inReader) : base(inReader)
		{
			// The source point byte is present in every version and comes first.
			sourcePointType = (ProvidedPointType)inReader.ReadEnumAsByte("SourcePointType");
			// Streams older than 1.0.1 end before DestinationAxisType, so nothing is read and the
			// axis kind becomes Unknown.
			if(inReader.FileVersion.IsBefore(1,0,1))
				destinationAxisType = ProvidedAxisType.Unknown;
			else
				destinationAxisType = (ProvidedAxisType)inReader.ReadEnumAsByte("DestinationAxisType");
		}
	
		/// <summary>
		/// Copy Constructor.
		/// </summary>
		public PointOnAxisConstraintMacroAction(PointOnAxisConstraintMacroAction inPointOnAxisConstraintMacroAction) 
			: this(inPointOnAxisConstraintMacroAction, null)
		{
		}

		/// <summary>
		/// Copy Constructor.
		/// </summary>
		public PointOnAxisConstraintMacroAction(PointOnAxisConstraintMacroAction inPointOnAxisConstraintMacroAction, CopyingInfos inInfos) 
			: base(inPointOnAxisConstraintMacroAction, inInfos)
		{
			// Plain enum copies; the copy is independent of the source.
			sourcePointType = inPointOnAxisConstraintMacroAction.sourcePointType;
			destinationAxisType = inPointOnAxisConstraintMacroAction.destinationAxisType;
		}
	
		#endregion
	
		#region Public Overrides
	
		public override bool Equals(object obj)
		{
			return Equals(obj as PointOnAxisConstraintMacroAction);
		}

		public override int GetHashCode()
		{
			// Derived from fields that Equals compares.
			unchecked
			{
				return ((int)sourcePointType * 397) ^ (int)destinationAxisType;
			}
		}

		/// <summary>
		/// Creates a new instance not already initialized IConstraint, using this IConstraintMacroAction.
		/// </summary>
		public override IConstraint CreateConstraint(IDocument inDocument)
		{
			// The new constraint reads its settings from this action; the caller initialises it.
			return new PointOnAxisConstraint(inDocument, this);
		}
	
		#endregion
		
		#region IEquatable Implementation
		
		/// <summary>
		/// The two kinds take part, then the base-class data.
		/// </summary>
		public bool Equals(PointOnAxisConstraintMacroAction other)
		{
			if (other == null) return false;
			if (sourcePointType != other.sourcePointType) return false;
			if (destinationAxisType != other.destinationAxisType) return false;
			return base.Equals(other);
		}
		
		#endregion
		
		#region IKnownObject Implementation
	
		/// <summary>
		/// Identifies this type in saved data; it must stay fixed so stored actions still load.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("F3616323-D16B-4E03-92E2-DEB4B3BD5D47");

		/// <summary>
		/// Called by the serializer through the KnownType name only.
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
			return () => new PointOnAxisConstraintMacroAction();
		}
	
		/// <summary>
		/// Returns a Delegate method that is able to instanciate a new instance of
		/// this KnownObject using an IReader.
		/// </summary>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			// Loading path; handles files with or without the destination axis byte.
			return (IReader reader) => new PointOnAxisConstraintMacroAction(reader);
		}
	
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(PointOnAxisConstraintMacroAction) };
		}
	
		#endregion

		#region ICloneable Implementation
		
		/// <summary>
		/// Creates a new instance that is a copy of the current instance.
		/// </summary>
		public override object Clone()
		{
			return new PointOnAxisConstraintMacroAction(this);
		}
		
		#endregion
		
		#region ICopyable Implementation
		
		/// <summary>
		/// Creates a copy of the current instance.
		/// </summary>
		public override object Copy(CopyingInfos inInfos)
		{
			return new PointOnAxisConstraintMacroAction(this, inInfos);
		}
		
		#endregion
		
		#region IWritable Implementation
		
		/// <summary>
		/// Writes the object with a writer.
		/// </summary>
		protected override long WriteRaw(IWriter inWriter)
		{
			// The layout is base data, then source point byte, then destination axis byte,
			// matching the order of both readers.
			long size = base.WriteRaw(inWriter);
			size += inWriter.WriteEnumAsByte<ProvidedPointType>("SourcePointType", (byte)sourcePointType);
			size += inWriter.WriteEnumAsByte<ProvidedPointType>("DestinationAxisType", (byte)destinationAxisType);
			return size;
		}
			
		#endregion
		
		#region IReadable Implementation
		
		/// <summary>
		/// Reads the object with a reader.
		/// </summary>
		protected override void ReadRaw(IReader inReader)
		{
			// Mirrors the reader constructor: the source byte is always read, and the destination
			// byte only from 1.0.1 on.
			base.ReadRaw(inReader);
			sourcePointType = (ProvidedPointType)inReader.ReadEnumAsByte("SourcePointType");
			if(inReader.FileVersion.IsBefore(1,0,1))
				destinationAxisType = ProvidedAxisType.Unknown;
			else
				destinationAxisType = (ProvidedAxisType)inReader.ReadEnumAsByte("DestinationAxisType");
		}
			
		#endregion
	}
}
