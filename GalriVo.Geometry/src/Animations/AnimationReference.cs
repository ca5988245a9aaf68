using System;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Properties;
using System.Runtime.Serialization;
using GalriVo.Base.Context;
using System.Collections.Generic;
using GalriVo.Base.Attributes;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Animations
{
	/// <summary>
	/// AnimationReference class.
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public sealed class AnimationReference : BaseSceneObjectReference<Animation>, IAnimationReference, IEquatable<AnimationReference>
	{
		#region Properties

		/// <summary>
		/// Gets the animation.
		/// </summary>
		public Animation Animation { get { return Target; } }
		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="AnimationReference"/> class.
		/// </summary>
		public AnimationReference() : base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AnimationReference"/> class.
		/// </summary>
		/// <param name="inSceneObject">The in scene object.</param>
		public AnimationReference(Animation inSceneObject) : base(inSceneObject)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AnimationReference" /> class.
		/// </summary>
		/// <param name="inReader">The in reader.</param>
		private AnimationReference(IReader inReader) : base(inReader)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AnimationReference"/> class.
		/// </summary>
		/// <param name="inAnimationReference">The in animation reference.</param>
		public AnimationReference(AnimationReference inAnimationReference) : base(inAnimationReference)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="AnimationReference"/> class.
		/// </summary>
		/// <param name="inAnimationReference">The in animation reference.</param>
		/// <param name="inInfos">The in infos.</param>
		public AnimationReference(AnimationReference inAnimationReference, CopyingInfos inInfos) : base(inAnimationReference, inInfos)
		{
		}
		#endregion

		#region IEquatable

		/// <summary>
		/// Determines whether the specified <see cref="Object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="Object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="Object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as AnimationReference);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
		/// </returns>
		public override int GetHashCode()
		{
			// The hash comes from the base, matching the base comparison equality is delegated to.
			return base.GetHashCode();
		}

		/// <summary>
		/// Determines whether the specified in other is similar.
		/// </summary>
		/// <param name="inOther">The in other.</param>
		public override bool IsSimilar(object inOther)
		{
			AnimationReference lAnimationReference = inOther as AnimationReference;
			if (lAnimationReference == null) return false;
			return base.IsSimilar(lAnimationReference);
		}

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <param name="other">An object to compare with this object.</param>
		public bool Equals(AnimationReference other)
		{
			if (other == null) return false;
			return base.Equals(other);
		}

		/// <summary>
		/// Equalises the specified in other.
		/// </summary>
		/// <param name="inOther">The in other.</param>
		public override bool Equalise(object inOther)
		{
			AnimationReference lAnimationReference = inOther as AnimationReference;
			if (lAnimationReference == null) return false;
			return base.Equalise(inOther);
		}
		#endregion

		#region ISerializable

		/// <summary>
		/// Gets the known type.
		/// </summary>
		[Preserve]
		static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		/// <summary>
		/// Type Identifier
		/// </summary>
		private readonly new static Guid TypeIdentifier = new Guid("82BB8954-66B1-4761-B323-33807B82F44C");

		/// <summary>
		/// Gets the type identifier.
		/// </summary>
		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		/// <summary>
		/// Gets the instanciate known object delegate.
		/// </summary>
		/// <returns></returns>
		public override GalriVo.Base.Types.InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return delegate() { return new AnimationReference(); };
		}

		/// <summary>
		/// Gets the instanciate with reader known object delegate.
		/// </summary>
		/// <returns></returns>
		public override GalriVo.Base.Types.InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return delegate(IReader reader) { return new AnimationReference(reader); };
		}

		/// <summary>
		/// Gets the known types.
		/// </summary>
		/// <returns></returns>
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(AnimationReference) };
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		public override object Clone()
		{
			return new AnimationReference(this);
		}

		/// <summary>
		/// Creates a copy of this instance.
		/// </summary>
		/// <param name="inInfos">The in infos.</param>
		public override object Copy(CopyingInfos inInfos)
		{
			return new AnimationReference(this, inInfos);
		}

		/// <summary>
		/// Replaces the specified <see cref="System.Object" /> by another.
		/// </summary>
		/// <param name="inOther">The <see cref="System.Object" />.</param>
		/// <param name="inInfos">The in infos.</param>
		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			AnimationReference lAnimationReference = inOther as AnimationReference;
			if (lAnimationReference == null) return false;
			return base.Replace(lAnimationReference, inInfos);
		}
		#endregion
	}
}
