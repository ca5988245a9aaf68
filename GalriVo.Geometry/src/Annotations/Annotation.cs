/*
 * Defines a scene object that attaches a list of text notes to an optional anchor point supplied
 * by another object, along with the anchor point kind and a 2D size. Every constructor, the
 * undo-aware and raw setters, WriteRaw/ReadRaw and the comparison methods handle the same four
 * fields: anchor, point type, size and notes. The anchor reference is published as the object's
 * source constraint. The items it points to are reported to the base class, so changes to them
 * come back through NotifyReferenceableChanged. The annotation has no geometric extent of its own,
 * so both box computations return empty ranges.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Serialization;

using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;

using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Macros;

using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Annotations
{
    [DebuggerDisplay("Annotation Note number={noteList.Count}")]
    [KnownType("GetKnownType")]
    [DataContract]
    public class Annotation : PositionableSceneObject, IAnnotation, IEquatable<Annotation>
    {
        #region Private Fields

        /// <summary>
        /// Modification kind used when reading and changing the anchor reference, and when
        /// notifying anchor, anchor type and size changes; NoteList changes notify as Pending
        /// instead.
        /// </summary>
        private const PropertyModifications SourcePM = PropertyModifications.ParentConstraint;

        /// <summary>
        /// Fixed identifier returned by GetTypeIdentifier for this type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("AB552035-783E-4CF0-A75F-49B52DCB2B00");

        /// <summary>
        /// Notes in display order; GetTreeText uses the first one. The copy constructor keeps a
        /// null source list as null, so GetTreeText checks for null before indexing.
        /// </summary>
        private List<Note> noteList;
        /// <summary>
        /// Reference to the object providing the anchor point; null means unanchored, and the
        /// null-conditional calls below rely on that.
        /// </summary>
        private IPointProviderReference anchorRef;
        private ProvidedPointType anchorPointType;
        private Vector2D size;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Starts unanchored, with an empty note list of initial capacity 10, point type Unknown
        /// and size Vector2D.V0.
        /// </summary>
        public Annotation()
        {
            this.noteList = new List<Note>(10);
            this.anchorRef = null;
            this.anchorPointType = ProvidedPointType.Unknown;
            this.size = Vector2D.V0;
        }

        /// <summary>
        /// Reads the fields under the same keys and in the same order that WriteRaw writes them;
        /// the anchor is read with this object as owner and SourcePM as its modification kind.
        /// </summary>
        public Annotation(IReader inReader)
            : base(inReader)
        {
            this.anchorRef = inReader.ReadReference<IPointProviderReference>("Anchor", this, SourcePM);
            this.anchorPointType = (ProvidedPointType)inReader.ReadEnumAsByte("AnchorPointType");
            this.size = inReader.ReadReadableStruct<Vector2D>("Size");
            this.noteList = inReader.ReadReadableList<Note>("NoteList");
        }

        public Annotation(Annotation inAnnotation)
            : this(inAnnotation, null)
        {
        }

        /// <summary>
        /// With copying infos the anchor reference is copied through those infos; without them it
        /// is cloned with the new annotation as owner. A null anchor stays null through the
        /// null-conditional call.
        /// </summary>
        public Annotation(Annotation inAnnotation, CopyingInfos inInfos)
            : base(inAnnotation, inInfos)
        {
            if (inInfos != null)
            {
                this.anchorRef = (IPointProviderReference)inAnnotation.anchorRef?.Copy(inInfos);
            }
            else
            {
                this.anchorRef = (IPointProviderReference)inAnnotation.anchorRef?.Clone(this);
            }
            this.anchorPointType = inAnnotation.anchorPointType;
            this.size = inAnnotation.size;

            // The new list holds the same Note instances as the source, so notes are shared rather
            // than duplicated; a null source list stays null.
            this.noteList = inAnnotation.noteList != null ? new List<Note>(inAnnotation.noteList) : null;
        }

        /// <summary>
        /// Builds the annotation from a macro action; the action's note list instance is taken as
        /// is, not copied.
        /// </summary>
        public Annotation(Base.Documents.IDocument inDocument, IAnnotationMacroAction inMacroAction)
                    : base(inDocument, inMacroAction)
        {
            this.noteList = inMacroAction.NoteList;
            // The anchor is set only when the action names an anchor point and that identifier
            // resolves to a reference in the document; otherwise the annotation starts unanchored.
            // SetAnchorRef runs with undo disabled, so the change goes through SetReference
            // without an undo entry.
            if (inMacroAction.AnchorPointIdentifier != null && inMacroAction.AnchorPointIdentifier.TryCreateReference<IPointProviderReference>(inDocument, out IPointProviderReference value))
            {
                this.SetAnchorRef(value, false);
            }
            else
            {
                this.anchorRef = null;
            }
            this.anchorPointType = inMacroAction.AnchorPointType;
            this.size = inMacroAction.Size;
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Exposes the anchor as the object's source; SourceConstraint resolves its target, or
        /// gives null when unanchored.
        /// </summary>
        public IReference SourceReference => this.anchorRef;

        public IReferenceable SourceConstraint => this.anchorRef?.GetTarget();

        /// <summary>
        /// Excluded from data-contract serialization; among this class's own properties only
        /// NoteList is a data member. Assigning records undo, unlike SetAnchorRaw.
        /// </summary>
        [IgnoreDataMember]
        [IgnoreEntityFramework]
        public IPointProviderReference Anchor
        {
            get => this.anchorRef;
            set => this.SetAnchorRef(value, true);
        }

        public ProvidedPointType AnchorPointType
        {
            get => this.anchorPointType;
            set => this.SetAnchorPointType(value, true);
        }

        [DataMember]
        public List<Note> NoteList
        {
            get => this.noteList;
            set => this.SetNoteList(value, true);
        }

        public Vector2D Size
        {
            get => this.size;
            set => this.SetSize(value, true);
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Each undo-aware setter passes through a base helper (SetValue, SetReference or
        /// SetVector2D) with a callback that stores the value and raises the notification; the
        /// property setters call them with undo enabled.
        /// </summary>
        public void SetNoteList(List<Note> inValue, Boolean inManageUndoRedo)
            => this.SetValue(this.noteList, inValue, v =>
                    {
                        this.noteList = v;
                        this.OnPropertyChanged(nameof(this.NoteList), PropertyModifications.Pending);
                    }, nameof(this.NoteList), inManageUndoRedo);

        /// <summary>
        /// Raw setters assign the field only: no undo entry and no change notification.
        /// </summary>
        public void SetNoteListRaw(List<Note> inValue)
            => this.noteList = inValue;

        public void SetAnchorRaw(IPointProviderReference inValue)
            => this.anchorRef = inValue;

        public void SetAnchorRef(IPointProviderReference inValue, Boolean inManageUndoRedo)
            => this.SetReference(this.anchorRef, inValue, v =>
                    {
                        this.anchorRef = v;
                        this.OnPropertyChanged(nameof(this.Anchor), SourcePM);
                    }, nameof(this.Anchor), SourcePM, inManageUndoRedo);

        public void SetAnchorPointType(ProvidedPointType inValue, Boolean inManageUndoRedo)
            => this.SetValue(this.anchorPointType, inValue, v =>
                    {
                        this.anchorPointType = v;
                        this.OnPropertyChanged(nameof(this.AnchorPointType), SourcePM);
                    }, nameof(this.AnchorPointType), inManageUndoRedo);

        public void SetSize(Vector2D inValue, Boolean inManageUndoRedo)
            => this.SetVector2D(this.size, inValue, v =>
                    {
                        this.size = v;
                        this.OnPropertyChanged(nameof(this.Size), SourcePM);
                    }, nameof(this.Size), inManageUndoRedo);

        public void SetSizeRaw(Vector2D inValue)
            => this.size = inValue;

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Lazily yields the base items first, then every item the anchor reference points to;
        /// nothing is added when unanchored.
        /// </summary>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (IEditable item in base.GetReferencedItems())
            {
                yield return item;
            }
            if (this.anchorRef != null)
            {
                foreach (IEditable item in this.anchorRef.ReferencedItems)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Wraps each anchor-referenced item with the property name Anchor and SourcePM;
        /// NotifyReferenceableChanged matches on that same name.
        /// </summary>
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (ByReference item in base.GetByReferenceItems())
            {
                yield return item;
            }
            if (this.anchorRef != null)
            {
                foreach (IEditable item in this.anchorRef.ReferencedItems)
                {
                    yield return new ByReference(item, nameof(this.Anchor), SourcePM);
                }
            }
        }

        #endregion Protected Methods

        #region Public Methods

        public override Boolean Equals(Object obj)
            => this.Equals(obj as Annotation);

        /// <summary>
        /// Uses the first note's text as the tree label and falls back to UserName when the list is
        /// null or empty. Example: notes "Check joint" and "Done" give "Check joint".
        /// </summary>
        public override String GetTreeText()
        {
            if (this.noteList == null || this.noteList.Count == 0)
            {
                return $"{this.UserName}";
            }
            return $"{this.noteList[0].Text}";
        }

        /// <summary>
        /// Clears the anchor before the base class unreferences the rest, using the same undo
        /// setting.
        /// </summary>
        public override void Unreference(Boolean inManageUndoRedo)
        {
            this.SetAnchorRef(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }

        /// <summary>
        /// A Modified change arriving through the Anchor back reference is reported as Modified
        /// directly, without consulting the base; every other change goes to the base
        /// implementation.
        /// </summary>
        public override PropertyModifications NotifyReferenceableChanged(DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications, BackReference inBackReference)
        {
            if (inModifications.Contains(PropertyModifications.Modified) && inBackReference.IsProperty(nameof(this.Anchor)))
            {
                return PropertyModifications.Modified;
            }
            return base.NotifyReferenceableChanged(inDeepPropertyChange, inModifications, inBackReference);
        }

        /// <summary>
        /// Compares the anchor and the notes with Editable.AreSimilar rather than equality, and the
        /// point type and size by value, before deferring to the base.
        /// </summary>
        public override Boolean IsSimilar(Object inOther)
        {
            if (!(inOther is Annotation annotation))
            {
                return false;
            }
            if (!Editable.AreSimilar(this.anchorRef, annotation.anchorRef))
            {
                return false;
            }
            if (this.anchorPointType != annotation.anchorPointType)
            {
                return false;
            }
            if (!Object.Equals(this.size, annotation.size))
            {
                return false;
            }
            if (!Editable.AreSimilar(this.noteList, annotation.noteList))
            {
                return false;
            }
            return base.IsSimilar(annotation);
        }

        /// <summary>
        /// Stricter than IsSimilar: the anchor is compared with Object.Equals and the notes with
        /// ListEquals, then the base decides.
        /// </summary>
        public Boolean Equals(Annotation other)
        {
            if (other == null)
            {
                return false;
            }
            if (!Object.Equals(this.anchorRef, other.anchorRef))
            {
                return false;
            }
            if (this.anchorPointType != other.anchorPointType)
            {
                return false;
            }
            if (!Object.Equals(this.size, other.size))
            {
                return false;
            }
            if (!this.noteList.ListEquals(other.noteList))
            {
                return false;
            }
            return base.Equals(other);
        }

        /// <summary>
        /// Copies each differing field from the other annotation through its public property, so
        /// each copy records undo and raises a notification. The note list is assigned by
        /// reference, so both annotations then share one list. The non-short-circuit | makes
        /// base.Equalise run even when a field here changed.
        /// </summary>
        public override Boolean Equalise(Object inOther)
        {
            if (!(inOther is Annotation annotation))
            {
                return false;
            }
            Boolean modified = false;
            if (!Object.Equals(this.anchorRef, annotation.anchorRef))
            {
                this.Anchor = annotation.anchorRef;
                modified = true;
            }
            if (this.anchorPointType != annotation.anchorPointType)
            {
                this.AnchorPointType = annotation.anchorPointType;
                modified = true;
            }
            if (!Object.Equals(this.size, annotation.size))
            {
                this.Size = annotation.size;
                modified = true;
            }
            if (!this.noteList.ListEquals(annotation.noteList))
            {
                this.NoteList = annotation.noteList;
                modified = true;
            }
            return modified | base.Equalise(inOther);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Named by the KnownType attribute on the class; returns every type the application's
        /// known-object factory knows.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
            => ApplicationContext.Current.KnownObjectFactory.GetAll();

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// The type identifier and the two instantiation delegates let the known-object factory
        /// create an Annotation, either empty or from a reader.
        /// </summary>
        public override Guid GetTypeIdentifier()
            => Annotation.TypeIdentifier;

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
            => () => new Annotation();

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
            => reader => new Annotation(reader);

        public override Type[] GetKnownTypes()
            => new[] { typeof(Annotation) };

        /// <summary>
        /// An annotation contributes no bounding volume, whatever its notes or size.
        /// </summary>
        public override Range3D ComputeBox()
            => Range3D.Empty;

        public override Range3D ComputeOrientedBox(Frame inFrame)
            => Range3D.Empty;

        public override Object Clone()
            => new Annotation(this);

        public override Object Copy(CopyingInfos inInfos)
            => new Annotation(this, inInfos);

        /// <summary>
        /// Returns the total length reported by the base and by each field write. The field order
        /// and keys here must stay in step with ReadRaw and the reader constructor.
        /// </summary>
        protected override Int64 WriteRaw(IWriter inWriter)
        {
            Int64 length = base.WriteRaw(inWriter);
            length += inWriter.WriteReference("Anchor", this.anchorRef);
            length += inWriter.WriteEnumAsByte<ProvidedPointType>("AnchorPointType", (Byte)this.anchorPointType);
            length += inWriter.WriteWritableStruct("Size", ref this.size);
            length += inWriter.WriteWritables("NoteList", this.noteList);
            return length;
        }

        /// <summary>
        /// Re-reads the same fields as the reader constructor, after the base class reads its own.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            this.anchorRef = inReader.ReadReference<IPointProviderReference>("Anchor", this, SourcePM);
            this.anchorPointType = (ProvidedPointType)inReader.ReadEnumAsByte("AnchorPointType");
            this.size = inReader.ReadReadableStruct<Vector2D>("Size");
            this.noteList = inReader.ReadReadableList<Note>("NoteList");
        }

        public static String LocalizedClassName => Properties.Resources.Annotation_Annotation;

        protected override String GetLocalizedName()
            => LocalizedClassName;

        protected override String GetImageResourceName()
            => "GalriVo.Geometry.Images.annotation";

        protected override Assembly GetResourceAssembly()
            => typeof(Annotation).GetTypeInfo().Assembly;

        #endregion Public Methods
    }
}
