namespace GalriVo.Geometry.Layers
{
    using GalriVo.Base.Editables;
    using GalriVo.Base.RW.Readers;
    using GalriVo.Base.Types;
    using GalriVo.Geometry.Comparers;
    using GalriVo.Geometry.Documents;
    using GalriVo.Geometry.Scenes;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using GalriVo.Base.Extensions;
    using GalriVo.Base.Attributes;
    using GalriVo.Base.RW.Serializers;
    using GalriVo.Base.Actions;

    [DebuggerDisplay("Layer {UserName} IsVisible={IsVisible} Scene object number={sceneObjectList.Count}")]
    [DataContract]
    [KnownType("GetKnownType")]
    public class Layer : Identifiable, IEquatable<Layer>
    {        
        #region Properties
        private const PropertyModifications SceneObjectListPM = PropertyModifications.ChildStructure;
        /// <summary>
        /// Held in a set with a reference-equality comparer, so two scene objects that compare
        /// equal by value can both be members, and a given instance is stored at most once.
        /// </summary>
        private HashSet<ISceneObject> sceneObjectList;
        /// <summary>Getter for scene object list </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public HashSet<ISceneObject> SceneObjectList
        {
            get { return this.sceneObjectList; }
            set { this.SetSceneObjectList(value, true); }
        }
        /// <summary>Setter for scene object list if not read only</summary>
        /// <param name="inValue">new scene object list</param>
        /// <param name="inManageUndoRedo"></param>
        public void SetSceneObjectList(HashSet<ISceneObject> inValue, bool inManageUndoRedo)
        {
            // Goes through SetByReferences rather than plain assignment, so the back references of
            // the old and new sets are updated and, when inManageUndoRedo is true, the change can
            // be undone.
            this.SetByReferences(this.sceneObjectList, inValue,
                value => { this.sceneObjectList = value; this.OnPropertyChanged("SceneObjectList", SceneObjectListPM); },
                "SceneObjectList", SceneObjectListPM, inManageUndoRedo);
        }
        /// <summary>Setter for scene object list if not read only</summary>
        /// <param name="inValue">new scene object list</param>
        public void SetSceneObjectListRaw(HashSet<ISceneObject> inValue)
        {
            // Back references are fixed before the field is replaced, because the old set is still
            // needed to know which objects to detach. No property change is raised here.
            this.ModifyBackReferencesRaw(this.sceneObjectList, inValue, "SceneObjectList", SceneObjectListPM);
            this.sceneObjectList = inValue;            
        }

        private bool isVisible;
        /// <summary>Getter for IsVisible information</summary>
        [BooleanParameterType(Name = "SceneObject_IsVisible", ResourceType = typeof(Geometry.Properties.Resources))]
        [DataMember(Name = "V", EmitDefaultValue = true)]
        [DefaultValue(true)]
        public bool IsVisible
        {
            get { return this.isVisible; }
            set { this.SetIsVisible(value, true); }
        }
        /// <summary>Setter for IsVisible information</summary>
        /// <param name="inValue">new IsVisible information</param>
        /// <param name="inManageUndoRedo">True if undo and redo should be manages</param>
        public void SetIsVisible(bool inValue, bool inManageUndoRedo)
        {
            this.SetValue(this.isVisible, inValue,
                value => { this.isVisible = value; this.OnPropertyChanged("IsVisible", PropertyModifications.Screen); },
                "IsVisible", inManageUndoRedo);
        }
        /// <summary>Setter for IsVisible information</summary>
        /// <param name="inValue">new IsVisible information</param>
        public void SetIsVisibleRaw(bool inValue)
        {
            // Raw setter: no change notification and no undo entry, only the field is written.
            this.isVisible = inValue;
        }
        #endregion
        #region Constructor
        /// <summary>Constructor of Layer</summary>
        public Layer()
        {
            // A new layer starts with an empty set and is visible, which matches the
            // DefaultValue(true) on IsVisible.
            this.sceneObjectList = new HashSet<ISceneObject>(new SceneObjectReferenceEqualityComparer<ISceneObject>());
            this.isVisible = true;
        }
        /// <summary>Copy constructor</summary>
        /// <param name="inLayer">Layer used to create object</param>
        public Layer(Layer inLayer)
            : this(inLayer, null)
        { }
        protected Layer(IReader inReader)
            : base(inReader)
        {
            // This must read fields in the same order and under the same names that WriteRaw
            // writes them: scene objects first, then IsVisible.
            inReader.ReadByReferences<ISceneObject>("SceneObjectList", this, l => this.sceneObjectList = new HashSet<ISceneObject>(l, new SceneObjectReferenceEqualityComparer<ISceneObject>()), (int i, ISceneObject r) => this.sceneObjectList.Add(r), SceneObjectListPM, new SceneObjectReferenceEqualityComparer<ISceneObject>());

            this.isVisible = inReader.ReadBool("IsVisible");
        }
        public Layer(Layer inLayer, CopyingInfos inInfos)
            : base(inLayer, inInfos)
        {
            // The set is copied, not shared, so later adds or removes on the copy leave the source
            // layer unchanged. The scene objects themselves are the same instances. A null list
            // stays null.
            this.sceneObjectList = inLayer.sceneObjectList == null ? null : new HashSet<ISceneObject>(inLayer.sceneObjectList, new SceneObjectReferenceEqualityComparer<ISceneObject>());

            this.isVisible = inLayer.isVisible;
        }
        #endregion
        #region GetHashCode              
        /// <summary>Equals override</summary>
        /// <param name="obj">object to compare with</param>
        /// <returns>true if other is a layer and is equal to this</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as Layer);
        }
        /// <summary>Get has code for this object</summary>
        /// <returns>Has code of object</returns>
        public override int GetHashCode()
        {
            // The hash is based on identity, while Equals compares content. Two layers can be
            // equal yet hash differently, so a layer changed after it is put in a hashed
            // collection is still found by identity.
            return RuntimeHelpers.GetHashCode(this); 
        }        
        #endregion
        #region Unreferencing
        public override void Unreference(bool inManageUndoRedo)
        {
            // The list is set to null, not cleared, so that every scene object loses its back
            // reference through the undo-aware setter before the base class unreferences the rest.
            this.SetSceneObjectList(null, inManageUndoRedo);

            base.Unreference(inManageUndoRedo);
        }
        /// <summary>Get all editables referenced by this editable</summary>
        /// <returns>Enumeration of editables referenced</returns>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (var c in base.GetReferencedItems())
                yield return c;

