/*
 * Holds an ordered list of representation items, kept as references to other referenceable
 * objects, and keeps that list consistent through editing, copying, comparing and saving. Public
 * edits go through SetAddresses/SetAddress, which take an undo/redo flag and raise an "Items"
 * change tagged as affecting scene rendering. The raw setters skip both, and the copy constructor
 * uses them. Data-contract serialization stores the list as reference ids through ItemsIds and
 * resolves them back on load. The IWriter/IReader path writes and reads the same list as addresses
 * under the "Items" key.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Geometry.Representations
{
	[DataContract]
	[KnownType("GetKnownType")]
	public class Representation : Referenceable, IRepresentation, IEquatable<Representation>
	{
		/// <summary>
		/// Fixed identifier returned by GetTypeIdentifier to tell this type apart among known
		/// objects.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("EFA16CAF-FA65-4CE6-9044-E605DECEFBC5");

		/// <summary>
		/// Null means "no items"; every member here that walks the list checks for null first,
		/// except SetItem and SetItemRaw.
		/// </summary>
		private List<IRepresentationItem> items;
		/// <summary>
		/// Change category sent with every Items change notification, so views redraw the scene
		/// object.
		/// </summary>
		private const PropertyModifications ItemsPM = PropertyModifications.SceneObjectRendering;

		
		public static string LocalizedClassName
		{
			get { return Properties.Resources.Representation_Representation; }
		}

		protected override string GetImageResourceName()
		{
			return "GalriVo.Geometry.Images.representation";
		}

		protected override System.Reflection.Assembly GetResourceAssembly()
		{
			return GetType().GetTypeInfo().Assembly;
		}

		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public List<IRepresentationItem> Items
		{
			get { return this.items; }
			set { this.SetItems(value, true); }
		}
		
		public void SetItems(List<IRepresentationItem> inValue, bool inManageUndoRedo)
		{
			// SetAddresses gets the old and new lists; the callback stores the new list and raises
			// the notification, and inManageUndoRedo decides whether undo/redo is recorded.
			SetAddresses(this.items, inValue, delegate(List<IRepresentationItem> v) { this.items = v; OnPropertyChanged("Items", ItemsPM); }, "Items", inManageUndoRedo);
		}

		/// <summary>
		/// Replaces the list with no notification and no undo/redo.
		/// </summary>
		public void SetItemsRaw(List<IRepresentationItem> inValue)
		{
			this.items = inValue;
		}
		
		/// <summary>
		/// The list is serialized as ids here, because Items itself is excluded from the data
		/// contract.
		/// </summary>
		[DataMember]
		public int[] ItemsIds
		{
			get
			{
				if (this.items == null)
					return null;

				return this.items.ToRefIds();
			}
			set
			{
				// A null id array leaves the current list as it is rather than clearing it.
				if (value == null)
					return;
				
				// The new list is sized from value.Length so the callback below can store each
				// resolved reference at its index i.
				this.items = ListExtensions.NewList<IRepresentationItem>(value.Length);
				this.ResolveAddresses(value, this.items, delegate(int i, IReferenceable r) { this.items[i] = (IRepresentationItem) r; }, "Items");
			}
		}
		
		/// <summary>
		/// The list must already exist and inIndix must be within it; the entry is replaced through
		/// SetAddress with the same notification and undo/redo handling as SetItems.
		/// </summary>
		public void SetItem(int inIndix, IRepresentationItem inRepresentationItem, bool inManageUndoRedo)
		{
			SetAddress(this.items[inIndix], inRepresentationItem, delegate(IRepresentationItem v) { this.items[inIndix] = v; OnPropertyChanged("Items", ItemsPM); }, "Items", inManageUndoRedo);
		}

		public void SetItemRaw(int inIndix, IRepresentationItem inRepresentationItem)
		{
			this.items[inIndix] = inRepresentationItem;
		}

		public Representation() : base()
		{
			this.items = null;
		}

		/// <summary>
		/// ReadAddresses gets two callbacks: one receives the list to install, the other fills each
		/// entry by index as references resolve.
		/// </summary>
		protected Representation(IReader inReader) : base(inReader)
		{
			inReader.ReadAddresses<IRepresentationItem>("Items", this,
				l => this.items = l,
				(i, r) => this.items[i] = r);
		}

		public Representation(Representation inRepresentation) : this(inRepresentation, null)
		{
		}

		/// <summary>
		/// With copying infos the items go through inInfos.Copy; without them the new list holds
		/// the same item instances as the source.
		/// </summary>
		public Representation(Representation inRepresentation, CopyingInfos inInfos) : base(inRepresentation, inInfos)
		{
			if (inInfos != null)
			{
				SetItemsRaw(inRepresentation.items != null ? inInfos.Copy(inRepresentation.items) : null);
			}
			else
			{
				SetItemsRaw(inRepresentation.items != null ? new List<IRepresentationItem>(inRepresentation.items) : null);
			}
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as Representation);
		}

		public override int GetHashCode()
		{
			//unique element
			return RuntimeHelpers.GetHashCode(this);
		}
		
		public override void Unreference(bool inManageUndoRedo)
		{
			// Items are released first, through SetItems so the change can be undone, and then the
			// base releases its own references.
			this.SetItems(null, inManageUndoRedo);
			base.Unreference(inManageUndoRedo);
		}

		protected override IEnumerable<IEditable> GetReferencedItems()
		{
			// Yields the base's references first, then each item; with a null list only the base's
			// references are produced.
			foreach (var item in base.GetReferencedItems())
				yield return item;

			if (this.items != null)
				for (int i = 0; i < this.items.Count; i++)
					yield return this.items[i];
		}

		public override bool IsSimilar(object inOther)
		{
			if (!(inOther is Representation other))
				return false;
			
			// Item lists are compared with AreSimilar before the base comparison runs.
			if (!AreSimilar(this.items, other.items))
				return false;

			//all similar -> ok
			return base.IsSimilar(other);
		}

		public bool Equals(Representation other)
		{
			if (other == null)
				return false;
			
			if (!this.items.ListReferenceEquals(other.items))
				return false;

			//all equals -> ok
			return base.Equals(other);
		}

		public override bool Equalise(object inOther)
		{
			if (!(inOther is Representation other))
				return false;

			bool modified = false;

			if (!this.items.ListReferenceEquals(other.items))
			{
				// Goes through the Items setter, so the change is notified and undo/redo is
				// handled.
				Items = other.items;
				modified = true;
			}

			// base.Equalise is evaluated first so it runs even when the items already changed; the
			// result is true if either step modified anything.
			return base.Equalise(inOther) || modified;
		}

		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			if (!(inOther is Representation other))
				return false;

			// Adds nothing of its own beyond the type check; the base does the replacement.
			return base.Replace(other, inInfos);
		}

		public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
		{
			// inInfos.Replace swaps inOld for inNew inside the item list and applies the result
			// through SetItems.
			bool modified = inInfos.Replace(this, this.items, inOld, inNew,
				(v, b) => this.SetItems(v, b));

			// The non-short-circuit | makes the base always run, even when the items already
			// changed.
			return modified | base.ReplaceReference(inOld, inNew, inInfos);
		}

		//used by DataContractSerializer with attribute [KnownType("GetKnownType")]
		// ReSharper disable UnusedMember.Local
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// Every type the application's known-object factory reports is offered to the
			// DataContractSerializer.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new Representation();
		}

		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return reader => new Representation(reader);
		}

		public override Type[] GetKnownTypes()
		{
			return new[] {typeof(Representation)};
		}

		public override object Clone()
		{
			return new Representation(this);
		}

		public override object Copy(CopyingInfos inInfos)
		{
			return new Representation(this, inInfos);
		}

		/// <summary>
		/// Returns the total length written: the base's fields first, then the item addresses;
		/// ReadRaw must read them in the same order.
		/// </summary>
		protected override long WriteRaw(IWriter inWriter)
		{
			var length = base.WriteRaw(inWriter);

			length += inWriter.WriteAddresses("Items", this.items);

			return length;
		}

		protected override void ReadRaw(IReader inReader)
		{
			// Base fields are read before the items, matching the order WriteRaw uses.
			base.ReadRaw(inReader);

			inReader.ReadAddresses<IRepresentationItem>("Items", this,
				l => this.items = l,
				(i, r) => this.items[i] = r);
		}
	}
}
