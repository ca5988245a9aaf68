using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Serialization;
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.UI;
using GalriVo.Geometry.Handles;
using Resources = GalriVo.Geometry.Properties.Resources;

namespace GalriVo.Geometry.Parts
{
    /// <summary>
    /// An instanciable part.
    /// </summary>
    [KnownType("GetKnownType")]
    [DataContract]
    [DebuggerDisplay("Part {Name}")]
    public abstract class Part : PositionableSceneObject, IPart, IConstrainable, IEquatable<Part>
    {
        /// <summary>
        /// Gets the name of the class.
        /// </summary>
        /// <value>The name of the class.</value>
        public static string LocalizedClassName { get { return Resources.Part_Part; } }
        /// <summary>
        /// Gets the user visible name of this object.
        /// </summary>
        /// <returns></returns>
        protected override string GetLocalizedName()
        {
            return LocalizedClassName;
        }

        /// <summary>
        /// Gets the name of the image resource of this object.
        /// </summary>
        /// <returns></returns>
        protected override string GetImageResourceName()
        {
            return "GalriVo.Geometry.Images.part";
        }
        /// <summary>
        /// Gets the assembly containing the image resource.
        /// </summary>
        /// <returns></returns>
        protected override Assembly GetResourceAssembly()
        {
            // Resolves to the assembly of the concrete subclass, so image lookup searches the
            // subclass's assembly rather than this one.
            return this.GetType().GetTypeInfo().Assembly;
        }

