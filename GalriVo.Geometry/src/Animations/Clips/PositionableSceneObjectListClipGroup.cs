using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Actions;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Kinematics;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.Animations.Clips
{
	/// <summary>
	/// A clip grouping positionable scene object.
	/// </summary>
	[DebuggerDisplay("PositionableSceneObjectListClipGroup {Description}")]
	[DataContract]
	[KnownType("GetKnownType")]
	public class PositionableSceneObjectListClipGroup : SceneObjectListClipGroup<IPositionableSceneObject>, IPositionableSceneObjectListClipGroup, IEquatable<PositionableSceneObjectListClipGroup>
	{
		#region Properties

		/// <summary>
		/// Gets the PositionableSceneObjects.
		/// </summary>
		public IReadOnlyList<IPositionableSceneObject> PositionableSceneObjects
		{
			get
			{
				// The clip group's own list of scene objects, exposed read-only to the clips that
				// move them.
				return SceneObjectList;
			}
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PositionableSceneObjectListClipGroup"/> class.
		/// </summary>
		public PositionableSceneObjectListClipGroup() : base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PositionableSceneObjectListClipGroup"/> class.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		protected PositionableSceneObjectListClipGroup(IReader inReader) : base(inReader)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PositionableSceneObjectListClipGroup"/> class.
		/// Does a full copy.
		/// </summary>
		/// <param name="inPositionableSceneObjectListClipGroup">The object to be copied.</param>
		public PositionableSceneObjectListClipGroup(PositionableSceneObjectListClipGroup inPositionableSceneObjectListClipGroup) :
			this(inPositionableSceneObjectListClipGroup, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PositionableSceneObjectListClipGroup"/> class.
		/// A copy with referenced items or a clone (exact same GUID) depending on infos.
		/// </summary>
		/// <param name="inPositionableSceneObjectListClipGroup">The object to be clone or copied.</param>
		/// <param name="inInfos">Informations about the copy (e.g. contextual rendering -for 3d objects-). Set null for a clone.</param>
		public PositionableSceneObjectListClipGroup(PositionableSceneObjectListClipGroup inPositionableSceneObjectListClipGroup,
			CopyingInfos inInfos)
			: base(inPositionableSceneObjectListClipGroup, inInfos)
		{
		}

		/// <summary>
		/// Serves as a hash function for a particular type. 
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			// Hash follows object identity, not the compared values, so two equal groups can still
			// have different hash codes.
			return RuntimeHelpers.GetHashCode(this);
		}
		#endregion

		#region Methods

		public static string LocalizedClassName
		{
			get { return Resources.Animation_PositionableSceneObjectListClipGroup_LocalizedClassName; }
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
		/// Checks if this clip contains the RigidGroupDefinition referenced.
		/// </summary>
		/// <param name="inRigidGroupDefinition">The RigidGroupDefinition.</param>
		/// <returns>True if the RigidGroupDefinition is used in this clip.</returns>
		public override bool Search(RigidGroupDefinition inRigidGroupDefinition)
		{
			// This group never reports a rigid group definition; it holds scene objects only.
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
			var other = inOther as PositionableSceneObjectListClipGroup;
			if (other == null)
				return false;
			// This type adds no state of its own, so similarity is decided by the base group once
			// the type matches.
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
		public bool Equals(PositionableSceneObjectListClipGroup other)
		{
			if (other == null)
				return false;
			// No fields of its own to compare; equality is the base group's.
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
			var other = inOther as PositionableSceneObjectListClipGroup;
			// Returns false without touching anything when the other object is not of this type.
			if (other == null)
				return false;

			// By default nothing is modified.
			bool modified = false;					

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
			// Resolves the known types through the application context at serialization time, so
			// any registered type can appear in the object graph.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		/// <summary>
		/// Gets the type identifier.
		/// </summary>
		public override Guid GetTypeIdentifier()
		{
			// This identifier is what the known object factory keys the type on; changing it would
			// stop stored data from mapping back to this class.
			return TypeIdentifier;
		}

		/// <summary>
		/// Gets the delegate used for instantiating the type.
		/// </summary>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			// Used by the factory to build an empty group before filling it.
			return () => new PositionableSceneObjectListClipGroup();
		}

		/// <summary>
		/// Gets the delegate used for instantiating the type with a reader.
		/// </summary>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			// Used by the factory when loading, so a stored group is rebuilt through the reader
			// constructor.
			return reader => new PositionableSceneObjectListClipGroup(reader);
		}

		/// <summary>
		/// Gets the types that the type wants to be known.
		/// </summary>
		public override Type[] GetKnownTypes()
		{
			return new[] { typeof(PositionableSceneObjectListClipGroup) };
		}

		/// <summary>
		/// The identifier of this type.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("1BC376BD-396B-4315-89E0-BD13ADE5C8AF");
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
			// A clone is the copy constructor with null copy info, which keeps the same identity.
			return new PositionableSceneObjectListClipGroup(this);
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
			// Copy passes the info on to the base group, which decides how the listed scene
			// objects are carried over.
			return new PositionableSceneObjectListClipGroup(this, inInfos);
		}
		#endregion

	}
}
