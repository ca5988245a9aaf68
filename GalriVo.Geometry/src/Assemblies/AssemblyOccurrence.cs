/*
 * Represents an assembly placed one or more times in a scene. It keeps a source assembly and a
 * list of relationship transformations, and lazily builds one child assembly per transformation,
 * or a single untransformed child when the list is null or empty. CreateOccurrences runs on the
 * first read of AssembliesCount or GetAssembly and fills occurrenceList. After that the source and
 * transformation setters throw, so both must be set before any child is queried; Unreference
 * clears the list to unlock them. Copies, clones and occurrences never carry the generated list
 * and rebuild it on demand, while serialization writes and reads all three reference fields under
 * matching keys.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using System;
using System.Diagnostics;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Shapes;
using GalriVo.Base.Extensions;

namespace GalriVo.Geometry.Assemblies
{
    /// <summary>
    /// The KnownType attribute finds GetKnownType by its name, so that static method must keep this
    /// exact name.
    /// </summary>
    [DataContract, DebuggerDisplay("AssemblyOccurrence '{UserName}'")]
    [KnownType("GetKnownType")]
    public class AssemblyOccurrence : BaseAssembly, IEquatable<AssemblyOccurrence>
    {

        /// <summary>
        /// All three references start null; no occurrences exist until AssembliesCount or
        /// GetAssembly is read.
        /// </summary>
        public AssemblyOccurrence()
            : base()
        {
            source = null;
            transfoList = null;
            occurrenceList = null;
        }
        protected AssemblyOccurrence(IReader inReader)
            : base(inReader)
        {
            // Keys and modification flags match those used by WriteRaw, ReadRaw and
            // GetByReferenceItems. For each list, the first callback stores the list and the
            // second fills slot i.
            inReader.ReadByReference<IAssembly>("Source", this, r => source = r, SourcePM);
            inReader.ReadByReferences<IRelationshipTransformation>("TransfoList", this, l => transfoList = l,
                (int i, IRelationshipTransformation r) => transfoList[i] = r,
                TransfoListPM);
            inReader.ReadByReferences<IAssembly>("occurrenceList", this, l => occurrenceList = l,
                (int i, IAssembly r) => occurrenceList[i] = r,
                occurrenceListPM);
        }
        public AssemblyOccurrence(AssemblyOccurrence inAssemblyOccurrence)
            : this(inAssemblyOccurrence, (CopyingInfos)null)
        {
        }
        /// <summary>
        /// With CopyingInfos, the source and transformations are mapped through inInfos.Copy.
        /// Without it, the copy shares the same source and gets a new list holding the same
        /// transformation objects.
        /// </summary>
        public AssemblyOccurrence(AssemblyOccurrence inAssemblyOccurrence, CopyingInfos inInfos)
            : base(inAssemblyOccurrence, inInfos)
        {
            if (inInfos != null)
            {
                source = inAssemblyOccurrence.source != null ? inInfos.Copy(inAssemblyOccurrence.source) : null;
                // Passing false means no undo is recorded for this initial assignment.
                SetTransfoList(inAssemblyOccurrence.transfoList != null ? inInfos.Copy(inAssemblyOccurrence.transfoList) : null, false);
            }
            else
            {
                source = inAssemblyOccurrence.source != null ? inAssemblyOccurrence.source : null;
                SetTransfoList(inAssemblyOccurrence.transfoList != null ? new List<IRelationshipTransformation>(inAssemblyOccurrence.transfoList) : null, false);
            }
            // Generated children are never copied; the new object builds its own on first query,
            // with itself as parent.
            occurrenceList = null;
        }
        /// <summary>
        /// Used by Occurrence. The source is shared and the transformation list is shallow-copied,
        /// both stored through the Raw setters, which adjust back-references but record no undo.
        /// </summary>
        public AssemblyOccurrence(AssemblyOccurrence inAssemblyOccurrence, AssemblyOccurrencingInfos inInfos)
            : base(inAssemblyOccurrence, inInfos)
        {
            SetSourceRaw(inAssemblyOccurrence.source);
            SetTransfoListRaw(inAssemblyOccurrence.transfoList != null ? new List<IRelationshipTransformation>(inAssemblyOccurrence.transfoList) : null);

            occurrenceList = null;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as AssemblyOccurrence);
        }

        public override void Unreference(bool inManageUndoRedo)
        {
            // occurrenceList is reset before source and transformations are cleared, since both
            // setters throw while occurrences exist.
            this.ModifyBackReferences(occurrenceList, null, "occurrenceList", occurrenceListPM, inManageUndoRedo);

            occurrenceList = null;

            SetSource(null, inManageUndoRedo);
            SetTransfoList(null, inManageUndoRedo);

            base.Unreference(inManageUndoRedo);
        }



        /// <summary>
        /// An occurrence cannot itself be selected, and it reports IsOccurrence as true.
        /// </summary>
        public override bool IsSelectable
        {
            get { return false; }
        }

        public override bool IsOccurrence
        {
            get { return true; }
        }

        public override int AssembliesCount
        {
            get
            {
                if (!CreateOccurrences(false))
                    return 0;
                // Returns 0 when there is no source. Example: with three transformations and a
                // source that is not a ghost, the count is 3 + 1 = 4, and the source takes index
                // 0; with a ghost source the count is 3.
                return source.IsGhost ? occurrenceList.Count : (occurrenceList.Count + 1);
            }
        }

        public override IAssembly GetAssembly(int inIndex)
        {
            if (!CreateOccurrences(false))
                return null;
            // Index mapping follows AssembliesCount. For a non-ghost source, index 0 is the source
            // and index 2 reads occurrenceList[1]. An out-of-range index throws from the list.
            if (source.IsGhost)
                return occurrenceList[inIndex];
            else
            {
                if (inIndex == 0)
                    return source;
                else
                    return occurrenceList[inIndex - 1];
            }
        }

        /// <summary>
        /// Holds no shapes of its own; shapes are reached through the assemblies returned by
        /// GetAssembly.
        /// </summary>
        public override int ShapesCount
        {
            get { return 0; }
        }

        public override IShape GetShape(int inIndex)
        {
            return null;
        }

        public override void GetShapes(HashSet<IShape> inShapes)
        {
        }

        /// <summary>
        /// Yields the base items, then the source, each transformation and each generated
        /// occurrence, skipping null fields.
        /// </summary>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (IEditable item in base.GetReferencedItems())
                yield return item;

            if (source != null)
                yield return source;
            if (transfoList != null)
                for (int i = 0; i < transfoList.Count; i++)
                    yield return transfoList[i];
            if (occurrenceList != null)
                for (int i = 0; i < occurrenceList.Count; i++)
                    yield return occurrenceList[i];
        }
        /// <summary>
        /// Each entry pairs one referenced object with the same key and flags used for
        /// serialization, one entry per list element.
        /// </summary>
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (ByReference item in base.GetByReferenceItems())
                yield return item;
            if (source != null) yield return new ByReference(source, "Source", SourcePM);
            if (transfoList != null)
                for (int i = 0; i < transfoList.Count; i++)
                    yield return new ByReference(transfoList[i], "TransfoList", TransfoListPM);
            if (occurrenceList != null)
                for (int i = 0; i < occurrenceList.Count; i++)
                    yield return new ByReference(occurrenceList[i], "occurrenceList", occurrenceListPM);
        }
        /// <summary>
        /// Compares the source and the transformation lists with Editable.AreSimilar; generated
        /// occurrences are not compared.
        /// </summary>
        public override bool IsSimilar(object inOther)
        {
            AssemblyOccurrence lAssemblyOccurrence = inOther as AssemblyOccurrence;
            if (lAssemblyOccurrence == null)
                return false;

            if (!Editable.AreSimilar(source, lAssemblyOccurrence.source))
                return false;
            if (!Editable.AreSimilar(transfoList, lAssemblyOccurrence.transfoList))
                return false;            
            return base.IsSimilar(lAssemblyOccurrence);
        }

        /// <summary>
        /// Identity-based: the source must be the same object, and the transformation lists are
        /// compared with ListReferenceEquals before the base check. occurrenceList plays no part.
        /// </summary>
        public bool Equals(AssemblyOccurrence other)
        {
            if (other == null)
                return false;
            if (source != other.source) return false;
            if (!EqualsExtension.ListReferenceEquals(transfoList, other.transfoList)) return false;
            return base.Equals(other);
        }
        public override bool Equalise(object inOther)
        {
            AssemblyOccurrence lAssemblyOccurrence = inOther as AssemblyOccurrence;
            if (lAssemblyOccurrence == null)
                return false;
            bool lChanged = false;
            // Assigns through the public properties, so the changes go through undo recording and
            // change notification, and each setter throws if this object has already generated
            // occurrences.
            if (source != lAssemblyOccurrence.source) { Source = lAssemblyOccurrence.source; lChanged = true; }
            if (!EqualsExtension.ListReferenceEquals(transfoList, lAssemblyOccurrence.transfoList)) { TransfoList = lAssemblyOccurrence.transfoList; lChanged = true; }

            // The non-short-circuit | makes base.Equalise run even when a field here has already
            // changed.
            return lChanged | base.Equalise(inOther);
        }


        /// <summary>
        /// Only the type is checked here; the replacement itself is done by the base class.
        /// </summary>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            AssemblyOccurrence lAssemblyOccurrence = inOther as AssemblyOccurrence;
            if (lAssemblyOccurrence == null)
                return false;

            return base.Replace(lAssemblyOccurrence, inInfos);
        }

        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            bool lChanged = false;
            // Each field is handed to inInfos.Replace with a setter callback. Using | rather than
            // || lets both replacements and the base call always run.
            lChanged |= inInfos.Replace(this, source, inOld, inNew, (v, b) => SetSource(v, b));
            lChanged |= inInfos.Replace(this, transfoList, inOld, inNew, (v, b) => SetTransfoList(v, b));

            return lChanged | base.ReplaceReference(inOld, inNew, inInfos);
        }

        /// <summary>Indicates if the current SceneObject contains or is the specified sceneObject.</summary>
        /// <param name="inSceneObject">SceneObject to test with.</param>
        /// <returns>True if current sceneObjet contains or is the specified sceneObject, otherwise false.</returns>
        public override bool Contains(ISceneObject inSceneObject)
        {
            // Matches on Identifier, then searches the generated occurrences recursively. Before
            // CreateOccurrences has run, only the identifier match can succeed.
            if (Identifier == inSceneObject.Identifier) return true;
            if (occurrenceList == null)
                return false;
            for (int i = 0; i < occurrenceList.Count; i++)
                if (occurrenceList[i].Contains(inSceneObject))
                    return true;
            return false;
        }

        /// <summary>
        /// Builds the child assemblies from source and transfoList. Returns false when there is no
        /// source. With inForce false an existing list is kept; with true the list is rebuilt and
        /// back-references move to the new children.
        /// </summary>
        private bool CreateOccurrences(bool inForce)
        {
            if (source == null)
                return false;
            if ((occurrenceList != null) && (!inForce))
                return true;
            List<IAssembly> lOccurrenceList;
            if ((transfoList != null) && (transfoList.Count > 0))
            {
                lOccurrenceList = new List<IAssembly>(transfoList.Count);
                for (int i = 0; i < transfoList.Count; i++)
                {
                    IRelationshipTransformation lTransformation = transfoList[i];
                    // Each child gets its own frame reference wrapping its transformation.
                    RelationshipTransformationFrameRef lFrameRef = new RelationshipTransformationFrameRef();
                    lFrameRef.SetTransformationRaw(lTransformation);
                    // Names fall back to the source name when the transformation has none.
                    // Example: three transformations, the second unnamed, source named Wheel; i =
                    // 1 gives "Wheel (2/3)", index 2 and count 3. With a single transformation the
                    // name gets no suffix and the index is -1.
                    string lName = lTransformation.UserName;
                    if (string.IsNullOrEmpty(lName))
                        lName = source.UserName;
                    if (!string.IsNullOrEmpty(lName) && transfoList.Count > 1)
                        lName += string.Format(" ({0}/{1})", i + 1, transfoList.Count);
                    IAssembly lAssemblyInstance = source.CreateOccurrenceItem(lFrameRef, lName, transfoList.Count > 1? (i+1) : -1, transfoList.Count);
                    // Description and visibility come from the transformation, and the parent is
                    // this occurrence, all set through Raw setters.
                    lAssemblyInstance.SetUserDescrRaw(lTransformation.UserDescr);
                    lAssemblyInstance.SetParentRaw(this);
                    lAssemblyInstance.SetIsVisibleRaw(lTransformation.IsVisible);
                    lOccurrenceList.Add(lAssemblyInstance);
                }
            }
            else
            {
                // Without transformations, a single child is made with no frame reference, index
                // and count -1, and the source name unchanged.
                lOccurrenceList = new List<IAssembly>(1);
                IAssembly lAssemblyInstance = source.CreateOccurrenceItem(null, source.UserName, -1, -1);
                lAssemblyInstance.SetParentRaw(this);
                lOccurrenceList.Add(lAssemblyInstance);
            }
            // Back-references move from the previous list, if any, to the new one before the field
            // is replaced.
            this.ModifyBackReferencesRaw(occurrenceList, lOccurrenceList, "occurrenceList", occurrenceListPM);
            occurrenceList = lOccurrenceList;
            return true;
        }

        #region KnownObject

        private static readonly Guid TypeIdentifier = new System.Guid("{0650AF60-ED29-496F-AE5B-3BA2335A9B8E}");

        /// <summary>[Internal] For serialistion purpose. Do net get. Do not delete.</summary>
        [Preserve]
        static private IEnumerable<Type> GetKnownType()
        {
            // Returns every type listed by the application's known-object factory, so the
            // serializer can resolve any registered type held in the reference fields.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        public override Guid GetTypeIdentifier()
        {
            return AssemblyOccurrence.TypeIdentifier;
        }
        /// <summary>
        /// Factory delegates create an empty instance, or one built from a reader through the
        /// protected reader constructor.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new AssemblyOccurrence();
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (IReader reader) => new AssemblyOccurrence(reader);
        }
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(AssemblyOccurrence) };
        }

        #endregion

        #region ICloneable

        /// <summary>
        /// Clone takes the path without CopyingInfos: same source, a new list of the same
        /// transformations, and no occurrences.
        /// </summary>
        public override object Clone()
        {
            return new AssemblyOccurrence(this);
        }

        #endregion

        #region ICopyable

        public override object Copy(CopyingInfos inInfos)
        {
            return new AssemblyOccurrence(this, inInfos);
        }

        #endregion

        #region ISceneObjectOccurable

        /// <summary>
        /// inInfos must be an AssemblyOccurrencingInfos; any other non-null type makes the cast
        /// throw InvalidCastException.
        /// </summary>
        public override object Occurrence(OccurrencingInfos inInfos)
        {
            return new AssemblyOccurrence(this, (AssemblyOccurrencingInfos)inInfos);
        }

        #endregion

        #region IWritable

        /// <summary>
        /// Sums the counts returned by each write. Keys and their order must stay aligned with
        /// ReadRaw and the reader constructor.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long lCount = base.WriteRaw(inWriter);
            lCount += inWriter.WriteByReference("Source", source);
            lCount += inWriter.WriteByReferences("TransfoList", transfoList);
            lCount += inWriter.WriteByReferences("occurrenceList", occurrenceList);
            return lCount;
        }

        /// <summary>
        /// Mirrors the reader constructor, reading into an existing object after the base fields.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            inReader.ReadByReference<IAssembly>("Source", this, r => source = r, SourcePM);
            inReader.ReadByReferences<IRelationshipTransformation>("TransfoList", this, l => transfoList = l, 
                (int i, IRelationshipTransformation r) => transfoList[i] = r,
                TransfoListPM);
            inReader.ReadByReferences<IAssembly>("occurrenceList", this, l => occurrenceList = l,
                (int i, IAssembly r) => occurrenceList[i] = r,
                occurrenceListPM);
            
        }

        #endregion

        #region transfo

        /// <summary>Assembly to instanciate.</summary>
        [IgnoreEntityFramework, IgnoreDataMember]
        public IAssembly Source
        {
            [DebuggerStepThrough]
            get { return source; }
            set 
            { 
                SetSource(value, true);
            }
        }
        public void SetSource(IAssembly inValue, bool inManageUndoRedo)
        {
            // The guard throws before the value is stored and undo recorded, so a rejected call
            // leaves the source as it was.
            if (occurrenceList != null) throw new InvalidOperationException("Source can not be set when occurences has been already created.");
            // SetByReference receives the old value, the new value and a callback that stores the
            // field and raises the Source notification; inManageUndoRedo is passed on to it.
            SetByReference<IAssembly>(source, inValue, v => { source = v; OnPropertyChanged("Source", SourcePM); }, "Source", SourcePM, inManageUndoRedo);
        }
        /// <summary>
        /// Same guard as SetSource, but this only swaps back-references and stores the value; no
        /// change notification is raised here.
        /// </summary>
        public void SetSourceRaw(IAssembly inValue)
        {
            if (occurrenceList != null) throw new InvalidOperationException("Source can not be set when occurences has been already created.");
            this.ModifyBackReferencesRaw(source, inValue, "Source", SourcePM);
            source = inValue;
        }
        [DataMember]
        public int SourceId
        {
            // Serialized as the source's RefId, or -1 when there is no source.
            get { return source == null ? -1 : source.RefId; }
            set
            {
                // ResolveReference turns the id back into an assembly, and its callback stores it
                // straight into the field.
                ResolveReference<IAssembly>(value, source, r => source = (IAssembly)r, "Source", SourcePM);
            }
        }

        [IgnoreEntityFramework, IgnoreDataMember]
        public List<IRelationshipTransformation> TransfoList
        {
            [DebuggerStepThrough]
            get { return transfoList; }
            set 
            { 
                SetTransfoList(value, true);
            }
        }
        public void SetTransfoList(List<IRelationshipTransformation> inValue, bool inManageUndoRedo)
        {
            // Same guard as SetSource; the whole list is replaced, not merged.
            if (occurrenceList != null) throw new InvalidOperationException("TransfoList can not be set when occurences has been already created.");
            SetByReferences<IRelationshipTransformation>(transfoList, inValue, v => { transfoList = v; OnPropertyChanged("TransfoList", TransfoListPM); }, "TransfoList", TransfoListPM, inManageUndoRedo);
        }
        public void SetTransfoListRaw(List<IRelationshipTransformation> inValue)
        {
            if (occurrenceList != null) throw new InvalidOperationException("TransfoList can not be set when occurences has been already created.");
            this.ModifyBackReferencesRaw(transfoList, inValue, "TransfoList", TransfoListPM);
            transfoList = inValue;
        }
        /// <summary>
        /// Starts a list of capacity 5 when none exists, then adds without undo; the guard throws
        /// before the add.
        /// </summary>
        public void AddTransfoRaw(IRelationshipTransformation inValue)
        {
            if (occurrenceList != null) throw new InvalidOperationException("TransfoList can not be set when occurences has been already created.");
            if (transfoList == null)
                transfoList = new List<IRelationshipTransformation>(5);
            this.SetBackReferencesRaw(inValue, "TransfoList", TransfoListPM);
            transfoList.Add(inValue);
        }
        [DataMember]
        public int[] TransfoListIds
        {
            [DebuggerStepThrough]
            get { return transfoList == null ? null : transfoList.ToRefIds(); }
            set
            {
                // A null array leaves the current list untouched. Otherwise a list of value.Length
                // slots is created, and each resolved reference is stored at its index.
                if (value == null)
                    return;
                transfoList = ListExtensions.NewList<IRelationshipTransformation>(value.Length);
                ResolveReferences(value, transfoList, (i, r) => { transfoList[i] = (IRelationshipTransformation)r; }, "TransfoList", TransfoListPM);
            }
        }


        #endregion




        /// <summary>
        /// Modification flags sent with every change and back-reference of the matching field: a
        /// single reference for Source, and reference lists that can grow for the other two.
        /// </summary>
        private const PropertyModifications SourcePM = PropertyModifications.Setting | PropertyModifications.ByReference;
        private const PropertyModifications TransfoListPM = PropertyModifications.ByReferences | PropertyModifications.Adding;
        private const PropertyModifications occurrenceListPM = PropertyModifications.ByReferences | PropertyModifications.Adding;

        /// <summary>
        /// Generated child assemblies. This is null until CreateOccurrences runs, and while it is
        /// non-null, source and transfoList cannot be changed.
        /// </summary>
        private List<IAssembly> occurrenceList;
        private IAssembly source;
        private List<IRelationshipTransformation> transfoList;
    }
    /// <summary>
    /// Selects the occurrencing constructor of AssemblyOccurrence; it adds nothing to its base.
    /// </summary>
    public class AssemblyOccurrencingInfos : PositionableSceneObjectOccurrencingInfos
    {
        public AssemblyOccurrencingInfos()
            : base()
        {
        }
    }
}
