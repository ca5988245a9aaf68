using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Actions;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Animations.KeyFrames;
using GalriVo.Geometry.Kinematics;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Animations.Clips
{
	/// <summary>
	/// A Clip translating a group in a specified direction.
	/// </summary>
	[DebuggerDisplay("GroupTranslationByDirectionClip {Description}")]
	[DataContract]
	[KnownType("GetKnownType")]
	public class GroupTranslationByDirectionClip : Clip<DoubleKeyFrame>, IEquatable<GroupTranslationByDirectionClip>
	{
		#region Properties

		/// <summary>
		/// Modification flag raised with every Direction change and passed when the reference is
		/// read back, so readers of the change can tell it apart from other properties.
		/// </summary>
		private const PropertyModifications DirectionPM = PropertyModifications.Variable1;

		private IDirectionProviderReference directionRef;
		/// <summary>
		/// Gets or sets the direction of the translation.
		/// </summary>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public IDirectionProviderReference Direction
		{
			// can be null
			get { return directionRef; }
			set { SetDirectionRef(value, true); }
		}

		/// <summary>
		/// Sets the directionRef value without calling the OnPropertyChanged method and without manage undo/redo.
		/// </summary>
		/// <param name="inValue">The property new value.</param>
		public void SetDirectionRaw(IDirectionProviderReference inValue)
		{
			// Changes the field only, with no change notification and no undo entry.
			directionRef = inValue;
		}

		/// <summary>
		/// Sets the directionRef value and calls the OnPropertyChanged method. The value is stored in the undo/redo manager (can by undone/redone).
		/// </summary>
		/// <param name="inValue">The property new value.</param>
		/// <param name="inManageUndoRedo">True to manage undo/redo.</param>
		public void SetDirectionRef(IDirectionProviderReference inValue, bool inManageUndoRedo)
		{
			// Goes through SetReference so the change can be recorded for undo/redo and raises the
			// Direction notification.
			SetReference(directionRef, inValue, delegate(IDirectionProviderReference v) { directionRef = v; OnPropertyChanged("Direction", DirectionPM); }, "Direction", DirectionPM, inManageUndoRedo);
		}
		/// <summary>
		/// Distance already applied to the group's display frames; playing applies only the
		/// difference from this value, and Reset sets it back to zero.
		/// </summary>
		private double currentPosition;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupTranslationByDirectionClip"/> class.
		/// </summary>
		public GroupTranslationByDirectionClip() : base()
		{
			// A new clip starts with one default key frame, so GetProperties has a frame to read
			// before the user adds any.
			AddKeyFrame(new DoubleKeyFrame());
			directionRef = null;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupTranslationByDirectionClip"/> class.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		protected GroupTranslationByDirectionClip(IReader inReader) : base(inReader)
		{
			// The direction is not a data member and is only restored here and in ReadRaw, from
			// the "Direction" entry.
			directionRef = inReader.ReadReference<IDirectionProviderReference>("Direction", this, DirectionPM);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupTranslationByDirectionClip"/> class.
		/// Does a full copy.
		/// </summary>
		/// <param name="inGroupTranslationByDirectionClip">The object to be copied.</param>
		public GroupTranslationByDirectionClip(GroupTranslationByDirectionClip inGroupTranslationByDirectionClip) : this(inGroupTranslationByDirectionClip, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupTranslationByDirectionClip"/> class.
		/// A copy with referenced items or a clone (exact same GUID) depending on infos.
		/// </summary>
		/// <param name="inGroupTranslationByDirectionClip">The object to be clone or copied.</param>
		/// <param name="inInfos">Informations about the copy (e.g. contextual rendering -for 3d objects-). Set null for a clone.</param>
		public GroupTranslationByDirectionClip(GroupTranslationByDirectionClip inGroupTranslationByDirectionClip, CopyingInfos inInfos)
			: base(inGroupTranslationByDirectionClip, inInfos)
		{
			// A null copy info means a clone, so the direction reference is cloned against this
			// clip; otherwise it is copied with the given info.
			if (inInfos == null)
			{
				// Clone
				directionRef = (inGroupTranslationByDirectionClip.directionRef != null) ? (IDirectionProviderReference)inGroupTranslationByDirectionClip.directionRef.Clone(this) : null;
			}
			else
			{
				directionRef = (inGroupTranslationByDirectionClip.directionRef != null) ? (IDirectionProviderReference)inGroupTranslationByDirectionClip.directionRef.Copy(inInfos) : null;
			}
		}

		/// <summary>
		/// Serves as a hash function for a particular type. 
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			// Hash follows object identity, not the compared values, so two equal clips can still
			// have different hash codes.
			return RuntimeHelpers.GetHashCode(this);
		}
		#endregion

		#region Methods

		public static string LocalizedClassName
		{
			get { return Resources.Animation_GroupTranslationByDirectionClip_LocalizedClassName; }
		}
		/// <summary>Gets the localized name of the class.</summary>
		/// <returns>
		/// The localized name.
		/// </returns>
		protected override string GetLocalizedName()
		{
			return LocalizedClassName;
		}
		/// <summary>
		/// Gets the properties.
		/// </summary>
		/// <param name="inTime">The time.</param>
		/// <param name="outDistance">The distance.</param>
		public bool GetProperties(float inTime, out double outDistance)
		{
			// Stays 0 when no key frame covers the time, so callers get a defined value even when
			// the method returns false.
			outDistance = 0;
			DoubleKeyFrame startKeyFrame, endKeyFrame;
			if (GetKeyFrames(inTime, out startKeyFrame, out endKeyFrame))
			{
				// With only a start key frame found, the time lies at or after the last key frame,
				// so its value is held rather than interpolated.
				if (startKeyFrame != null && endKeyFrame == null)
				{
					outDistance = startKeyFrame.Value;
					return true;
				}

				// Linear interpolation between the surrounding key frames: at time 1.5 between key
				// frames (1 s, 0) and (3 s, 10), t is 0.25 and the distance is 2.5.
				float t = (inTime - startKeyFrame.Time) / (endKeyFrame.Time - startKeyFrame.Time);
				outDistance = startKeyFrame.Value + (endKeyFrame.Value - startKeyFrame.Value) * t;
				return true;
			}
			return false;
		}
		/// <summary>
		/// Define the Clip state for a specifiec time.
		/// </summary>
		/// <param name="inTime">Time in seconds.</param>
		public override void PlayTo(float inTime)
		{
			// Without a direction there is no axis to move along, and the clip leaves the scene
			// untouched.
			if (directionRef == null)
				return;
			// this segment must be on a clip group containting scene object positionables.
			IPositionableSceneObjectListClipGroup grp;
			// The clip acts only on the objects of a parent group of this type; outside such a
			// group playing it does nothing.
			if (!HasParentGroup<IPositionableSceneObjectListClipGroup>(out grp))
				return;
			if (grp.PositionableSceneObjects == null)
				return;
			double newPosition;
			if (GetProperties(inTime, out newPosition))
			{
				// Skips the loop when the position has not moved beyond 1e-9, so an unchanged time
				// does not rewrite every display frame.
				if (newPosition.EqualsWithTol(currentPosition, 1e-9))
					return;
				Point origin;
				// Only the change since the last played position is applied, because the objects
				// already carry the earlier displacement; going from 2.5 to 4 moves them by 1.5
				// along the direction.
				var translation = directionRef.GetAbsoluteDirection(ProvidedDirectionType.Unknown, out origin)*(newPosition - currentPosition);

				for (int i=0;i<grp.PositionableSceneObjects.Count;i++)
				{
					var positionable = grp.PositionableSceneObjects[i];
					var absoluteTransformation = positionable.AbsoluteDisplayPositioningFrame;
					var relativeTransformation = positionable.DisplayPositioningFrame;
					/* Compute with the absolute Positioning (in absoluteTransformation frame) equivalentTranslation, the translation applied to the local Positioning (in relativeTransformation frame) of positionable.
					 * Use this EquivalentTranslation to shift placement frame of positionable*/
					var F = Matrix4x4.CreatePositionChangingTransformation(absoluteTransformation, relativeTransformation);
					// The transform is applied to a copy, so the translation used by the next
					// object stays in absolute coordinates.
					var transformedTranslation = translation;
					transformedTranslation.Transform(F);
					relativeTransformation.Shift(transformedTranslation);
					// Assigning the shifted frame back is what moves the object on display;
					// changing the local copy alone has no visible effect.
					positionable.DisplayFrame = relativeTransformation;
				}
				// Updated only after all objects are moved, so the next call computes its delta
				// from the position they now show.
				currentPosition = newPosition;
			}
		}

		/// <summary>
		/// Define the Clip state to the default state.
		/// </summary>
		public override void Reset()
		{
			// Cleared before the parent check, so the next play starts from distance zero even
			// when there is no group to reset.
			currentPosition = 0;
			IPositionableSceneObjectListClipGroup grp;
			if (!HasParentGroup<IPositionableSceneObjectListClipGroup>(out grp))
				return;
			if (grp.PositionableSceneObjects == null)
				return;
			for (int i = 0; i < grp.PositionableSceneObjects.Count; i++)
			{
				// A null display frame clears what the clip applied, putting each object back
				// where it was before playback.
				grp.PositionableSceneObjects[i].DisplayFrame = null;
			}
		}

		/// <summary>
		/// Checks if this clip contains the RigidGroupDefinition referenced.
		/// </summary>
		/// <param name="inRigidGroupDefinition">The RigidGroupDefinition.</param>
		/// <returns>True if the RigidGroupDefinition is used in this clip.</returns>
		public override bool Search(RigidGroupDefinition inRigidGroupDefinition)
		{
			return false;
		}

		/// <summary>
		/// Gets the rigid group definitions in this instance.
		/// </summary>
		/// <param name="inRigidGroupDefinitions">The RigidGroupDefinitions.</param>
		public override void GetRigidGroupDefinitions(HashSet<RigidGroupDefinition> inRigidGroupDefinitions)
		{
		}
		#endregion

		#region IReferenceable implementation

		/// <summary>
		/// Gets the IEditable referenced items.
		/// </summary>
		/// <returns>
		/// The IEditable items.
		/// </returns>
		protected override IEnumerable<IEditable> GetReferencedItems()
		{
			foreach (IEditable editable in base.GetReferencedItems())
				yield return editable;

			if (directionRef != null)
				foreach (IEditable editable in directionRef.ReferencedItems)
					yield return editable;
		}

		/// <summary>
		/// Gets the ByReference items.
		/// </summary>
		/// <returns>
		/// The IEditable items referenced.
		/// </returns>
		protected override IEnumerable<ByReference> GetByReferenceItems()
		{
			foreach (var editable in base.GetByReferenceItems())
				yield return editable;

			if (directionRef != null)
				foreach (IEditable editable in directionRef.ReferencedItems)
					yield return new ByReference(editable, "Direction", PropertyModifications.Variable1);
		}
		#endregion

		#region ISimilar Methods
		/// <summary>
		/// Check if it's similar to another object.
		/// </summary>
		/// <param name="inOther">The other object.</param>
		/// <returns>
		///   <c>true</c> if similar otherwise, <c>false</c>.
		/// </returns>
		public override bool IsSimilar(object inOther)
		{
			var other = inOther as GroupTranslationByDirectionClip;
			if (other == null)
				return false;
			if(!Editable.AreSimilar(directionRef, other.directionRef))
				return false;
			return base.IsSimilar(other);
		}
		#endregion
	
		#region IEquatable<T> Methods

		/// <summary>
		/// Check if it's equal to another object of the same type.
		/// </summary>
		/// <param name="other">The other object.</param>
		/// <returns>
		///   <c>true</c> if equal otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(GroupTranslationByDirectionClip other)
		{
			if (other == null)
				return false;

			// Equal only when the direction references are equal as well as the base clip state.
			if (!Equals(directionRef, other.directionRef)) return false;
			return base.Equals(other);
		}

		#endregion

		#region IEqualisable Methods
		/// <summary>
		/// Makes this instance equal to another.
		/// </summary>
		/// <param name="inOther">The other object.</param>
		/// <returns>
		/// true if the equalisation was possible and successful; otherwise, false.
		/// </returns>
		public override bool Equalise(object inOther)
		{
			// Retrieve the other object if it has the same type.
			var other = inOther as GroupTranslationByDirectionClip;
			if (other == null)
				return false;

			// By default nothing is modified.
			bool modified = false;					

			if(!Equals(directionRef, other.directionRef))
			{
				// Goes through the property setter, so the change raises notification and is
				// recorded for undo/redo.
				Direction = other.directionRef;
				modified = true;
			}

			// Modify the current object.
			return modified | base.Equalise(inOther);
		}
		#endregion

		#region IKnownObject Methods

		/// <summary>
		/// Gets the known types.
		/// </summary>
		/// <returns>
		/// The types to know.
		/// </returns>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		/// <summary>
		/// Gets the type identifier.
		/// </summary>
		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		/// <summary>
		/// Gets the delegate used for instantiating the type.
		/// </summary>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new GroupTranslationByDirectionClip();
		}

		/// <summary>
		/// Gets the delegate used for instantiating the type with a reader.
		/// </summary>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return reader => new GroupTranslationByDirectionClip(reader);
		}

		/// <summary>
		/// Gets the types that the type wants to be known.
		/// </summary>
		public override Type[] GetKnownTypes()
		{
			return new[] { typeof(GroupTranslationByDirectionClip) };
		}

		/// <summary>
		/// The identifier of this type.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("D522CD89-1ED6-4300-BE77-CCE126532233");
		#endregion

		#region ICloneable Methods

		/// <summary>
		/// Creates a new object that is a clone of the current instance, i.e. with same values and same guid.
		/// </summary>
		/// <returns>
		/// A new object that is a copy of this instance.
		/// </returns>
		public override object Clone()
		{
			return new GroupTranslationByDirectionClip(this);
		}
		#endregion
		
		#region ICopyable Methods

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <param name="inInfos">Information about the copy (e.g. contextual rendering -for 3d objects-).</param>
		/// <returns>
		/// A new object that is a copy of this instance.
		/// </returns>
		public override object Copy(CopyingInfos inInfos)
		{
			return new GroupTranslationByDirectionClip(this, inInfos);
		}
		#endregion

		#region IReplaceable Methods

		/// <summary>
		/// Replace all referenced items in this class.
		/// </summary>
		/// <param name="inOther">The other object.</param>
		/// <param name="inInfos">Informations about the replacing.</param>
		/// <returns>True if something has been replaced.</returns>
		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			GroupTranslationByDirectionClip other = inOther as GroupTranslationByDirectionClip;
			if (other == null)
				return false;

			bool modified = false;
			if(directionRef != null)
			{
				// Replaces only inside an existing reference; a null direction is left null
				// whatever the other clip holds.
				modified |= directionRef.Replace(other.directionRef, inInfos);
			}
			return modified | base.Replace(other, inInfos);
		}
		#endregion

		#region IRaw Members

		/// <summary>
		/// Writes the data to the writer.
		/// </summary>
		/// <param name="inWriter">The writer.</param>
		/// <returns>Total length written.</returns>
		protected override long WriteRaw(IWriter inWriter)
		{
			long length = base.WriteRaw(inWriter);
			// Written after the base data; ReadRaw and the reader constructor read it back in the
			// same order.
			length += inWriter.WriteReference("Direction", directionRef);
			return length;
		}

		/// <summary>
		/// Reads the data from the reader.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			directionRef = inReader.ReadReference<IDirectionProviderReference>("Direction", this, DirectionPM);
		}
		#endregion

	}
}
