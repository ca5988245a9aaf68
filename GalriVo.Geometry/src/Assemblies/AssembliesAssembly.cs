/*
 * Represents an assembly whose children are other assemblies, kept in an observable list, with no
 * shapes of its own. Edits go through SetAssemblyList, AddAssembly and RemoveAssembly, which use
 * the base by-reference helpers with optional undo/redo and set each child's parent; the Raw
 * variants only fix back references. The list is persisted as reference ids, through
 * AssemblyListIds for data contracts and through WriteByReferences/ReadByReferences for the
 * reader/writer path, where resolved references are dropped into slots by index. The copy, clone
 * and occurrence constructors build the child list in different ways: shared references, copies
 * made by CopyingInfos, or new occurrence items.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Positioning;
using GalriVo.Base.Actions;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Representations;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UI.ViewModels;

namespace GalriVo.Geometry.Assemblies
{
    [DebuggerDisplay("AssembliesAssembly '{UserName}'")]
    [DataContract]
    [KnownType("GetKnownType")]
    public class AssembliesAssembly : BaseAssembly, IAssembliesAssembly
    {
        #region Constants & Fields

        /// <summary>
        /// Modification flag passed with the list's property name to the notification and reference
        /// helpers, so changes to the list are reported under one kind.
        /// </summary>
        const PropertyModifications AssemblyListPM = (PropertyModifications)0x200001;
        /// <summary>
        /// Null means no children; members test for null before use, and AssembliesCount then
        /// reports 0.
        /// </summary>
        ObservableCollection<IAssembly> assemblyList = null;

        #endregion
        #region Properties

        /// <summary>
        /// Not serialized directly; the data-contract form of the list goes through
        /// AssemblyListIds.
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public ObservableCollection<IAssembly> AssemblyList
        {
            get { return assemblyList; }
            // Assignment through the property always asks for undo/redo recording.
            set { SetAssemblyList(value, true); }
        }

        public void SetAssemblyList(ObservableCollection<IAssembly> inValue, bool inManageUndoRedo)
        {
            // The base helper gets the old and new lists, the name and the flag; the lambda is
            // what actually stores the new list and raises PropertyChanged, so both happen inside
            // the helper's handling.
            SetByReferences(assemblyList, inValue, 
                inVal => 
            {
                assemblyList = inVal;
                OnPropertyChanged(nameof(AssemblyList), AssemblyListPM);
            }, nameof(AssemblyList), AssemblyListPM, 
                inManageUndoRedo);
        }

        /// <summary>
        /// Swaps back references from the old list to the new one, then stores it, without undo
        /// recording and without raising PropertyChanged.
        /// </summary>
        public void SetAssemblyListRaw(ObservableCollection<IAssembly> inValue)
        {
            // Must run before the field is overwritten, because the helper needs the old list to
            // drop its back references.
            this.ModifyBackReferencesRaw(assemblyList, inValue, nameof(AssemblyList), AssemblyListPM);
            assemblyList = inValue;
        }

        /// <summary>
        /// Data-contract form of the list as an array of reference ids; the getter returns null
        /// when there is no list.
        /// </summary>
        [DataMember]
        public int[] AssemblyListIds
        {
            get { return this.assemblyList?.ToRefIds(); }
            set
            {
                // A null id array leaves the field as it is.
                if (value == null) return;
                // The collection is created with value.Length slots because the resolve callback
                // writes by index; for three ids, a callback (1, r) puts r in the second slot.
                assemblyList = ListExtensions.NewObservableCollection<IAssembly>(value.Length);
                ResolveReferences(value, assemblyList, (i, r) =>
                    {
                        assemblyList[i] = (IAssembly)r;
                    }, nameof(AssemblyList), AssemblyListPM);
            }
        }
        #endregion
        #region Constructors

        //----------------------------------------------------------------------------
        // AssembliesAssembly
        //----------------------------------------------------------------------------
        public AssembliesAssembly() : base()
        {
            // The list is created lazily by AddAssembly or AddAssemblyRaw.
            this.assemblyList = null;
        }

        protected AssembliesAssembly(IReader inReader) : base(inReader)
        {
            // The first callback gets the whole read list, or null, and wraps it in a new
            // collection. The second patches slot i once reference r is resolved, so it relies on
            // the list the first callback built.
            inReader.ReadByReferences<IAssembly>(nameof(AssemblyList), this,
                (l) =>
                {
                    assemblyList = (l != null ? new ObservableCollection<IAssembly>(l) : null);
                },
                (i, r) =>
                {
                    assemblyList[i] = r;
                }, AssemblyListPM);
        }

        //----------------------------------------------------------------------------
        // AssembliesAssembly
        //----------------------------------------------------------------------------
        public AssembliesAssembly(AssembliesAssembly inAssembliesAssembly)
            : this(inAssembliesAssembly, (CopyingInfos)null)
        {
        }

        //----------------------------------------------------------------------------
        // AssembliesAssembly
        //----------------------------------------------------------------------------
        public AssembliesAssembly(AssembliesAssembly inAssembliesAssembly, CopyingInfos inInfos) : base(inAssembliesAssembly,inInfos)
        {
            // With copying infos, the list is copied through inInfos.Copy. Without them, a new
            // collection holds the same child objects, so the children are shared with the source
            // and their parents are not changed.
            if (inInfos != null)
            {
                this.assemblyList = (inAssembliesAssembly.assemblyList != null ? inInfos.Copy(inAssembliesAssembly.assemblyList) : null);
            }
            else
            {
                this.assemblyList = (inAssembliesAssembly.assemblyList != null ? new ObservableCollection<IAssembly>(inAssembliesAssembly.assemblyList) : null);
            }
        }

        public AssembliesAssembly(AssembliesAssembly inAssembliesAssembly, AssemblyOccurrencingInfos inInfos) : base(inAssembliesAssembly,inInfos)
        {
            // If the source has no list, this constructor adds no children.
            if (inAssembliesAssembly.assemblyList != null)
            {
                var occurrences = new ObservableCollection<IAssembly>();
                for (var index = 0; index < inAssembliesAssembly.assemblyList.Count; index++)
                {
                    var sceneObject = inAssembliesAssembly.assemblyList[index];
                    // Ghost children are skipped. A source with three children, one of them a
                    // ghost, gives an occurrence with two children.
                    if (sceneObject.IsGhost == false)
                    {
                        // Every occurrence is tagged with the infos' Id and Nb; the two null
                        // arguments are passed as they are.
                        var occurrence = sceneObject.CreateOccurrenceItem(null, null, inInfos.Id, inInfos.Nb);

                        // Parent is set raw, so building the occurrence records nothing for undo.
                        occurrence.SetParentRaw(this);
                        occurrences.Add(occurrence);
                    }
                }
                // Installs the list through the raw setter so that back references to the new
                // children are registered.
                SetAssemblyListRaw(occurrences);
            }
        }

        #endregion
        #region IEquatable<AssembliesAssembly> Members
        public override bool Equals(object obj)
        {
            // Any object that is not an AssembliesAssembly becomes null and so compares unequal.
            return Equals(obj as AssembliesAssembly);
        }
        #endregion
        #region IAssembly Members

        //----------------------------------------------------------------------------
        // IsSelectable
        //----------------------------------------------------------------------------
        public override bool IsSelectable
        {
            get
            {
                // An empty or missing list cannot be selected.
                if (assemblyList == null || assemblyList.Count == 0) return false;
                var count = 0;
                for (var index = 0; index < assemblyList.Count; index++)
                {
                    var item = assemblyList[index];
                    // Only children that are visible and not ghosts count. For [visible, ghost,
                    // visible] the count reaches 2 at the third child and the result is true; a
                    // single visible child gives false.
                    if (!item.IsGhost && item.IsVisible)
                    {
                        count++;

                        // Returns as soon as a second counted child is found, without scanning the
                        // rest.
                        if (count > 1) return true;
                    }
                }
                return (count > 1);
            }
        }

        //----------------------------------------------------------------------------
        // AddAssembly
        //----------------------------------------------------------------------------
        public void AddAssembly(IAssembly inAssembly, bool inManageUndoRedo)
        {
            // Lazy creation of the list is not recorded for undo and raises no notification.
            if (assemblyList == null) 
                assemblyList = new ObservableCollection<IAssembly>();

            // Appends at the end through the base helper, which calls OnAssemblyChanged as its
            // change callback.
            InsertByReference(assemblyList, assemblyList.Count, inAssembly, (a,b)=>
            {
                OnAssemblyChanged(a,b);
            }, 
                nameof(AssemblyList), AssemblyListPM, inManageUndoRedo);
            // Parent is set after insertion, using the same undo flag as the insertion.
            inAssembly.SetParent(this, inManageUndoRedo);
        }

        //----------------------------------------------------------------------------
        // AddAssemblyRaw
        //----------------------------------------------------------------------------
        public void AddAssemblyRaw(IAssembly inAssembly)
        {
            if (assemblyList == null) 
                assemblyList = new ObservableCollection<IAssembly>();
            // Registers the back reference before adding; nothing is recorded for undo and no
            // change callback runs.
            this.SetBackReferencesRaw(inAssembly, nameof(AssemblyList), AssemblyListPM);

            assemblyList.Add(inAssembly);
            inAssembly.SetParentRaw(this);
        }

        //----------------------------------------------------------------------------
        // RemoveAssembly
        //----------------------------------------------------------------------------
        public bool RemoveAssembly(IAssembly inAssembly, bool inManageUndoRedo)
        {
            if (assemblyList== null) return false;


            // Searches by reference identity from the end, so if the same object appears twice,
            // the last entry is removed, and Equals overrides play no part.
            int itemIndex = -1;
            for (int index = assemblyList.Count - 1; index >= 0; index--)
                if (ReferenceEquals(assemblyList[index], inAssembly))
                {
                    itemIndex = index;
                    break;
                }

            // An assembly that is not in the list leaves everything unchanged and returns false.
            if (itemIndex == -1) return false;

            RemoveAtByReference(assemblyList, itemIndex,
                (a,b)=>
            {
                OnAssemblyChanged(a, b);
            }, 
            nameof(AssemblyList), AssemblyListPM, inManageUndoRedo);
            // Clears the parent with the same undo flag as the removal.
            inAssembly.SetParent(null, inManageUndoRedo);

            return true;
        }

        //----------------------------------------------------------------------------
        // IsOccurrence
        //----------------------------------------------------------------------------
        public override bool IsOccurrence => false;

        //----------------------------------------------------------------------------
        // Contains
        //----------------------------------------------------------------------------
        public override bool Contains(ISceneObject inSceneObject)
        {
            // Matches this node by Identifier first, then recurses depth-first into each child's
            // Contains.
            if (Identifier == inSceneObject.Identifier) return true;
            if (assemblyList == null) return false;

            for (int index = 0; index < assemblyList.Count; index++)
                if (assemblyList[index].Contains(inSceneObject))
                    return true;
            return false;
        }
        #endregion

        // IAssemblyContainer Members
        public override int AssembliesCount => assemblyList?.Count ?? 0;

        //----------------------------------------------------------------------------
        // GetAssembly
        //----------------------------------------------------------------------------
        public override IAssembly GetAssembly(int inIndex) { return assemblyList[inIndex]; }

        // IShapesContainer Members
        //----------------------------------------------------------------------------
        // GetShapes
        //----------------------------------------------------------------------------
        public override void GetShapes(HashSet<IShape> inShapes)
        {
        }

        //----------------------------------------------------------------------------
        // ShapesCount
        //----------------------------------------------------------------------------
        public override int ShapesCount => 0;

        //----------------------------------------------------------------------------
        // GetShape
        //----------------------------------------------------------------------------
        public override IShape GetShape(int inIndex) { return null; }
        #region IEditable Members
        //----------------------------------------------------------------------------
        // GetReferencedItems
        //----------------------------------------------------------------------------
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // Base items come first, then each child in list order.
            foreach (var item in base.GetReferencedItems()) yield return item;

            if (assemblyList != null)
                for (var i = 0; i < assemblyList.Count; i++) yield return assemblyList[i];
        }

        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            // Each child is wrapped as a ByReference carrying the list name and flag, matching
            // what the setters pass to the helpers.
            foreach (var item in base.GetByReferenceItems()) yield return item;

            if (assemblyList != null)
                for (var i = 0; i < assemblyList.Count; i++) yield return new ByReference(assemblyList[i], nameof(AssemblyList), AssemblyListPM);
        }
        #endregion
        #region ISimilar Members
        //----------------------------------------------------------------------------
        // IsSimilar
        //----------------------------------------------------------------------------
        public override bool IsSimilar(object inOther)
        {
            var otherAssembliesAssembly = inOther as AssembliesAssembly;
            // Only another AssembliesAssembly can be similar.
            if (otherAssembliesAssembly == null) return false;

            // Children are compared through Editable.AreSimilar before the base state is checked.
            if (!Editable.AreSimilar(assemblyList, otherAssembliesAssembly.assemblyList)) return false;

            return base.IsSimilar(otherAssembliesAssembly);
        }
        #endregion
        #region IEqualisable Members
        //----------------------------------------------------------------------------
        // Equals
        //----------------------------------------------------------------------------
        public bool Equals(AssembliesAssembly other)
        {
            // A null other is unequal.
            if (other == null) return false;

            // Lists are compared with ListReferenceEquals rather than child Equals.
            if (!assemblyList.ListReferenceEquals(other.assemblyList)) return false;

            return base.Equals(other);
        }

             //----------------------------------------------------------------------------
        // Equalise
        //----------------------------------------------------------------------------
        public override bool Equalise(object inOther)
        {
            var otherAssembliesAssembly = inOther as AssembliesAssembly;
            if (otherAssembliesAssembly == null) return false;

            bool isChanged = false;
            // When the lists differ, the other object's collection instance is assigned through
            // the property, so the change is recorded for undo and both objects then hold the same
            // collection.
            if (!assemblyList.ListReferenceEquals(otherAssembliesAssembly.assemblyList))
            {
                this.AssemblyList = otherAssembliesAssembly.assemblyList;
                isChanged = true;
            }

            // OR-ing keeps the result true if either the list or the base state changed.
            isChanged |= base.Equalise(inOther);

            return isChanged;
        }
        #endregion
        #region IReplaceable Members
        //----------------------------------------------------------------------------
        // Replace
        //----------------------------------------------------------------------------
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            // Only the type is checked here; the list is left to the base and to ReplaceReference.
            var otherAssembliesAssembly = inOther as AssembliesAssembly;
            if (otherAssembliesAssembly == null) return false;

            return base.Replace(otherAssembliesAssembly, inInfos);
        }

        //----------------------------------------------------------------------------
        // ReplaceReference
        //----------------------------------------------------------------------------
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // The infos receive the list, the old and new references, and a setter callback; a
            // replaced list is stored through SetAssemblyList with the undo flag the infos choose.
            bool isChanged = inInfos.Replace(this, assemblyList, inOld, inNew,
                (v, b) => { SetAssemblyList(v, b); });

            // The base references are processed too, and either change makes the result true.
            isChanged |= base.ReplaceReference(inOld, inNew, inInfos);

            return isChanged;
        }
        #endregion
        #region IKnownObject Members
        //----------------------------------------------------------------------------
        // GetKnownType
        //----------------------------------------------------------------------------
        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            // Data-contract known types come from the application-wide known-object factory, so
            // every registered type can appear in the list.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        //----------------------------------------------------------------------------
        // TypeIdentifier
        //----------------------------------------------------------------------------
        static readonly Guid TypeIdentifier = new Guid("{28E282E6-EBB9-4231-B144-6F1159C7BF1F}");
        
        //----------------------------------------------------------------------------
        // GetTypeIdentifier
        //----------------------------------------------------------------------------
        public override Guid GetTypeIdentifier()
        {
            // Fixed per-type identifier used by the known-object machinery.
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Factory for empty instances, which start with no list.
            return delegate()
            {
                return new AssembliesAssembly();
            };
        }

        //----------------------------------------------------------------------------
        // GetInstanciateWithReaderKnownObjectDelegate
        //----------------------------------------------------------------------------
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Factory for reading: it uses the protected reader constructor, which loads the base
            // state and the list.
            return delegate(IReader reader)
            {
                return new AssembliesAssembly(reader);
            };
        }

        //----------------------------------------------------------------------------
        // GetKnownTypes
        //----------------------------------------------------------------------------
        public override Type[] GetKnownTypes()
        {
            // Only this type is contributed as a known type.
            return new Type[]
            {
                                typeof (AssembliesAssembly)
            };
        }
        #endregion
        #region ICloneable Members
        //----------------------------------------------------------------------------
        // Clone
        //----------------------------------------------------------------------------
        public override object Clone()
        {
            // A null CopyingInfos is passed, so the clone shares the child objects in a new
            // collection.
            return new AssembliesAssembly(this);
        }
        #endregion
        #region ICopyable Members
        //----------------------------------------------------------------------------
        // Copy
        //----------------------------------------------------------------------------
        public override object Copy(CopyingInfos inInfos)
        {
            // Child copying is delegated to the infos through the copy constructor.
            return new AssembliesAssembly(this, inInfos);
        }
        #endregion

        #region IOccurrencable Members
        //----------------------------------------------------------------------------
        // Occurrence
        //----------------------------------------------------------------------------
        public override object Occurrence(OccurrencingInfos inInfos)
        {
            // The cast requires AssemblyOccurrencingInfos; any other OccurrencingInfos throws
            // InvalidCastException.
            return new AssembliesAssembly(this, (AssemblyOccurrencingInfos)inInfos);
        }

        #endregion

        #region IWritable Member
        //----------------------------------------------------------------------------
        // WriteRaw
        //----------------------------------------------------------------------------
        protected override long WriteRaw(IWriter inWriter)
        {
            // Base data is written first and the list second; ReadRaw and the reader constructor
            // read in the same order, so both sides must change together.
            var size = base.WriteRaw(inWriter);

            // Adds the bytes reported for the list to the running size returned to the caller.
            size += inWriter.WriteByReferences(nameof(AssemblyList), assemblyList);

            return size;
        }

        //----------------------------------------------------------------------------
        // ReadRaw
        //----------------------------------------------------------------------------
        protected override void ReadRaw(IReader inReader)
        {
            // Base data is read first, mirroring the write order.
            base.ReadRaw(inReader);

            inReader.ReadByReferences<IAssembly>(nameof(AssemblyList), this,
                (l) =>
                {
                    assemblyList = ((l != null) ? new ObservableCollection<IAssembly>(l) : null);
                },
                (i, r) =>
                {
                    // Patches slot i once its reference resolves, relying on the collection the
                    // first callback created.
                    assemblyList[i] = r;
                }, AssemblyListPM);
        }
        #endregion
    }
}
