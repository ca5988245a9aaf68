/*
 * Holds a document's single root object and derives the item queries, equality, copying, reference
 * replacement and reading and writing of that root from it. Each item lookup walks the root
 * through GetReferencedItemsRecursively and filters the result by type. Changes to the root go
 * through SetRoot, which hands an assign-and-notify callback to SetByReference, while SetRootRaw
 * only moves back references and sets the field. For data-contract serialization the root is
 * stored as its RefId under the name Root and turned back into an object through ResolveReference.
 * The IReader/IWriter path handles the root by reference, after the base document's own data.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Comparers;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;

namespace GalriVo.Base.Documents
{
    /// <inheritdoc/>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public abstract class RootedDocument<TRoot> : BaseDocument,
        IEquatable<RootedDocument<TRoot>>
        where TRoot : class, IReferenceable
    {
        /// <summary>
        /// Property modifications for Root property.
        /// </summary>
        private const PropertyModifications RootPM = PropertyModifications.Geometry;

        /// <summary>
        /// Root object
        /// </summary>
        private TRoot root;

        /// <inheritdoc />
        public override bool HasRootItem => true;

        #region Methods: Root

        /// <inheritdoc/>
        public override object GetRootItem()
        {
            // Returns the field itself, so the result is null until a root has been set.
            return root;
        }

        #endregion

        #region GetItems list

        /// <inheritdoc/>
        public override IEnumerable<object> GetItems()
        {
            // Items come from the walk over the root only, with no type filter applied.
            return root.GetReferencedItemsRecursively();
        }

        /// <inheritdoc/>
        public override IEnumerable<object> GetItems(Type inType)
        {
            // Keeps only items whose runtime type is exactly inType, so instances of subclasses
            // are skipped, unlike the generic overload below.
            var allItems = root.GetReferencedItemsRecursively();
            foreach (var item in allItems)
                if (item.GetType() == inType)
                    yield return item;
        }

        /// <inheritdoc/>
        public override IEnumerable<TItem> GetItems<TItem>()
        {
            // Uses an is test, so instances of types derived from TItem or implementing it are
            // included as well.
            var allItems = root.GetReferencedItemsRecursively();
            foreach (var item in allItems)
                if (item is TItem t)
                    yield return t;
        }

        /// <inheritdoc/>
        public override void GetItems<TItem1>(out HashSet<TItem1> outItems1)
        {
            // A new set is created on each call, so the out value is never null, and the supplied
            // comparer decides what counts as a duplicate.
            outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
            var allItems = root.GetReferencedItemsRecursively();
            foreach (var item in allItems)
            {
                if (item is TItem1 t)
                    outItems1.Add(t);
            }
        }

        /// <inheritdoc/>
        public override void GetItems<TItem1, TItem2>(out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2)
        {
            outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
            outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());

            // One walk of the root fills both sets, rather than one walk per type.
            var allItems = root.GetReferencedItemsRecursively();
            foreach (var item in allItems)
            {
                // The checks are independent, not else-if, so an item matching both types ends up
                // in both sets.
                if (item is TItem1 t1)
                    outItems1.Add(t1);
                if (item is TItem2 t2)
                    outItems2.Add(t2);
            }
        }

        /// <inheritdoc/>
        public override void GetItems<TItem1, TItem2, TItem3>(out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2, out HashSet<TItem3> outItems3)
        {
            outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
            outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());
            outItems3 = new HashSet<TItem3>(new ReferenceEqualityComparer<TItem3>());

            var allItems = root.GetReferencedItemsRecursively();
            foreach (var item in allItems)
            {
                if (item is TItem1 t1)
                    outItems1.Add(t1);
                if (item is TItem2 t2)
                    outItems2.Add(t2);
                if (item is TItem3 t3)
                    outItems3.Add(t3);
            }
        }

        /// <inheritdoc/>
        public override void GetItems<TItem1, TItem2, TItem3, TItem4>(out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2, out HashSet<TItem3> outItems3, out HashSet<TItem4> outItems4)
        {
            outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
            outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());
            outItems3 = new HashSet<TItem3>(new ReferenceEqualityComparer<TItem3>());
            outItems4 = new HashSet<TItem4>(new ReferenceEqualityComparer<TItem4>());

            // Same single-pass scheme as above, with four independent type checks per item.
            var allItems = root.GetReferencedItemsRecursively();
            foreach (var item in allItems)
            {
                if (item is TItem1 t1)
                    outItems1.Add(t1);
                if (item is TItem2 t2)
                    outItems2.Add(t2);
                if (item is TItem3 t3)
                    outItems3.Add(t3);
                if (item is TItem4 t4)
                    outItems4.Add(t4);
            }
        }

        #endregion

        #region Root
        /// <summary>
        /// Root object
        /// </summary>
        [IgnoreEntityFramework]
        [XmlIgnore]
        [IgnoreDataMember]
        public TRoot Root
        {
            get => root;
            // Setting through the property always asks SetRoot to manage undo/redo.
            set => SetRoot(value, true);
        }

        /// <summary>
        /// Sets root and optionally manages undo/redo internally
        /// </summary>
        /// <param name="inValue">value</param>
        /// <param name="inManageUndoRedo">should manage undo/redo internally?</param>
        public void SetRoot(TRoot inValue, bool inManageUndoRedo)
        {
            // SetByReference receives the old root, the new root and a callback; the callback both
            // assigns the field and raises the change notification with the Geometry modification
            // flag.
            this.SetByReference(root, inValue,
                v =>
                {
                    root = v;
                    OnPropertyChanged(nameof(Root), RootPM);
                },
                nameof(Root), RootPM, inManageUndoRedo);
        }

        /// <summary>
        /// Sets root ignorant of undo/redo and back references. Not recommended to use.
        /// Use <see cref="SetRoot"/> instead.
        /// </summary>
        /// <param name="inValue"></param>
        public void SetRootRaw(TRoot inValue)
        {
            // Back references are moved while the field still holds the old root, so the helper
            // sees both old and new values; no change notification or undo step is produced here.
            this.ModifyBackReferencesRaw(root, inValue, nameof(Root), RootPM);

            root = inValue;
        }

        /// <summary>
        /// Used for (de)serialization. Direct access is not recommended.
        /// </summary>
        [DataMember(Name = nameof(Root))]
        public int RootId
        {
            get
            {
                // -1 marks an absent root in serialized data.
                if (root == null)
                    return -1;

                return root.RefId;
            }
            set
            {
                // Deserialization passes the stored id here; ResolveReference gets the current
                // root and a setter that writes the field directly, bypassing SetRoot and its
                // notification.
                this.ResolveReference(value, root, r => root = (TRoot)r, nameof(Root), RootPM);
            }
        }
        #endregion

        #region Constructors

        /// <inheritdoc/>
        protected RootedDocument()
        {
            // A newly constructed document starts without a root.
            root = default(TRoot);
        }

        /// <inheritdoc/>
        protected RootedDocument(IReader inReader)
            : base(inReader)
        {
            // Root
            inReader.ReadByReference<TRoot>(nameof(Root), this, r => root = r, RootPM);
        }
        
        #endregion

        #region ICopyable
        /// <inheritdoc/>
        protected RootedDocument(RootedDocument<TRoot> inRootedDocument)
            : this(inRootedDocument, null)
        {

        }

        /// <inheritdoc/>
        protected RootedDocument(RootedDocument<TRoot> inRootedDocument, CopyingInfos inInfos)
            : base(inRootedDocument, inInfos)
        {
            // The root is copied through inInfos only when inInfos and the root are both non-null;
            // otherwise the copy shares the same root instance. For example, the single-argument
            // constructor passes null, so both documents point to one root object.
            root = inInfos != null && inRootedDocument.root != null ? inInfos.Copy(inRootedDocument.root) : inRootedDocument.root;
        }
        #endregion

        #region IEquatable

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Any object that is not a RootedDocument<TRoot> becomes null here and so compares
            // unequal.
            return Equals(obj as RootedDocument<TRoot>);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Identity hash from RuntimeHelpers, independent of the root and of any overridden
            // GetHashCode, so the value stays fixed when the root changes.
            return RuntimeHelpers.GetHashCode(this);
        }
        #endregion

        /// <inheritdoc />
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (var item in base.GetReferencedItems())
                yield return item;

            // Base items are yielded first; a null root adds nothing.
            if (root != null)
                yield return root;
        }

        /// <inheritdoc />
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (var item in base.GetByReferenceItems())
                yield return item;

            // The root is reported together with its property name and modification flag, the same
            // pair that SetRoot and the read paths use.
            if (root != null)
                yield return new ByReference(root, nameof(Root),
                    RootPM);
        }

        #region IEditable

        #region ISimilar
        /// <inheritdoc />
        public override bool IsSimilar(object inOther)
        {
            RootedDocument<TRoot> other = inOther as RootedDocument<TRoot>;
            if (other == null)
                return false;

            // Test Root
            if (!Editable.AreSimilar(root, other.root))
                return false;

            // Roots are checked first, so the base comparison runs only when the roots are
            // similar.
            return base.IsSimilar(other);
        }
        #endregion

        #region IEquatable
        /// <inheritdoc />
        public bool Equals(RootedDocument<TRoot> other)
        {
            if (other == null)
                return false;

            // Test Root
            if (root != other.root)
                return false;

            // Reached only when both documents hold the very same root instance, since TRoot is a
            // class and != compares references; base equality then decides.
            return base.Equals(other);
        }
        #endregion

        #region IEqualisable
        /// <inheritdoc />
        public override bool Equalise(object inOther)
        {
            RootedDocument<TRoot> other = inOther as RootedDocument<TRoot>;
            if (other == null)
                return false;

            bool anyChanges = false;

            // Root
            if (root != other.root)
            {
                // Assigning through Root sends the change through SetRoot with undo/redo
                // management.
                Root = other.root;
                anyChanges = true;
            }

            // The non-short-circuit | makes base.Equalise run even when the root already changed;
            // the result is true if either part changed anything.
            return anyChanges | base.Equalise(inOther);
        }

        #endregion

        #region IKnown
        /// <summary>
        /// Do not remove! Do not mark private!
        /// </summary>
        /// <returns></returns>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Data-contract serialization finds this method by the name given in the KnownType
            // attribute and takes every type the current KnownObjectFactory returns.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <inheritdoc />
        public override Type[] GetKnownTypes()
        {
            // Only this closed generic type is reported, unlike the data-contract list above.
            return new[]
            {
                typeof(RootedDocument<TRoot>)
            };
        }
        #endregion

        #region IReplaceable
        /// <inheritdoc />
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            RootedDocument<TRoot> rdo = inOther as RootedDocument<TRoot>;
            if (rdo == null)
                return false;

            // Apart from the type check, replacement is left entirely to the base class.
            return base.Replace(rdo, inInfos);
        }

        /// <inheritdoc />
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // inInfos.Replace receives this document, the current root, the old and new
            // references, and a setter that forwards the undo flag to SetRoot.
            bool anyChanged = inInfos.Replace(this, root, inOld, inNew, (v, b) => SetRoot(v, b));

            // Bitwise | again, so base references are replaced whether or not the root was.
            return anyChanged | base.ReplaceReference(inOld, inNew, inInfos);
        }
        #endregion

        #region IRW

        /// <inheritdoc />
        protected override long WriteRaw(IWriter inWriter)
        {
            // size sums the amounts reported by the base write and by the root reference write.
            long size = base.WriteRaw(inWriter);

            // Root
            size += inWriter.WriteByReference(nameof(Root), root);

            return size;
        }

        /// <inheritdoc />
        protected override void ReadRaw(IReader inReader)
        {
            // Base data is read first and the root second, the same order WriteRaw writes them and
            // the reader constructor reads them.
            base.ReadRaw(inReader);

            // Root
            inReader.ReadByReference<TRoot>(nameof(Root), this, r => root = r, RootPM);
        }
        #endregion

        #endregion
    }
}
