/*
 * GeometryItemList is an ordered, referenceable list of geometry items with an optional colour,
 * and it implements IList by delegating to its inner List. Items are held as references to other
 * referenceable objects. They are written and read as addresses, exposed to data-contract
 * serialisation as ids through ItemsIds, reported by GetReferencedItems and swapped by
 * ReplaceReference. Equals compares items with ListReferenceEquals, while IsSimilar uses
 * Editable.AreSimilar; the hash code is identity-based. Equalise copies whichever of items and
 * colour differ through the undoable setters.
 */
namespace GalriVo.Geometry
{
    using System.Collections;
    using System.Runtime.Serialization;
    using GalriVo.Base.Attributes;
    using GalriVo.Base.Context;
    using GalriVo.Base.Editables;
    using GalriVo.Base.Geometry;
    using GalriVo.Base.Parameters;
    using GalriVo.Base.RW.Serializers;
    using GalriVo.Base.Types;

    using GalriVo.Geometry.Parameters;
    using GalriVo.Geometry.Representations;
	using GalriVo.Geometry.Faces;

    using System;
    using System.Collections.Generic;

    using System.Linq;
using GalriVo.Base.Extensions;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Meshes.Writers;

    [DataContract]
    [KnownType("GetKnownType")]
    public partial class GeometryItemList :
        Referenceable,
        IColorable,
        IRepresentationItem,
        IEquatable<GeometryItemList>,
        IList<IGeometryItem>
    {
        private const PropertyModifications ItemsPM = PropertyModifications.Items;

        /// <summary>
        /// Returned by GetTypeIdentifier for every instance, so changing it changes the identity
        /// this type reports.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("B0463B19-D3F3-45B5-B1CB-82B7A2246AE2");

        private List<IGeometryItem> items;
        private Color color;

        public GeometryItemList()
        {
            // Initial capacity is 10. A null colour means the list has no colour.
            this.items = new List<IGeometryItem>(10);
            this.color = null;
        }

        public GeometryItemList(int inSize)
        {
            this.items = new List<IGeometryItem>(inSize);
            this.color = null;
        }

        protected GeometryItemList(IReader inReader)
            : base(inReader)
        {
            // Reads item references by address. The first lambda installs the list and the second
            // fills one slot by index, so the list must be installed before any slot is written.
            inReader.ReadAddresses<IGeometryItem>("Items", this, l => this.items = l, (i, r) => this.items[i] = r);

            this.color = inReader.ReadReadable<Color>("Color");
            // Colours read from files older than 1.0.13 have their alpha forced to 255, which
            // makes them fully opaque.
            if ((this.color != null) && inReader.FileVersion.IsBefore(1, 0, 13))
                this.color.A = 255;
        }

        public GeometryItemList(GeometryItemList inGeometryItemList)
            : this(inGeometryItemList, null)
        {
        }
        
        public GeometryItemList(GeometryItemList inGeometryItemList, CopyingInfos inInfos)
            : base(inGeometryItemList, inInfos)
        {
            // With copying infos, items are copied through inInfos.Copy. Without them (as in
            // Clone), the new list holds the same item references as the source. The colour is
            // always duplicated through the Color copy constructor.
            if (inInfos != null)
                this.items = (inGeometryItemList.items != null) ? inInfos.Copy(inGeometryItemList.items) : null;
            else
                this.items = (inGeometryItemList.items != null) ? new List<IGeometryItem>(inGeometryItemList.items) : null;

            this.color = (inGeometryItemList.color != null) ? new Color(inGeometryItemList.color) : null;
        }



        [DataMember]
        public int[] ItemsIds
        {
            get
            {
                var item = this.items;
                // A null item list yields null ids rather than an empty array.
                return (item == null) ? null : item.ToRefIds();
            }
            set
            {
                // A null id array leaves the current list untouched.
                if (value == null)
                    return;

                // A fresh list is made from the id count, and each resolved reference is then
                // written into its slot by index.
                this.items = value.Length.NewList<IGeometryItem>();
                this.ResolveAddresses(value, this.items, (i, r) => this.items[i] = (IGeometryItem)r, "Items");
            }
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as GeometryItemList);
        }

        public override int GetHashCode()
        {
            // The hash code depends only on object identity, not on items or colour.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override void Unreference(bool inManageUndoRedo)
        {
            // Clears the item references, with optional undo, before the base class unreferences
            // itself.
            this.SetItems(null, inManageUndoRedo);
            
            base.Unreference(inManageUndoRedo);
        }

        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // Base references come first, then each item in list order; a null list adds nothing.
            foreach (var item in base.GetReferencedItems())
                yield return item;

            if (this.items != null)
                for (var i = 0; i < this.items.Count; i++)
                    yield return this.items[i];
        }

