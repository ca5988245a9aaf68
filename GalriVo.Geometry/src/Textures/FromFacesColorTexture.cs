using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Shapes;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Textures
{
	/// <summary>
	/// Represents a texture using the colors of the faces of a shape.
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public class FromFacesColorTexture : Texture, IEquatable<FromFacesColorTexture>
	{
		/// <summary>
		/// This identifier tags the type in saved data, so changing it breaks reading existing
		/// files.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("7B22FBDA-4250-4A71-8D5E-BF7B3A5CAFF2");

		private IWithFacesShape shape;

		/// <summary>
		/// Gets or sets the shape.
		/// </summary>
		/// <value>The shape.</value>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public IWithFacesShape Shape
		{
			get { return shape; }
			// The public setter always records undo/redo; use SetShape with false to change the
			// shape without an undo entry.
			set { SetShape(value, true); }
		}

		/// <summary>
		/// Sets the shape.
		/// </summary>
		/// <param name="inValue">The shape.</param>
		/// <param name="inManageUndoRedo">The in manage undo redo.</param>
		public void SetShape(IWithFacesShape inValue, bool inManageUndoRedo)
		{
			SetValue(shape, inValue, v =>
				{
					shape = v;
					OnPropertyChanged(nameof(Shape), PropertyModifications.Replacement);
				}, nameof(Shape), inManageUndoRedo);
		}

		/// <summary>
		/// Gets or sets the shape identifier.
		/// </summary>
		/// <value>The shape identifier.</value>
		[DataMember]
		public Int32 ShapeId
		{
			// Only the shape's RefId is serialized; -1 stands for no shape.
			get { return shape == null ? -1 : shape.RefId; }
			// The id is turned back into a shape through the reference resolution of the base
			// class, not looked up here.
			set { ResolveReference(value, shape, r => shape = (IWithFacesShape)r, nameof(Shape), PropertyModifications.Replacement); }
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="FromFacesColorTexture"/> class.
		/// </summary>
		public FromFacesColorTexture()
		{
			shape = null;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="FromFacesColorTexture"/> class.
		/// </summary>
		/// <param name="inShape">The shape.</param>
		public FromFacesColorTexture(IWithFacesShape inShape)
		{
			// Undo is off because there is nothing to undo while the object is being built.
			SetShape(inShape, false);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FromFacesColorTexture"/> class for de-serialization purpose.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		protected FromFacesColorTexture(IReader inReader)
			: base(inReader)
		{
			inReader.ReadByReference<IWithFacesShape>(nameof(Shape), this, r => shape = r, PropertyModifications.Replacement);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FromFacesColorTexture"/> class as a copy of an other instance.
		/// </summary>
		/// <param name="inFromFacesColorTexture">The instance to copy.</param>
		public FromFacesColorTexture(FromFacesColorTexture inFromFacesColorTexture)
			:this(inFromFacesColorTexture, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FromFacesColorTexture"/> class as a copy of an other instance.
		/// </summary>
		/// <param name="inFromFacesColorTexture">The instance to copy.</param>
		/// <param name="inInfos">The copying information to be used during copying.</param>
		public FromFacesColorTexture(FromFacesColorTexture inFromFacesColorTexture, CopyingInfos inInfos)
			:base(inFromFacesColorTexture, inInfos)
		{
			// The shape is shared by reference, not copied, so the copy points at the same shape
			// as the original.
			shape = inFromFacesColorTexture.shape;
		}
		
		/// <summary>
		/// Determines whether the specified <see cref="object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
		/// <returns><c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as FromFacesColorTexture);
		}

		/// <summary>
		/// Indicates whether this instance is similar to the specified other value.
		/// </summary>
		/// <param name="inOther">The other value.</param>
		/// <returns>True if this instance is similar to the specified other value; false otherwise.</returns>
		public override bool IsSimilar(Object inOther)
		{
			var other = inOther as FromFacesColorTexture;
			if(other == null) return false;
			
			// The casts assume the shape implements ISimilar; two null shapes are passed as they
			// are to AreSimilar.
			if(!Editable.AreSimilar(shape, other.shape)) return false;

			return base.IsSimilar(other);
		}

		/// <summary>
		/// Indicates whether the specified other texture is equal to the one of this instance.
		/// </summary>
		/// <param name="other">The other texture.</param>
		/// <returns>True if the specified other texture is similar to the one of  this instance; false otherwise.</returns>
		public bool Equals(FromFacesColorTexture other)
		{
			if(other == null) return false;

			// Equality compares shape instances, while IsSimilar compares shape content.
			if(shape != other.shape) return false;

			return base.Equals(other);
		}

		/// <summary>
		/// Copies all values from another instance.
		/// </summary>
		/// <param name="inOther">The other instance.</param>
		/// <returns>True if any modifications were done; false otherwise.</returns>
		public override bool Equalise(Object inOther)
		{
			var other = inOther as FromFacesColorTexture;
			if(other == null) return false;
			
			var somethingDone = false;

			if(shape != other.shape)
			{
				// Goes through the public setter, so this change is recorded for undo and raises
				// PropertyChanged.
				Shape = other.shape;
				somethingDone = true;
			}

			// The non-short-circuit | makes the base class equalise its own values even when the
			// shape already changed.
			return somethingDone | base.Equalise(inOther);
		}

		/// <summary>
		/// Replaces the internal values of this instance by the ones for another instance.
		/// </summary>
		/// <param name="inOther">The other instance to replace .</param>
		/// <param name="inInfos">The replacing information.</param>
		/// <returns>True if any modifications were done; false otherwise.</returns>
		public override bool Replace(Object inOther, ReplacingInfos inInfos)
		{
			var other = inOther as FromFacesColorTexture;
			if(other == null) return false;
			
			// The shape is not replaced here; shape references change through ReplaceReference.
			return base.Replace(other, inInfos);
		}

		/// <summary>
		/// Replaces a reference in this instance by a new one.
		/// </summary>
		/// <param name="inOld">The reference to replace.</param>
		/// <param name="inNew">The replacement.</param>
		/// <param name="inInfos">The replacing information.</param>
		/// <returns>True if any modifications were done; false otherwise.</returns>
		public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
		{
			// Swaps the shape only when it is inOld; the result is combined with | so base
			// references are always processed too.
			var oneDone = inInfos.Replace(this, shape, inOld, inNew, (v, b) => SetShape(v, b));
			
			return oneDone | base.ReplaceReference(inOld, inNew, inInfos);
		}

		/// <summary>
		/// Gets the all the known types.
		/// </summary>
		/// <returns>All the known types.</returns>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			return Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		/// <summary>
		/// Gets the type identifier.
		/// </summary>
		/// <returns>The type identifier.</returns>
		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		/// <summary>
		/// Gets a delegate used to instantiate an object of this type for OpenPDM purpose.
		/// </summary>
		/// <returns>The delegate.</returns>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new FromFacesColorTexture();
		}

		/// <summary>
		/// Gets a delegate used to instantiate an object of this type for OpenPDM purpose.
		/// </summary>
		/// <returns>The delegate.</returns>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return reader => new FromFacesColorTexture(reader);
		}

		/// <summary>
		/// Gets all optional types used during de-serialization in a file.
		/// </summary>
		/// <returns>The found optional types.</returns>
		public override Type[] GetKnownTypes()
		{
			return new[]{typeof(FromFacesColorTexture)};
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		public override Object Clone()
		{
			return new FromFacesColorTexture(this);
		}

		/// <summary>
		/// Copies this instance.
		/// </summary>
		/// <param name="inInfos">The copying information.</param>
		/// <returns>The copy.</returns>
		public override object Copy(CopyingInfos inInfos)
		{
			return new FromFacesColorTexture(this, inInfos);
		}

		/// <summary>
		/// Writes this instance to a writer.
		/// </summary>
		/// <param name="inWriter">The writer.</param>
		/// <returns>The number of bytes wrote.</returns>
		protected override Int64 WriteRaw(IWriter inWriter)
		{
			var nb = base.WriteRaw(inWriter);
			// The shape is written after the base fields, and ReadRaw must read in the same order.
			nb += inWriter.WriteByReference(nameof(Shape), shape);
			
			return nb;
		}

		/// <summary>
		/// Reads this instance from a reader.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			inReader.ReadByReference<IWithFacesShape>(nameof(Shape), this, r => shape = r, PropertyModifications.Replacement);
		}
	}
}
