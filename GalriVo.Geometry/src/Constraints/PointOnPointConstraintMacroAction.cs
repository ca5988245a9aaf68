/*
 * Records a point-on-point constraint as a replayable macro step. On top of the distance data held
 * by the base, it stores which kind of point was picked on the source object and which on the
 * destination object. It is built from a live constraint, a copy, the data-contract serializer
 * through its properties, or the binary reader. WriteRaw and ReadRaw keep the base fields first,
 * then the source byte, then the destination byte, and CreateConstraint turns the step into a new
 * PointOnPointConstraint in a target document.
 */
using System;
using System.Collections.Generic;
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
	/// The named static method gives the data-contract serializer the application factory's full
	/// type list when this object is serialized.
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public class PointOnPointConstraintMacroAction : DistanceConstraintMacroAction<PointOnPointConstraint>, IPointOnPointConstraintMacroAction
	{
		private static readonly Guid TypeIdentifier = new Guid("7F0488EA-6853-4819-B17C-F0F7AB7E0CD7");
		private ProvidedPointType sourcePointType;
		private ProvidedPointType destinationPointType;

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

		/// <summary>
		/// A blank step, as made by the parameterless factory delegate, starts with both kinds
		/// Unknown until the properties or ReadRaw fill them.
		/// </summary>
		public PointOnPointConstraintMacroAction()
		{
			sourcePointType = ProvidedPointType.Unknown;
			destinationPointType = ProvidedPointType.Unknown;
		}

		public PointOnPointConstraintMacroAction(PointOnPointConstraint inSceneObject, IPositionableSceneObject inPositionableSceneObject)
			: base(inSceneObject, inPositionableSceneObject)
		{
			sourcePointType = inSceneObject.SourcePointType;
			destinationPointType = inSceneObject.DestinationPointType;
		}

		protected PointOnPointConstraintMacroAction(IReader inReader)
			: base(inReader)
		{
			// Read without a version check, in the order WriteRaw writes; swapping the lines would
			// exchange source and destination.
			sourcePointType = (ProvidedPointType)inReader.ReadEnumAsByte("SourcePointType");
			destinationPointType = (ProvidedPointType)inReader.ReadEnumAsByte("DestinationPointType");
		}

		public PointOnPointConstraintMacroAction(PointOnPointConstraintMacroAction inPointOnPointConstraintMacroAction)
			: this(inPointOnPointConstraintMacroAction, null)
		{
		}

		public PointOnPointConstraintMacroAction(PointOnPointConstraintMacroAction inPointOnPointConstraintMacroAction, CopyingInfos inInfos)
			: base(inPointOnPointConstraintMacroAction, inInfos)
		{
			sourcePointType = inPointOnPointConstraintMacroAction.sourcePointType;
			destinationPointType = inPointOnPointConstraintMacroAction.destinationPointType;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as PointOnPointConstraintMacroAction);
		}

		/// <summary>
		/// For example, if the kinds convert to 2 and 5, the hash is 2 * 397 = 794, XOR 5 = 799.
		/// Swapping them gives 5 * 397 = 1985, XOR 2 = 1987, so mirrored pairs usually hash apart.
		/// The base fields never affect the result.
		/// </summary>
		public override int GetHashCode()
		{
			// Built from values that Equals compares, so equal steps share a hash.
			return ((int)sourcePointType * 397) ^ (int)destinationPointType;
		}

		/// <summary>
		/// The constraint is built in the given document from this step's stored state, and each
		/// call makes a new constraint.
		/// </summary>
		public override IConstraint CreateConstraint(IDocument inDocument)
		{
			return new PointOnPointConstraint(inDocument, this);
		}

		/// <summary>
		/// Source and destination point types take part, then the base state.
		/// </summary>
		public bool Equals(PointOnPointConstraintMacroAction other)
		{
			if (other == null)
			{
				return false;
			}

			// The base state is compared only after both kinds match.
			if (sourcePointType != other.sourcePointType)
			{
				return false;
			}

			if (destinationPointType != other.destinationPointType)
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
			return delegate { return new PointOnPointConstraintMacroAction(); };
		}

		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return delegate(IReader reader) { return new PointOnPointConstraintMacroAction(reader); };
		}

		public override Type[] GetKnownTypes()
		{
			return new[] { typeof(PointOnPointConstraintMacroAction) };
		}

		public override object Clone()
		{
			return new PointOnPointConstraintMacroAction(this);
		}

		public override object Copy(CopyingInfos inInfos)
		{
			return new PointOnPointConstraintMacroAction(this, inInfos);
		}

		protected override long WriteRaw(IWriter inWriter)
		{
			long writtenBytes = base.WriteRaw(inWriter);
			// Each kind is written as one byte, keeping only the low 8 bits of its value, and the
			// byte counts add to the base total.
			writtenBytes += inWriter.WriteEnumAsByte<ProvidedPointType>("SourcePointType", (byte) sourcePointType);
			writtenBytes += inWriter.WriteEnumAsByte<ProvidedPointType>("DestinationPointType", (byte) destinationPointType);
			return writtenBytes;
		}

		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			sourcePointType = (ProvidedPointType) inReader.ReadEnumAsByte("SourcePointType");
			destinationPointType = (ProvidedPointType) inReader.ReadEnumAsByte("DestinationPointType");
		}
	}
}
