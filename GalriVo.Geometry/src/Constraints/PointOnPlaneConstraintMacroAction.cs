/*
 * Records a point-on-plane constraint as a replayable macro step. Besides the distance data kept
 * by the base, it stores which kind of point was taken from the source object and which kind of
 * plane from the destination. It is built from a live constraint, a copy, the data-contract
 * serializer through the two properties, or the binary reader. WriteRaw and ReadRaw both handle
 * the base fields first, then a point byte and a plane byte, and CreateConstraint hands the step
 * to a new PointOnPlaneConstraint in a target document.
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
	[DataContract]
	[KnownType("GetKnownType")]
	public class PointOnPlaneConstraintMacroAction : DistanceConstraintMacroAction<PointOnPlaneConstraint>, IPointOnPlaneConstraintMacroAction
	{
		private static readonly Guid TypeIdentifier = new Guid("A1312E59-CC5F-49B0-AAC9-632A05746589");
		/// <summary>
		/// Source and destination use two different enums, ProvidedPointType and ProvidedPlaneType.
		/// </summary>
		private ProvidedPointType sourcePointType;
		private ProvidedPlaneType destinationPlaneType;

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
		public ProvidedPlaneType DestinationPlaneType
		{
			get
			{
				return destinationPlaneType;
			}
			set
			{
				destinationPlaneType = value;
			}
		}

		public PointOnPlaneConstraintMacroAction()
		{
			sourcePointType = ProvidedPointType.Unknown;
			destinationPlaneType = ProvidedPlaneType.Unknown;
		}

		/// <summary>
		/// Copies both kinds from the constraint at recording time; the base constructor records
		/// the rest.
		/// </summary>
		public PointOnPlaneConstraintMacroAction(PointOnPlaneConstraint inSceneObject, IPositionableSceneObject inPositionableSceneObject)
			: base(inSceneObject, inPositionableSceneObject)
		{
			sourcePointType = inSceneObject.SourcePointType;
			destinationPlaneType = inSceneObject.DestinationPlaneType;
		}

		protected PointOnPlaneConstraintMacroAction(IReader inReader)
			: base(inReader)
		{
			// No version check is made, so a stream must carry both bytes after the base data, in
			// the order WriteRaw writes them.
			sourcePointType = (ProvidedPointType)inReader.ReadEnumAsByte("SourcePointType");
			destinationPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte("DestinationPlaneType");
		}

		public PointOnPlaneConstraintMacroAction(PointOnPlaneConstraintMacroAction inPointOnPlaneConstraintMacroAction)
			: this(inPointOnPlaneConstraintMacroAction, null)
		{
		}

		/// <summary>
		/// Clone reaches this through the one-argument overload with null infos, while Copy
		/// forwards the caller's infos to the base.
		/// </summary>
		public PointOnPlaneConstraintMacroAction(PointOnPlaneConstraintMacroAction inPointOnPlaneConstraintMacroAction, CopyingInfos inInfos)
			: base(inPointOnPlaneConstraintMacroAction, inInfos)
		{
			sourcePointType = inPointOnPlaneConstraintMacroAction.sourcePointType;
			destinationPlaneType = inPointOnPlaneConstraintMacroAction.destinationPlaneType;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as PointOnPlaneConstraintMacroAction);
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		public override IConstraint CreateConstraint(IDocument inDocument)
		{
			return new PointOnPlaneConstraint(inDocument, this);
		}

		/// <summary>
		/// Compares the two provided types, then the base fields.
		/// </summary>
		public bool Equals(PointOnPlaneConstraintMacroAction other)
		{
			if (other == null)
			{
				return false;
			}

			// A difference in either kind ends the test as unequal before the base comparison
			// runs.
			if (sourcePointType != other.sourcePointType)
			{
				return false;
			}

			if (destinationPlaneType != other.destinationPlaneType)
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
			return delegate { return new PointOnPlaneConstraintMacroAction(); };
		}

		/// <summary>
		/// The reader constructor is protected, so this delegate is the way a factory builds the
		/// step from a stream.
		/// </summary>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return delegate(IReader reader) { return new PointOnPlaneConstraintMacroAction(reader); };
		}

		public override Type[] GetKnownTypes()
		{
			return new[] { typeof(PointOnPlaneConstraintMacroAction) };
		}

		public override object Clone()
		{
			return new PointOnPlaneConstraintMacroAction(this);
		}

		public override object Copy(CopyingInfos inInfos)
		{
			return new PointOnPlaneConstraintMacroAction(this, inInfos);
		}

		protected override long WriteRaw(IWriter inWriter)
		{
			long writtenBytes = base.WriteRaw(inWriter);
			// Each kind is cast to a single byte, keeping only the low 8 bits of its value; the
			// counts add up to the total bytes written.
			writtenBytes += inWriter.WriteEnumAsByte<ProvidedPointType>("SourcePointType", (byte) sourcePointType);
			writtenBytes += inWriter.WriteEnumAsByte<ProvidedPlaneType>("DestinationPlaneType", (byte)destinationPlaneType);
			return writtenBytes;
		}

		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			sourcePointType = (ProvidedPointType) inReader.ReadEnumAsByte("SourcePointType");
			destinationPlaneType = (ProvidedPlaneType) inReader.ReadEnumAsByte("DestinationPlaneType");
		}
	}
}