        public Frame GetItemDefinedTransformationFrame()
        {
            // A null or empty list gives the identity frame OXYZ; otherwise the first item decides
            // the frame.
            if ((this.items == null) || (this.items.Count <= 0))
                return Frame.OXYZ;

            return this.items[0].GetItemDefinedTransformationFrame();
        }

        public override bool IsSimilar(object inOther)
        {
            var geomParam = inOther as GeometryItemList;
            if (geomParam == null)
                return false;

            if (!Editable.AreSimilar(this.items, geomParam.items))
                return false;
            
            if (!Object.Equals(this.color, geomParam.color))
                return false;

            return base.IsSimilar(geomParam);
        }

        public bool Equals(GeometryItemList other)
        {
            if (other == null)
                return false;

            if (!EqualsExtension.ListReferenceEquals(this.items, other.items))
                return false;

            if (!Object.Equals(this.color, other.color))
                return false;

            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            var geomParam = inOther as GeometryItemList;
            if (geomParam == null)
                return false;

            var hasChanged = false;
            if (!EqualsExtension.ListReferenceEquals(this.items, geomParam.items))
            {
                // Takes the other list instance itself, not a copy, through the undoable setter.
                this.Items = geomParam.items;
                hasChanged = true;
            }
            
            if (!Object.Equals(this.color, geomParam.color))
            {
                // Shares the other object's Color instance.
                this.Color = geomParam.color;
                hasChanged = true;
            }

            // The non-short-circuit | makes base.Equalise run even when something here has already
            // changed.
            return hasChanged | base.Equalise(inOther);
        }

        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            var geomParam = inOther as GeometryItemList;
            if (geomParam == null)
                return false;

            // Checks only the type; the replacement itself is left to the base.
            return base.Replace(geomParam, inInfos);
        }

        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // inInfos.Replace is given SetItems as the way to apply a changed list. The | makes
            // the base replacement run as well.
            var hasChanged = inInfos.Replace(this, this.items, inOld, inNew, (v, b) => this.SetItems(v, b));
            return hasChanged | base.ReplaceReference(inOld, inNew, inInfos);
        }
        
        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            // Data-contract serialisation is told about every type the known-object factory can
            // create, so items of any registered type can be deserialised.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new GeometryItemList();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (IReader reader) => new GeometryItemList(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(GeometryItemList) };
        }

        public override object Clone()
        {
            return new GeometryItemList(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new GeometryItemList(this, inInfos);
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            // The write order is base, Items, Color. ReadRaw and the reader constructor read the
            // same names in the same order, so all three must change together.
            var size = base.WriteRaw(inWriter);

            size += inWriter.WriteAddresses("Items", this.items);
            size += inWriter.WriteWritable("Color", this.color);

            return size;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            inReader.ReadAddresses<IGeometryItem>("Items", this, l => this.items = l, (i, r) => this.items[i] = r);

            this.color = inReader.ReadReadable<Color>("Color");
            // Same pre-1.0.13 alpha fix as the reader constructor.
            if ((this.color != null) && inReader.FileVersion.IsBefore(1, 0, 13))
                this.color.A = 255;

        }

        public IEnumerator<IGeometryItem> GetEnumerator()
        {
            // The IList members below act on whatever list Items currently holds. They raise no
            // change notification and record no undo, unlike SetItems and SetItem.
            return this.Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public void Add(IGeometryItem item)
        {
            this.Items.Add(item);
        }

        public void AddRange(IEnumerable<IGeometryItem> collection)
        {
            this.Items.AddRange(collection);
        }

        public void Clear()
        {
            this.Items.Clear();
        }

        public bool Contains(IGeometryItem item)
        {
            return this.Items.Contains(item);
        }

        public void CopyTo(IGeometryItem[] array, int arrayIndex)
        {
            this.Items.CopyTo(array, arrayIndex);
        }

        public bool Remove(IGeometryItem item)
        {
            return this.Items.Remove(item);
        }

        public int Count
        {
            get
            {
                return this.Items.Count;
            }
        }

        public int IndexOf(IGeometryItem item)
        {
            return this.Items.IndexOf(item);
        }

        public void Insert(int index, IGeometryItem item)
        {
            this.Items.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            this.Items.RemoveAt(index);
        }

        public void Reverse()
        {
            // Reverses the item order in place.
            this.Items.Reverse();
        }

        public void Reverse(int index, int count)
        {
            this.Items.Reverse(index, count);
        }

        public IGeometryItem this[int index]
        {
            get
            {
                return this.Items[index];
            }
            set
            {
                // Writes the slot directly. Use SetItem for a notified, undoable change.
                this.Items[index] = value;
            }
        }
    }
}
