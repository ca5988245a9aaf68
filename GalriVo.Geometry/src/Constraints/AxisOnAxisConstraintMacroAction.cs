/*
 * Records an axis-on-axis constraint as a replayable macro step. On top of the distance data kept
 * by the base, it stores which kind of axis was taken from the source object and which from the
 * destination object. An instance is filled from a live constraint, copied, or restored either by
 * the data-contract serializer through its properties or by the binary reader through the reader
 * constructor and ReadRaw. WriteRaw and ReadRaw both handle the base fields first and then the two
 * axis bytes, and CreateConstraint hands the step to a new AxisOnAxisConstraint in a target
 * document.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Constraints
{
	/// <summary>
	/// The named static method supplies the data-contract serializer's known types at run time, so
	/// any type the application's factory lists may appear in this object's graph.
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public class AxisOnAxisConstraintMacroAction : DistanceConstraintMacroAction<AxisOnAxisConstraint>, IAxisOnAxisConstraintMacroAction
	{
		private static readonly Guid TypeIdentifier = new Guid("EF51BF64-E920-42BF-A290-8EDE8BF00F5F");
		private ProvidedAxisType sourceAxisType;
		private ProvidedAxisType destinationAxisType;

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

		public AxisOnAxisConstraintMacroAction()
		{
			sourceAxisType = ProvidedAxisType.Unknown;
			destinationAxisType = ProvidedAxisType.Unknown;
		}

		/// <summary>
		/// Captures both axis kinds from the constraint at recording time; the base constructor
		/// takes the rest of the state from the same constraint and the positionable object.
		/// </summary>
		public AxisOnAxisConstraintMacroAction(AxisOnAxisConstraint inSceneObject, IPositionableSceneObject inPositionableSceneObject)
			: base(inSceneObject, inPositionableSceneObject)
		{
			sourceAxisType = inSceneObject.SourceAxisType;
			destinationAxisType = inSceneObject.DestinationAxisType;
		}

		protected AxisOnAxisConstraintMacroAction(IReader inReader)
			: base(inReader)
		{
			// Streams older than 1.0.1 hold no axis bytes after the base data, so nothing is read
			// and the reader stays where the next value begins.
			if (inReader.FileVersion.IsBefore(1, 0, 1))
			{
				// Backward compatibility
				sourceAxisType = ProvidedAxisType.Unknown;
				destinationAxisType = ProvidedAxisType.Unknown;
			}
			else
			{
				// Read in the order WriteRaw writes them; swapping the two lines would exchange
				// source and destination.
				sourceAxisType = (ProvidedAxisType)inReader.ReadEnumAsByte("SourceAxisType");
				destinationAxisType = (ProvidedAxisType)inReader.ReadEnumAsByte("DestinationAxisType");
			}
		}

		public AxisOnAxisConstraintMacroAction(AxisOnAxisConstraintMacroAction inAxisOnAxisConstraintMacroAction)
			: this(inAxisOnAxisConstraintMacroAction, null)
		{
		}

		public AxisOnAxisConstraintMacroAction(AxisOnAxisConstraintMacroAction inAxisOnAxisConstraintMacroAction, CopyingInfos inInfos)
			: base(inAxisOnAxisConstraintMacroAction, inInfos)
		{
			sourceAxisType = inAxisOnAxisConstraintMacroAction.sourceAxisType;
			destinationAxisType = inAxisOnAxisConstraintMacroAction.destinationAxisType;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as AxisOnAxisConstraintMacroAction);
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>
		/// The new constraint is built in the given document from this step's stored state, and
		/// each call makes a separate constraint.
		/// </summary>
		public override IConstraint CreateConstraint(IDocument inDocument)
		{
			return new AxisOnAxisConstraint(inDocument, this);
		}

		/// <summary>
		/// Equality covers the two axis types, then the base fields.
		/// </summary>
		public bool Equals(AxisOnAxisConstraintMacroAction other)
		{
			if (other == null)
			{
				return false;
			}

			if (sourceAxisType != other.sourceAxisType)
			{
				return false;
			}

			if (destinationAxisType != other.destinationAxisType)
			{
				return false;
			}

			return base.Equals(other);
		}

    [PreserveAttribute]
		private static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return delegate { return new AxisOnAxisConstraintMacroAction(); };
		}

		/// <summary>
		/// The reader constructor is protected, so this delegate is how a factory builds the step
		/// from a stream.
		/// </summary>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return delegate(IReader reader) { return new AxisOnAxisConstraintMacroAction(reader); };
		}

		public override Type[] GetKnownTypes()
		{
			return new[] { typeof(AxisOnAxisConstraintMacroAction) };
		}

		public override object Clone()
		{
			return new AxisOnAxisConstraintMacroAction(this);
		}

		public override object Copy(CopyingInfos inInfos)
		{
			return new AxisOnAxisConstraintMacroAction(this, inInfos);
		}

		protected override long WriteRaw(IWriter inWriter)
		{
			long writtenBytes = base.WriteRaw(inWriter);
			// Each kind is cast to a single byte, so only the low 8 bits of its value are kept;
			// the returned counts add to the base total.
			writtenBytes += inWriter.WriteEnumAsByte<ProvidedAxisType>("SourceAxisType", (byte)sourceAxisType);
			writtenBytes += inWriter.WriteEnumAsByte<ProvidedAxisType>("DestinationAxisType", (byte)destinationAxisType);
			return writtenBytes;
		}

		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			if (inReader.FileVersion.IsBefore(1, 0, 1))
			{
				// Backward compatibility
				sourceAxisType = ProvidedAxisType.Unknown;
				destinationAxisType = ProvidedAxisType.Unknown;
			}
			else
			{
				sourceAxisType = (ProvidedAxisType)inReader.ReadEnumAsByte("SourceAxisType");
				destinationAxisType = (ProvidedAxisType)inReader.ReadEnumAsByte("DestinationAxisType");
			}
		}
	}
}
