using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Shapes
{
	/// <summary>
	/// Class ShapeReference.
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public sealed class ShapeReference : BaseSceneObjectReference<IShape>, IFrameProviderReference, IColorProviderReference, IShapeReference, IGeometricalInformationsProvider, IEquatable<ShapeReference>
	{
		#region Fields

		/// <summary>
		/// Identifier of this type.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("8B408842-6A0E-4516-A4D6-0D55BD3A3107");

		#endregion

		#region IGeometryProvider Members

		/// <summary>
		/// The types of geometry information provided by this provider.
		/// </summary>
		public GeometryProviderTypes GeometryTypes
		{
			// Only Frame and Layer are advertised, whatever the target shape itself can supply.
			get { return GeometryProviderTypes.Frame | GeometryProviderTypes.Layer; }
		}

		#endregion

		#region IReference Members
		/// <summary>
		/// Gets the type of the reference.
		/// </summary>
		public override ProviderReferenceType ReferenceType
		{
			get { return ProviderReferenceType.Shape; }
		}
		#endregion

		#region IFrameProviderReference Members

		/// <summary>
		/// Gets the reference of the frame provider.
		/// </summary>
		public IFrameRefProvider FrameRefProvider
		{
			// The target shape acts as the frame provider itself, and this may be null when no
			// shape is referenced.
			get { return Target; }
		}

		#endregion

		#region IFrameProvider Members

		/// <summary>
		/// Determines whether this provider provides a frame of the specified type.
		/// </summary>
		public bool HasFrame(ProvidedFrameType inFrameType)
		{
			// A missing target reports that no frame is available, so callers can check this
			// before asking for a frame.
			return Target != null && Target.HasFrame(inFrameType);
		}

		/// <summary>
		/// Gets the relative frame provided.
		/// Frame considered are relative to the <see cref="AbsoluteDisplayPositioningFrame" />.
		/// </summary>
		public Frame GetRelativeFrame(ProvidedFrameType inFrameType)
		{
			if (this.Target == null)
			{
				// Without a target, the identity frame OXYZ is returned instead of failing.
				return Frame.OXYZ;
			}
			else
			{
				return this.Target.GetRelativeFrame(inFrameType);
			}
		}

		/// <summary>
		/// Gets the absolute frame provided.
		/// Frame considered are absolute in the world (not relative to anything, even if strucure has positionning reference).
		/// </summary>
		public Frame GetAbsoluteFrame(ProvidedFrameType inFrameType)
		{
			// Like the relative query, without a target the identity frame OXYZ is returned.
			if (this.Target == null)
			{
				return Frame.OXYZ;
			}
			Frame absoluteParentFrame = this.Target.AbsoluteDisplayPositioningFrame;
			Frame relativeFrame = this.GetRelativeFrame(inFrameType);
			// The relative frame is expressed in the target's display positioning frame and then
			// converted to world coordinates.
			return absoluteParentFrame.ToAbsolute(relativeFrame);
		}

		#endregion

		#region IColorProviderReference implementation

		/// <summary>
		/// Gets the reference of the color provider.
		/// </summary>
		/// <value>The reference of the color provider.</value>
		public IColorRefProvider ColorRefProvider
		{
			get { return Target; }
		}

		#endregion

		#region IColorProvider implementation

		/// <summary>
		/// True if this instance has color.
		/// </summary>
		public bool HasColor()
		{
			// A null target means no colour, so callers should check HasColor before calling
			// GetColor.
			return Target != null && Target.HasColor();
		}

		/// <summary>
		/// Color.
		/// </summary>
		public Color GetColor()
		{
			// Target is not checked for null here, unlike HasColor.
			return Target.GetColor();
		}

		#endregion

		#region IShapeReference Members

		/// <summary>
		/// The shape referenced.
		/// </summary>
		public IShape Shape
		{
			get { return Target; }
		}

		#endregion

		#region IPositionableSceneObjectReference Members

		/// <summary>
		/// The position object referenced.
		/// </summary>
		public IPositionableSceneObject PositionableSceneObject
		{
			get { return Target; }
		}

		#endregion

		#region ISceneObjectReference Members

		/// <summary>
		/// The scene object referenced.
		/// </summary>
		public ISceneObject SceneObject
		{
			get { return Target; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor for cloning.
		/// </summary>
		public ShapeReference()
			: base()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="inShape">A shape.</param>
		public ShapeReference(IShape inShape)
			: base(inShape)
		{
		}

		/// <summary>
		/// Constructor for deserializing.
		/// </summary>
		/// <param name="inReader">The reader from which to read.</param>
		private ShapeReference(IReader inReader)
			: base(inReader)
		{
		}

		/// <summary>
		/// Constructor allowing the cloning of the given shapeReference, initializes all fields to their
		/// corresponding value in the given shapeReference.
		/// </summary>
		/// <param name="inShapeReference">The shapeReference from which to initialize the fields.</param>
		public ShapeReference(ShapeReference inShapeReference)
			: base(inShapeReference)
		{
		}

		/// <summary>
		/// Constructor allowing the copy of the given shapeReference, using the given infos, initializes all fields to their
		/// corresponding value in the given shapeReference.
		/// </summary>
		/// <param name="inShapeReference">The shapeReference from which to initialize the fields.</param>
		/// <param name="inInfos">The copying infos.</param>
		public ShapeReference(ShapeReference inShapeReference, CopyingInfos inInfos)
			: base(inShapeReference, inInfos)
		{
		}

		#endregion

		#region IEquatable<ShapeReference> Members

		/// <summary>
		/// Determines whether the specified <see cref="System.Object"/>, is equal to the current <see cref="ShapeReference"/>.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="System.Object"/> is equal to the current <see cref="ShapeReference"/>; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as ShapeReference);
		}

		/// <summary>
		/// Determines whether the specified <see cref="ShapeReference"/>, is equal to the current <see cref="ShapeReference"/>.
		/// </summary>
		/// <param name="other">The object to compare with the current object.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="ShapeReference"/> is equal to the current <see cref="ShapeReference"/>; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(ShapeReference other)
		{
			if (other == null)
			{
				return false;
			}
			// The cast picks the base class's typed Equals overload, which avoids calling back
			// into Equals(object) and recursing.
			return base.Equals(other);
		}

		/// <summary>
		/// Gets the hash code for this instance.
		/// </summary>
		/// <returns>The hash code.</returns>
		public override int GetHashCode()
		{
			// The hash comes from the base class, so it matches the base equality comparison.
			return base.GetHashCode();
		}

		#endregion

		#region IGeometricalInformationProvider Members

		/// <summary>
		/// Gets the geometrical information's of this provider.
		/// </summary>
		public bool GetInformations(StringBuilder inStringBuilder)
		{
			// Without a target, nothing is appended and false is returned.
			if (Target == null)
			{
				return false;
			}
			else
			{
				return Target.GetInformations(inStringBuilder);
			}
		}

		#endregion
		#region IEditable Members

		/// <summary>
		/// Determines whether two object are similar.
		/// Two objects are said similar if there properties are equal, but they don't have the same references.
		/// </summary>
		public override bool IsSimilar(object inOther)
		{
			ShapeReference other = inOther as ShapeReference;
			if (other == null)
			{
				return false;
			}
			else
			{
				return base.IsSimilar(other);
			}
		}

		#endregion

		#region IEqualisable Members

		/// <summary>
		/// Equalises the specified object with the current object.
		/// </summary>
		/// <param name="inOther">The object with which to equalise.</param>
		/// <returns>True if the current object was changed.</returns>
		public override bool Equalise(object inOther)
		{
			ShapeReference other = inOther as ShapeReference;
			if (other == null)
			{
				return false;
			}
			else
			{
				// Once the type check passes, all equalisation is handled by the base reference
				// logic.
				return base.Equalise(inOther);
			}
		}

		#endregion

		#region IKnownObject Members

		/// <summary>
		/// Returns all the types known by a query on the context, DataStorage™ type serialization.
		/// Needed for client-service serialization.
		/// </summary>
		/// <returns>Known types.</returns>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		/// <summary>
		/// Returns the unique identifier associated with the type of this object. This id is unique within an application.
		/// </summary>
		/// <returns>A unique id.</returns>
		public override Guid GetTypeIdentifier()
		{
			// This identifier maps serialized data back to this type, so changing it makes stored
			// references unreadable.
			return TypeIdentifier;
		}

		/// <summary>
		/// Returns a delegate that allows to instanciate an object knowing its type identifier, without arguments.
		/// </summary>
		/// <returns>The delegate.</returns>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return new InstanciateKnownObjectDelegate(() => new ShapeReference());
		}

		/// <summary>
		/// Returns a delegate that allows to instanciate an object knowing its type identifier.
		/// Needs the reader as first argument.
		/// </summary>
		/// <returns>The delegate.</returns>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			// The reader constructor is private, so this delegate is the only way to deserialize a
			// ShapeReference from an IReader.
			return new InstanciateWithReaderKnownObjectDelegate((IReader reader) => new ShapeReference(reader));
		}

		/// <summary>
		/// Returns the tab of types which are inheriting the current type.
		/// </summary>
		/// <returns>All the inheriting types.</returns>
		/// <remarks>This method allows to store a list of KnownTypes objects, in ascending order.</remarks>
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(ShapeReference) };
		}

		#endregion

		#region IClonable Members

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>A clone of this instance.</returns>
		public override object Clone()
		{
			return new ShapeReference(this);
		}

		#endregion

		#region ICopyable Members

		/// <summary>
		/// Copies this instance, using the given infos.
		/// </summary>
		/// <param name="inInfos">The infos.</param>
		/// <returns>A copy of this instance.</returns>
		public override object Copy(CopyingInfos inInfos)
		{
			return new ShapeReference(this, inInfos);
		}

		#endregion

		#region IReplaceable Members

		/// <summary>
		/// Replaces this instance with the given instance.
		/// This operation modifies this instance with the given value suitable for undo/redo system.
		/// BackReferences of this instance and if this instance is byreference of other there are updated.
		/// </summary>
		/// <param name="inOther">The other instance.</param>
		/// <param name="inInfos">The replacing infos.</param>
		/// <returns>
		/// True if replacement was successful; otherwise, false.</returns>
		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			// Replacement with any other type is rejected, and this returns false without changing
			// anything.
			ShapeReference other = inOther as ShapeReference;
			if (other == null)
			{
				return false;
			}
			else
			{
				return base.Replace(other, inInfos);
			}
		}

		#endregion
	}
}
