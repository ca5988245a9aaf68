using GalriVo.Base.Editables;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.UI
{
	/// <summary>
	/// Base class of a selection of a referenced element of an item in a 3D view.
	/// </summary>
	/// <typeparam name="TItem">The type of the selected item.</typeparam>
	/// <typeparam name="TReference">The type of the selected reference.</typeparam>
	public abstract class Selection3D<TItem, TReference> : ISelection3D<TReference>, ISelection3D, ISimilar
		where TItem : class, ISceneObject
		where TReference : class, IReference
	{
		/// <summary>
		/// Gets or sets the selected item.
		/// </summary>
		/// <value>The item.</value>
		public TItem Item { get; protected set; }

		/// <summary>
		/// The non-generic view of the item lets the manager compare and display selections without
		/// knowing TItem.
		/// </summary>
		ISceneObject ISelection3D.Item => Item;

		/// <summary>
		/// Gets or sets the selected reference.
		/// </summary>
		/// <value>The reference.</value>
		public TReference Reference { get; protected set; }

		/// <summary>
		/// Gets the selected reference.
		/// </summary>
		/// <value>The reference.</value>
		public IReference Ref => Reference;

		/// <summary>
		/// Gets or sets the color of the selection.
		/// </summary>
		/// <value>The color.</value>
		public SelectionColor Color { get; set; }

		/// <summary>
		/// Gets the selection to display.
		/// </summary>
		/// <value>The displayable selection.</value>
		public virtual ISelection3D DisplayableSelection => this;

		/// <summary>
		/// Initializes a new instance of the <see cref="Selection3D{TItem, TReference}"/> class.
		/// </summary>
		protected Selection3D()
		{
			// Reference is left at its default null here, so a selection built this way has
			// neither item nor reference until a derived class sets them.
			Item = null;
			Color = SelectionColor.First;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Selection3D{TItem, TReference}"/> class.
		/// </summary>
		/// <param name="inItem">The item.</param>
		/// <param name="inReference">The reference.</param>
		protected Selection3D(TItem inItem, TReference inReference)
		{
			Item = inItem;
			Reference = inReference;
			Color = SelectionColor.First;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Selection3D{TItem, TReference}"/> class.
		/// </summary>
		/// <param name="inItem">The item.</param>
		/// <param name="inReference">The reference.</param>
		/// <param name="inColor">The color.</param>
		protected Selection3D(TItem inItem, TReference inReference, SelectionColor inColor)
		{
			Item = inItem;
			Reference = inReference;
			Color = inColor;
		}

		/// <summary>
		/// Indicates whether this instance is similar to the specified other value.
		/// </summary>
		/// <param name="inOther">The other value.</param>
		/// <returns>True if this instance is similar to the specified other value; false otherwise.</returns>
		public virtual bool IsSimilar(object inOther)
		{
			// Only a selection of exactly the same closed generic type can match, so a point
			// selection never matches an axis selection even on the same item.
			var other = inOther as Selection3D<TItem, TReference>;
			if(other == null) return false;

			// The casts assume Item and Reference implement ISimilar; AreSimilar then decides how
			// two such values, or nulls, compare.
			if(!Editable.AreSimilar(Item, other.Item)) return false;
			if(!Editable.AreSimilar(Reference, other.Reference)) return false;

			// Two selections of the same element in different colours are not similar, so both can
			// be kept in a manager at once.
			return Color == other.Color;
		}
	}
}