        const PropertyModifications ShapeListPM = PropertyModifications.GraphicalState;
        /// <summary>
        /// May stay null until a list is set or AddShape is called; all the readers below accept
        /// null.
        /// </summary>
        ObservableCollection<IShape> shapeList;
        /// <summary>
        /// Gets or sets the shape.
        /// </summary>
        /// <value>The shape.</value>
        [IgnoreDataMember]
        [IgnoreEntityFramework]
        public ObservableCollection<IShape> ShapeList
        {
            get { return shapeList; }
            set { SetShapeList(value, true); }
        }
        /// <summary>
        /// Sets the ShapeList value.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">Flag to indicate if undo/redo management is required.</param>
        public void SetShapeList(ObservableCollection<IShape> inValue, bool inManageUndoRedo)
        {
            // Uses the plural form so every shape in the old and new lists has its back reference
            // updated.
            this.SetByReferences(shapeList, inValue,
                delegate(ObservableCollection<IShape> inVal)
                {
                    shapeList = inVal;
                    OnPropertyChanged("ShapeList", ShapeListPM);
                }, "ShapeList", 
                ShapeListPM, inManageUndoRedo);
        }
        /// <summary>
        /// Sets the ShapeList value without any undo/redo management.
        /// </summary>
        /// <param name="inValue">The value.</param>
        public void SetShapeListRaw(ObservableCollection<IShape> inValue)
        {
            // Back references are adjusted before the field is replaced, so the old list can still
            // be walked.
            this.ModifyBackReferencesRaw(shapeList, inValue, "ShapeList", ShapeListPM);
            shapeList = inValue;
        }
        /// <summary>
        /// Gets or sets the ids of the shapes.
        /// </summary>
        [DataMember(Name = "SIds")]
        public int[] ShapeListIds
        {
            // Serialized form of the list: shapes as reference ids, null when there is no list.
            get
            {
                if(shapeList == null)
                    return null;
                return shapeList.ToRefIds();
            }
            set
            {
                // A null array leaves the current list untouched and does not clear it.
                if(value == null) 
                    return;
                shapeList = ListExtensions.NewObservableCollection<IShape>(value.Length);
                // Slots are filled by the callback as each id resolves, so entries may be null
                // until resolution ends.
                this.ResolveReferences<IShape>(value, shapeList, (i, r) => shapeList[i] = (IShape)r, "ShapeList", ShapeListPM);
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="Part"/> class.
        /// </summary>
        protected Part()
        {
            this.shapeList = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Part"/> class.
        /// </summary>
        /// <param name="inShapeList">List of shape objects.</param>
        protected Part(List<IShape> inShapeList)
        {
            // Copies the given list; the caller's later changes do not reach this part.
            this.shapeList = new ObservableCollection<IShape>(inShapeList);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Part"/> class.
        /// </summary>
        /// <param name="inPart">Part to copy.</param>
        /// <param name="inInfos">Informations for copy.</param>
        protected Part(Part inPart, CopyingInfos inInfos)
            : base(inPart, inInfos)
        {
            if(inInfos != null)
            {
                // With copy infos the shapes go through the copy context, which may map them to
                // copies; without them the new part refers to the same shapes.
                this.shapeList = inPart.shapeList != null ? inInfos.Copy(inPart.shapeList) : null;
            }
            else
            {
                this.shapeList = inPart.shapeList != null ? new ObservableCollection<IShape>(inPart.shapeList) : null;
            }
        }


        /// <summary>
        /// Checks object equality.
        /// </summary>
        /// <param name="obj">Object to check.</param>
        /// <returns>true if equals, false otherwise.</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as Part);
        }


        /// <summary>
        /// Adds a shape to this part.
        /// </summary>
        /// <param name="inScene"></param>
        /// <param name="inShape"></param>
        /// <param name="inRegister"></param>
        /// <param name="inContext"></param>
        /// <param name="inManageUndoRedo"></param>
        public void AddShape(IScene inScene, IShape inShape, bool inRegister, HandleContext inContext, bool inManageUndoRedo)
        {
            // The list is created on first add, since parts may start with none.
            if(this.shapeList == null)
                this.shapeList = new ObservableCollection<IShape>();

            // The shape is added to the part before the scene, with undo/redo always on for the
            // list insert whatever inManageUndoRedo says.
            this.InsertByReference<IShape>(shapeList, shapeList.Count, inShape, null, "ShapeList", ShapeListPM, true);

            inScene.AddShape(inShape, inRegister, inContext, inManageUndoRedo);
        }
        /// <summary>
        /// Removes a shape from this part.
        /// </summary>
        /// <param name="inScene"></param>
        /// <param name="inShape"></param>
        /// <param name="inManageUndoRedo"></param>
        public bool RemoveShape(IScene inScene, IShape inShape, bool inManageUndoRedo)
        {
            if(this.shapeList == null)
                return false;

            int index = -1;
            // Searches from the end by reference identity, so a shape present twice is removed at
            // its last position only.
            for(int i = shapeList.Count - 1; i >= 0; i--)
            {
                if(ReferenceEquals(shapeList[i], inShape))
                {
                    index = i;
                    break;
                }
            }

            if(index == -1)
                return false;

            // The scene removal happens before the list removal; this is the reverse of AddShape.
            inScene.RemoveShape(inShape, inManageUndoRedo);
            this.RemoveAtByReference<IShape>(shapeList, index, null, "ShapeList", ShapeListPM, true);
            return true;
        }


        /// <summary>
        /// Gets all referenced items.
        /// </summary>
        /// <returns>The referenced items.</returns>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach(IEditable e in base.GetReferencedItems())
            {
                yield return e;
            }

            if(shapeList != null)
            {
                for(int i = 0; i < shapeList.Count; i++)
                    yield return shapeList[i];
            }
        }

        /// <summary>
        /// Gets the items that refers to this object.
        /// </summary>
        /// <returns></returns>
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach(ByReference r in base.GetByReferenceItems())
                yield return r;

            if(shapeList != null)
            {
                for(int i = 0; i < shapeList.Count; i++)
                    yield return new ByReference(shapeList[i], "ShapeList", ShapeListPM);
            }
        }


        /// <summary>
        /// Checks objects similarity.
        /// </summary>
        /// <param name="inOther">Objet to check.</param>
        /// <returns>true if similar, false otherwise.</returns>
        public override bool IsSimilar(object inOther)
        {
            Part other = inOther as Part;
            if(ReferenceEquals(other, null))
                return false;

            // Compares shape lists by similarity before the base values.
            if(!Editable.AreSimilar(shapeList, other.shapeList))
                return false;

            if(!base.IsSimilar(other))
                return false;

            return true;
        }


        /// <summary>
        /// Checks objects equality.
        /// </summary>
        /// <param name="other">Object to compare.</param>
        /// <returns>true if equals, false otherwise.</returns>
        new public bool Equals(Part other)
        {
            if(ReferenceEquals(other, null))
                return false;

            // Calls an extension method on shapeList, which may be null here.
            if(!shapeList.ListReferenceEquals(other.shapeList))
                return false;

            if(!base.Equals(other))
                return false;

            return true;
        }
        /// <summary>
        /// Equalises this object with an other.
        /// </summary>
        /// <param name="inOther">The object to equalise with.</param>
        /// <returns>true if the object has been modified, false otherwise.</returns>
        public override bool Equalise(object inOther)
        {
            Part other = inOther as Part;
            if(ReferenceEquals(other, null))
                return false;

            bool modified = false;

            if(!shapeList.ListReferenceEquals(other.shapeList))
            {
                // Adopts the other part's list object itself, through the property, so undo/redo
                // applies.
                this.ShapeList = other.shapeList;
                modified = true;
            }

            modified |= base.Equalise(inOther);

            return modified;
        }

        #region Replacing

        /// <summary>
        /// Replaces this object by an other one.
        /// </summary>
        /// <param name="inOther"></param>
        /// <param name="inInfos"></param>
        /// <returns></returns>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            Part other = inOther as Part;
            if(ReferenceEquals(other, null))
                return false;

            return base.Replace(other, inInfos);
        }