            if (this.sceneObjectList != null)
                foreach (ISceneObject sceneObject in this.sceneObjectList)
                    yield return sceneObject;
        }
        /// <summary>Get all by references referenced by this editable</summary>
        /// <returns>Enumeration of byreference referenced</returns>
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (var c in base.GetByReferenceItems())
                yield return c;

            if (this.sceneObjectList != null)
                foreach (ISceneObject sceneObject in this.sceneObjectList)
                    yield return new ByReference(sceneObject, "SceneObjectList", PropertyModifications.ChildStructure);
        }
        #endregion
        #region GetDescription                   
        public override string GetDescription()
        {
            return this.GetTreeText();
        }
        /// <summary>Get text to use when display this object in a tree view</summary>
        /// <returns>text to use</returns>
        public override string GetTreeText()
        {
            if (string.IsNullOrEmpty(this.userName))
                return this.GetLocalizedName();
            else
                return this.userName;
        }
        #endregion
        #region IsSimilar
        public override bool IsSimilar(object inOther)
        {
            Layer other = inOther as Layer;
            if (other == null)
                return false;

            // Scene objects are compared with AreSimilar, which is looser than the reference-based
            // SetEquals used in Equals.
            if (!Editable.AreSimilar(this.sceneObjectList, other.sceneObjectList))
                return false;

            if (this.isVisible != other.isVisible)
                return false;            

            // Else
            return base.IsSimilar(other);
        }
        #endregion
        #region Equals
        /// <summary>Equals method</summary>
        /// <param name="other">other layer to compare to</param>
        /// <returns>true if value are equal, false otherwise</returns>
        public bool Equals(Layer other)
        {
            if (other == null)
                return false;

            if (!HasSameSceneObjects(other))
                return false;

            if (this.isVisible != other.isVisible)
                return false;

            return base.Equals(other);
        }

        // SetEquals uses this set's reference comparer, so the lists are the same only when they
        // hold the same instances. A null list is the same only as another null list.
        private bool HasSameSceneObjects(Layer other)
        {
            return this.sceneObjectList == other.sceneObjectList || (this.sceneObjectList != null && other.sceneObjectList != null && this.sceneObjectList.SetEquals(other.sceneObjectList));
        }
        #endregion
        #region Equalisation
        public override bool Equalise(object inOther)
        {
            Layer other = inOther as Layer;
            if (other == null)
                return false;

            bool res = false;
            // When the sets differ, a copy of the other layer's set is assigned, not the instance itself.
            // Afterwards each layer keeps its own HashSet; a null list is taken as null.
            if (!HasSameSceneObjects(other))
            {
                this.SceneObjectList = other.sceneObjectList == null ? null : new HashSet<ISceneObject>(other.sceneObjectList, new SceneObjectReferenceEqualityComparer<ISceneObject>());
                res = true;
            }

            if (this.isVisible != other.isVisible)
            {
                this.IsVisible = other.isVisible;
                res = true;
            }

            // A non-short-circuit OR is used so base.Equalise always runs, even when this layer
            // already changed.
            return res | base.Equalise(inOther);
        }
        #endregion
        #region GetKnownTypes / GetInstanciateKnownObjectDelegate / GetKnownTypes
        /// <summary>Method used to get known types for serialization</summary>
        [PreserveAttribute]
        private static IEnumerable<Type> GetKnownType()
        {
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        /// <summary>
        /// This identifies the type in saved data. Changing it stops previously written layers from
        /// being matched to this class.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("FC92B5D8-3418-41FE-B35F-54F06BCCC40F");
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // In lambda use no capture to have better performance
            return () => new Layer();
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // In lambda use no capture to have better performance
            return (IReader reader) => new Layer(reader);
        }
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(Layer) };
        }
        #endregion
        #region Replace 
        /// <summary>Replacement of an editable by an other one if the other object is a superset of this one, or delete it if the other one is more or less equivalent</summary>
        /// <param name="inOther">Object used for replacement</param>
        /// <returns>true if modifications have been made, false otherwise</returns>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            Layer other = inOther as Layer;
            if (other == null)
                return false;

            return base.Replace(other, inInfos);
        }
        /// <summary>Get all editables referenced by this editable</summary>
        /// <param name="inOld">Old visual</param>
        /// <param name="inNew">New visual</param>
        /// <param name="inInfos">Replacing infos</param>
        /// <returns>true if references have been replaced</returns>
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // The replacement is applied through SetSceneObjectList, so it is recorded for undo
            // the same way a direct set would be.
            bool res = inInfos.Replace(this, this.sceneObjectList, inOld, inNew, (v, b) => this.SetSceneObjectList(v, b));
                    
            return res | base.ReplaceReference(inOld, inNew, inInfos);
        }
        #endregion
        #region Clone
        public override object Clone()
        {
            return new Layer(this);
        }
        public override object Copy(CopyingInfos inInfos)
        {
            return new Layer(this, inInfos);
        }        
        #endregion
        #region Read / Write
        protected override long WriteRaw(IWriter inWriter)
        {
            long res = base.WriteRaw(inWriter);

            // The write order and the names here must stay in step with ReadRaw and the reader
            // constructor.
            res += inWriter.WriteByReferences<ISceneObject>("SceneObjectList", this.sceneObjectList);
            res += inWriter.WriteBool("IsVisible", this.isVisible);

            return res;
        }
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            inReader.ReadByReferences<ISceneObject>("SceneObjectList", this, l => this.sceneObjectList = new HashSet<ISceneObject>(l, new SceneObjectReferenceEqualityComparer<ISceneObject>()), (int i, ISceneObject r) => this.sceneObjectList.Add(r), SceneObjectListPM, new SceneObjectReferenceEqualityComparer<ISceneObject>());

            this.isVisible = inReader.ReadBool("IsVisible");
        }
        #endregion
        #region GetLocalizedName
        public static string LocalizedClassName => Properties.Resources.Layer_Layer;
        protected string GetLocalizedName()
        {
            return Layer.LocalizedClassName;
        }
        #endregion
        #region GetImage
        protected override string GetImageResourceName()
        {
            return "GalriVo.Geometry.Images.layer";
        }
        protected override Assembly GetResourceAssembly()
        {
            return this.GetType().GetTypeInfo().Assembly;
        }

        #endregion

        public void AddSceneObject(ISceneObject inSceneObject, bool inManageUndoRedo)
        {
            // Remember whether the set had to be created here, so that an extra change
            // notification is raised below when the property itself went from null to a set.
            bool isNotSet = (this.sceneObjectList == null);
            if (this.sceneObjectList == null)
                this.sceneObjectList = new HashSet<ISceneObject>(new SceneObjectReferenceEqualityComparer<ISceneObject>());
            // Containment uses reference equality, so adding the same instance twice does nothing
            // and records no undo step.
            if (this.sceneObjectList.Contains(inSceneObject))
                // This scene object is already added
                return;

            // An object with no document takes this layer's document without notification. An
            // object that already has a document keeps it.
            if (inSceneObject.Document == null)
                inSceneObject.SetDocumentRaw(base.Document);

            this.AddByReference(this.sceneObjectList, inSceneObject, (a, b) =>
            {
                this.OnPropertyChanged("SceneObjectList", SceneObjectListPM);
                this.OnPropertyChanged("SceneObjectList", SceneObjectListPM);
            }, "SceneObjectList", SceneObjectListPM, inManageUndoRedo);

            if (isNotSet)
                this.OnPropertyChanged("SceneObjectList", SceneObjectListPM);
        }

        public bool RemoveSceneObject(ISceneObject inSceneObject, bool inManageUndoRedo)
        {
            // Null, a missing list or an object not in this layer all return false with no undo
            // entry, so callers can tell that nothing was removed.
            if (inSceneObject == null)
                return false;

            if (this.sceneObjectList == null || !this.sceneObjectList.Contains(inSceneObject))
                return false;

            this.RemoveByReference(this.sceneObjectList, inSceneObject, (a, b) => this.OnPropertyChanged("SceneObjectList", SceneObjectListPM), "SceneObjectList", SceneObjectListPM, inManageUndoRedo);

            return true;
        }


    }
}
