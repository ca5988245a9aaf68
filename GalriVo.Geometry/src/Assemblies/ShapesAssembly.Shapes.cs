/*
 * Implements an assembly whose content is an ordered, observable list of shapes, each tracked as a
 * back reference and given this assembly as its parent. Changes to the list go through undo-aware
 * methods such as SetShapeList, SetShape, AddShape and RemoveShape, or through Raw counterparts
 * that still keep back references and parents in step. Persistence stores shapes by reference:
 * data contracts carry ids through ShapeListIds, while WriteRaw, ReadRaw and the reader
 * constructor use the "ShapeList" key and fill entries by index through a callback. Clone, copy
 * and occurrence constructors differ in how far shapes are duplicated. The shapes adapter reports
 * shapes only and no sub-assemblies.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.Assemblies
{
    [DebuggerDisplay("ShapesAssembly '{UserName}'")]
    [DataContract, KnownType("GetKnownType")]
    public class ShapesAssembly : BaseAssembly, IEquatable<ShapesAssembly>
    {
        #region properties

        #region ShapeList

        /// <summary>
        /// Every change to the shape list is reported with this single Shape flag.
        /// </summary>
        private const PropertyModifications ShapeListPM = PropertyModifications.Shape;

        /// <summary>
        /// Stays null until a shape is added or a list is assigned; most members treat null as an
        /// empty list, but GetShape and SetShape index it directly.
        /// </summary>
        private ObservableCollection<IShape> shapeList;

        /// <summary>
        /// Excluded from data contracts; the list is serialized as reference ids through
        /// ShapeListIds instead.
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public ObservableCollection<IShape> ShapeList
        {
            get { return shapeList; }
            set { SetShapeList(value, true); }
        }

        public void SetShapeList(ObservableCollection<IShape> inValue, bool inManageUndoRedo)
        {
            // SetByReferences receives the old and new lists, the property name and flag, and a
            // delegate that swaps the field and raises the change. The undo flag is forwarded
            // unchanged.
            this.SetByReferences(shapeList, inValue,
                                 delegate (ObservableCollection<IShape> inVal)
                                 {
                                     shapeList = inVal;
                                     OnPropertyChanged("ShapeList", ShapeListPM);
                                 },
                                 "ShapeList", ShapeListPM, inManageUndoRedo);
        }

        public void SetShapeListRaw(ObservableCollection<IShape> inValue)
        {
            // Back references are moved from the old list to the new one before the field is
            // overwritten, so the old list must still be in the field when this call runs.
            this.ModifyBackReferencesRaw(this.shapeList, inValue, "ShapeList", ShapeListPM);
            this.shapeList = inValue;
        }

        #region DataContract

        [DataMember]
        public int[] ShapeListIds
        {
            // A null list serializes as null ids rather than an empty array.
            get { return this.shapeList == null ? null : this.shapeList.ToRefIds(); }
            set
            {
                // A null id array leaves the current list untouched.
                if (value == null) return;
                // Builds a collection sized from the id count, and ResolveReferences stores each
                // resolved shape at its own index i, so the saved order is kept.
                this.shapeList = value.Length.NewObservableCollection<IShape>();
                ResolveReferences(value, this.shapeList, (i, r) => this.shapeList[i] = (IShape)r,
                                  "ShapeList", ShapeListPM);
            }
        }

        #endregion

        #endregion

        #region function overrides

        public void SetShape(int inIndix, IShape inShape, bool inManageUndoRedo)
        {
            // inIndix must already be a valid index. The old and new shapes go to SetByReference
            // with a delegate that writes the slot and raises the change.
            this.SetByReference(this.shapeList[inIndix], inShape,
                                delegate (IShape v)
                                {
                                    this.shapeList[inIndix] = v;
                                    OnPropertyChanged("ShapeList", ShapeListPM);
                                },
                                "ShapeList", ShapeListPM, inManageUndoRedo);
        }

        public void SetShapeRaw(int inIndix, IShape inShape)
        {
            this.ModifyBackReferencesRaw(this.shapeList[inIndix], inShape, "ShapeList", ShapeListPM);
            this.shapeList[inIndix] = inShape;
        }

        public void SetShapeAndParentRaw(int inIndix, IShape inShape)
        {
            // Writes the slot together with its back reference, then makes this assembly the new
            // shape's parent.
            this.SetShapeRaw(inIndix, inShape);
            inShape.SetParentRaw(this);
        }
        #endregion
        #endregion

        public ShapesAssembly()
        {
            shapeList = null;
        }

        protected ShapesAssembly(IReader inReader): base(inReader)
        {
            // The first callback builds the collection from the list read, or null. The second
            // writes each resolved shape into slot i, so the collection must already exist before
            // any slot is filled.
            inReader.ReadByReferences<IShape>("ShapeList", this,
                                      l => this.shapeList = l != null ? new ObservableCollection<IShape>(l) : null,
                                      (i, r) => this.shapeList[i] = r,
                                      ShapeListPM);
        }

        public ShapesAssembly(ShapesAssembly inAssembly) : this(inAssembly, (CopyingInfos)null)
        {
        }

        public ShapesAssembly(ShapesAssembly inAssembly, CopyingInfos inInfos) : base(inAssembly, inInfos)
        {
            if (inInfos != null)
            {
                // With CopyingInfos, the list goes through inInfos.Copy. Without it, the new
                // collection holds the same shape instances as the source, so shapes are shared
                // and not duplicated.
                shapeList = inAssembly.shapeList != null ? inInfos.Copy(inAssembly.shapeList) : null;
            }
            else
            {
                shapeList = inAssembly.shapeList != null
                                ? new ObservableCollection<IShape>(inAssembly.shapeList) : null;
            }
        }


        public ShapesAssembly(ShapesAssembly inAssembly, AssemblyOccurrencingInfos inInfos) : base(inAssembly, inInfos)
        {
            if (inAssembly.shapeList != null)
            {
                ObservableCollection<IShape> newShapeList = new ObservableCollection<IShape>();
                for (int i = 0; i < inAssembly.shapeList.Count; i++)
                {
                    IShape shape = inAssembly.shapeList[i];
                    // Ghost shapes are skipped, so an occurrence can hold fewer shapes than its
                    // source and indices need not line up.
                    if (!shape.IsGhost)
                    {
                        // Each shape gets its own occurrence with no frame or name override, only
                        // the occurrence id and count, and is then parented here directly.
                        IShape newShape = shape.CreateOccurrenceItem(null, null, inInfos.Id, inInfos.Nb);
                        newShape.SetParentRaw(this);
                        newShapeList.Add(newShape);
                    }
                }
                // SetShapeListRaw sets back references for the new shapes. When the source list is
                // null, shapeList stays null.
                this.SetShapeListRaw(newShapeList);
            }
        }
        
        #region functions

        public override bool Equals(object obj)
        {
            return Equals(obj as ShapesAssembly);
        }

        #region IAssembly

        public override bool IsSelectable
        {
            get
            {
                // Selectable only if at least one shape is neither a ghost nor hidden. A null or
                // empty list gives false.
                if (this.shapeList == null) return false;
                for (int i = 0; i < this.shapeList.Count; i++)
                {
                    IShape shape = this.shapeList[i];
                    if (!shape.IsGhost && shape.IsVisible) return true;
                }
                return false;
            }
        }

        public void AddShape(IShape inShape, bool inManageUndoRedo)
        {
            // The list is created lazily, straight into the field, with no change raised for the
            // new empty collection.
            if (this.shapeList == null) this.shapeList = new ObservableCollection<IShape>();
            // Inserts at Count, which appends, then sets the parent with the same undo flag.
            this.InsertByReference(this.shapeList, this.shapeList.Count, inShape, null,
                                   "ShapeList", ShapeListPM, inManageUndoRedo);
            inShape.SetParent(this, inManageUndoRedo);
        }

        public void AddShapeRaw(IShape inShape)
        {
            if (this.shapeList == null) this.shapeList = new ObservableCollection<IShape>();
            // Same three steps as AddShape, in the same order, through raw calls: back reference,
            // append, parent.
            this.SetBackReferencesRaw(inShape, "ShapeList", ShapeListPM);
            this.shapeList.Add(inShape);
            inShape.SetParentRaw(this);
        }

        public bool RemoveShape(IShape inShape, bool inManageUndoRedo)
        {
            if (this.shapeList == null) return false;
            int index = -1;
            // The search runs from the end and uses reference equality, so a duplicated shape
            // loses its last copy. Example: removing A from [A, B, A] removes index 2.
            for (int i = this.shapeList.Count-1; i >= 0; i--) if ((this.shapeList[i]) == inShape)
                                                              {
                                                                  index = i;
                                                                  break;
                                                              }
            // When the shape is not found, nothing changes and its parent is left as it was.
            if (index == -1) return false;
            this.RemoveAtByReference(this.shapeList, index, null,
                                   "ShapeList", ShapeListPM, inManageUndoRedo);
            // The removed shape's parent is cleared with the same undo flag.
            inShape.SetParent(null, inManageUndoRedo);
            return true;
        }
        #endregion

        #region IScenObject

        public override bool IsOccurrence
        {
            get { return false; }
        }

        public override IAssembly CreateOccurrenceItem(FrameRef inFrame, string inUserName, int inId, int inNb)
        {
            // A non-empty inUserName is used as given. Otherwise an id other than -1 adds "
            // (id/nb)": UserName "Box" with inId 2 and inNb 5 gives "Box (2/5)", while inId -1
            // keeps "Box".
            AssemblyOccurrencingInfos infos = new AssemblyOccurrencingInfos
                                              {
                                                  Frame = inFrame,
                                                  UserName = string.IsNullOrEmpty(inUserName)
                                                             ? inId != -1
                                                                   ? UserName + string.Format(" ({0}/{1})", inId, inNb)
                                                                   : UserName
                                                             : inUserName,
                                                  Id = inId,
                                                  Nb = inNb
                                              };
            return new ShapesAssembly(this, infos);
        }
        #endregion

        public override bool Contains(ISceneObject inSceneObject)
        {
            // Matches by Identifier against this assembly and its direct shapes only; shapes are
            // not searched any deeper.
            if (Identifier == inSceneObject.Identifier) return true;
            if (shapeList == null) return false;
            for (int i = 0; i < shapeList.Count; i++) if (shapeList[i].Identifier == inSceneObject.Identifier)
                                                      {
                                                          return true;
                                                      }
            return false;
        }
        #endregion

        #region IShapesAdapter

        /// <summary>
        /// Holds shapes only, so the assembly side of the adapter is empty and GetAssembly returns
        /// null for any index.
        /// </summary>
        public override int AssembliesCount
        {
            get { return 0; }
        }

        public override IAssembly GetAssembly(int inIndex)
        {
            return null;
        }

        public override int ShapesCount
        {
            get { return this.shapeList == null ? 0 : this.shapeList.Count; }
        }

        public override IShape GetShape(int inIndex)
        {
            // No range or null check, so callers keep inIndex below ShapesCount.
            return shapeList[inIndex];
        }

        public override void GetShapes(HashSet<IShape> inShapes)
        {
            // UnionWith adds into the caller's set, so a shape already there, or repeated in the
            // list, appears once.
            if (this.shapeList != null) inShapes.UnionWith(this.shapeList);
        }

        #endregion
        #region function overrides

        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // Base items come first, then shapes in list order. The enumeration is lazy, so the
            // list is read as it stands when iterated.
            foreach (var r in base.GetReferencedItems()) yield return r;
            if (this.shapeList != null)
            {
                for (var i = 0; i < this.shapeList.Count; i++)
                {
                    yield return this.shapeList[i];
                }
            }
        }

        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (var r in base.GetByReferenceItems()) yield return r;
            if (this.shapeList != null)
            {
                for (var i = 0; i < this.shapeList.Count; i++)
                {
                    // Each shape is reported under the same "ShapeList" name and flag used when
                    // its back reference was set.
                    yield return new ByReference(this.shapeList[i], "ShapeList", ShapeListPM);
                }
            }
        }

        public override bool IsSimilar(object inOther)
        {
            ShapesAssembly other = inOther as ShapesAssembly;
            if (other == null) return false;
            // Similarity compares the shapes through Editable.AreSimilar, while Equals and
            // Equalise compare the lists with ListReferenceEquals.
            if (!Editable.AreSimilar(this.shapeList, other.shapeList)) return false;
            return base.IsSimilar(other);
        }

        #region IEqualisable

        public bool Equals(ShapesAssembly other)
        {
            if (other == null) return false;
            if (!this.shapeList.ListReferenceEquals(other.shapeList)) return false;
            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            ShapesAssembly other = inOther as ShapesAssembly;
            if (other == null) return false;
            bool hasChanged = false;
            if (!this.shapeList.ListReferenceEquals(other.shapeList))
            {
                // Assigns the other assembly's collection instance itself through the undo-aware
                // setter, so both assemblies then share one list object.
                this.ShapeList = other.shapeList;
                hasChanged = true;
            }
            // Using | and not || makes base.Equalise run even when the list changed.
            return hasChanged | base.Equalise(inOther);
        }
        #endregion

        #region IReplaceable

        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            ShapesAssembly other = inOther as ShapesAssembly;
            if (other == null) return false;
            // Only the type is checked here; the shape list is handled by ReplaceReference.
            return base.Replace(inOther, inInfos);
        }

        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // inInfos.Replace gets the list and a setter that passes its undo flag b on to
            // SetShapeList. The base then runs in every case because | does not short-circuit.
            bool hasChanged = inInfos.Replace(this, this.shapeList, inOld, inNew,
                                              (v, b) => this.SetShapeList(v, b));
            return hasChanged | base.ReplaceReference(inOld, inNew, inInfos);
        }
        #endregion

        #region ITypable

        [PreserveAttribute]
        static IEnumerable<Type> GetKnownType()
        {
            // Named in the KnownType attribute, so the data-contract serializer calls it to obtain
            // every type the factory knows.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// One constant for the whole type, returned by GetTypeIdentifier.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("C661E42D-576F-45C3-9A83-764C6108F621");

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new ShapesAssembly();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => new ShapesAssembly(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(ShapesAssembly) };
        }
        #endregion

        #region IClonable

        public override object Clone()
        {
            return new ShapesAssembly(this);
        }
        #endregion

        #region ICopyable

        public override object Copy(CopyingInfos inInfos)
        {
            return new ShapesAssembly(this, inInfos);
        }
        #endregion

        #region IOccurrencable

        public override object Occurrence(OccurrencingInfos inInfos)
        {
            // The explicit cast throws if inInfos is some other kind of OccurrencingInfos.
            return new ShapesAssembly(this, (AssemblyOccurrencingInfos)inInfos);
        }
        #endregion

        #region IWritable

        protected override long WriteRaw(IWriter inWriter)
        {
            long size = base.WriteRaw(inWriter);
            // The write order mirrors ReadRaw and the reader constructor: base fields first, then
            // shape references under "ShapeList".
            size += inWriter.WriteByReferences("ShapeList", this.shapeList);
            return size;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            inReader.ReadByReferences<IShape>("ShapeList", this,
                                      l => this.shapeList = l != null ? new ObservableCollection<IShape>(l) : null,
                                      (i, r) => this.shapeList[i] = r,
                                      ShapeListPM);
        }
        #endregion

        #endregion
    }
}