        /// <summary>
        /// Replace inOld by inNew.
        /// </summary>
        /// <param name="inOld"></param>
        /// <param name="inNew"></param>
        /// <param name="inInfos"></param>
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            bool modified = false;

            // Any shape slot that holds inOld is swapped for inNew, and the whole list is set
            // through SetShapeList.
            modified |= inInfos.Replace<IShape>(this,
                shapeList, inOld, inNew,
                (v, b) => SetShapeList(v, b));

            // A plain | is used so the base replacement always runs even when the list has already
            // changed.
            return modified | base.ReplaceReference(inOld, inNew, inInfos);
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Gets several known types (use with KnownType attributes).
        /// </summary>
        /// <returns>Known types.</returns>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        /// <summary>
        /// Gets known types.
        /// </summary>
        /// <returns></returns>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(Part) };
        }

        /// <summary>
        /// Get rigids groups depending of this instance.
        /// </summary>
        /// <param name="ioConstrainables"></param>
        public void GetRigidGroups(List<IConstrainable> ioConstrainables)
        {
            // A part counts as a single rigid group; its shapes are not added on their own.
            ioConstrainables.Add(this);
        }

        /// <summary>
        /// Writes informations.
        /// </summary>
        /// <param name="inWriter">The serializer.</param>
        protected override long WriteRaw(IWriter inWriter)
        {
            long n = base.WriteRaw(inWriter);
            // Written after the base data; ReadRaw must read in the same order.
            n += inWriter.WriteByReferences("ShapeList", this.shapeList);
            return n;
        }
        /// <summary>
        /// Reads informations.
        /// </summary>
        /// <param name="inReader">The serializer.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // The first callback builds the list, or null; the second fills slots by index as the
            // references resolve, so the list has to exist before any slot is set.
            inReader.ReadByReferences<IShape>("ShapeList", this, l => this.shapeList = (l != null) ? new ObservableCollection<IShape>(l) : null, (i, r) => shapeList[i] = r, ShapeListPM);
        }

        #endregion
    }
}
