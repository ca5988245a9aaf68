/*
 * Records a fixed constraint as a replayable macro step by keeping the identifier of the rigid
 * group the constraint pins, not the group object itself. Instances come from a live constraint, a
 * copy, the data-contract serializer through the property, or the binary reader. WriteRaw and
 * ReadRaw both put the identifier after the base data. CreateConstraint passes the step to a new
 * FixedConstraint in a target document.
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
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Constraints
{
	[DataContract]
	[KnownType("GetKnownType")]
	public class FixedConstraintMacroAction : ConstraintMacroAction<FixedConstraint>, IFixedConstraintMacroAction
	{
		private static readonly Guid TypeIdentifier = new Guid("48F0D047-AB7D-419E-9EF4-FB52E43E206D");
		/// <summary>
		/// Only the Guid is stored, so the step can be saved and replayed without holding a
		/// reference to the scene's group object.
		/// </summary>
		private Guid fixedRigidGroupIdentifier;

		[DataMember]
		public Guid FixedRigidGroupIdentifier
		{
			get
			{
				return fixedRigidGroupIdentifier;
			}
			set
			{
				fixedRigidGroupIdentifier = value;
			}
		}

		public FixedConstraintMacroAction()
		{
		}

		public FixedConstraintMacroAction(FixedConstraint inSceneObject, IPositionableSceneObject inPositionableSceneObject)
			: base(inSceneObject, inPositionableSceneObject)
		{
			// The constraint must have a rigid group here; a null FixedRigidGroup makes this line
			// throw.
			fixedRigidGroupIdentifier = inSceneObject.FixedRigidGroup.Identifier;
		}

		protected FixedConstraintMacroAction(IReader inReader)
			: base(inReader)
		{
			// Read unconditionally, so every stream passed here must carry the identifier right
			// after the base data.
			fixedRigidGroupIdentifier = inReader.ReadGuid("FixedRigidGroupIdentifier");
		}

		public FixedConstraintMacroAction(FixedConstraintMacroAction inFixedConstraintMacroAction)
			: this(inFixedConstraintMacroAction, null)
		{
		}

		public FixedConstraintMacroAction(FixedConstraintMacroAction inFixedConstraintMacroAction, CopyingInfos inInfos)
			: base(inFixedConstraintMacroAction, inInfos)
		{
			fixedRigidGroupIdentifier = inFixedConstraintMacroAction.fixedRigidGroupIdentifier;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as FixedConstraintMacroAction);
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		public override IConstraint CreateConstraint(IDocument inDocument)
		{
			return new FixedConstraint(inDocument, this);
		}

		/// <summary>
		/// Equal when the rigid group identifiers and the base fields match.
		/// </summary>
		public bool Equals(FixedConstraintMacroAction other)
		{
			if (other == null)
			{
				return false;
			}

			// Two steps pinning different groups are never equal, whatever the base state holds.
			if (fixedRigidGroupIdentifier != other.fixedRigidGroupIdentifier)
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
			return delegate { return new FixedConstraintMacroAction(); };
		}

		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return delegate(IReader reader) { return new FixedConstraintMacroAction(reader); };
		}

		public override Type[] GetKnownTypes()
		{
			return new[] { typeof(FixedConstraintMacroAction) };
		}

		public override object Clone()
		{
			return new FixedConstraintMacroAction(this);
		}

		public override object Copy(CopyingInfos inInfos)
		{
			return new FixedConstraintMacroAction(this, inInfos);
		}

		protected override long WriteRaw(IWriter inWriter)
		{
			long writtenBytes = base.WriteRaw(inWriter);
			// The writer takes the field by reference; its byte count is added to the base total
			// so the caller sees the full size.
			writtenBytes += inWriter.WriteGuid("FixedRigidGroupIdentifier", ref fixedRigidGroupIdentifier);
			return writtenBytes;
		}

		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			fixedRigidGroupIdentifier = inReader.ReadGuid("FixedRigidGroupIdentifier");
		}
	}
}
