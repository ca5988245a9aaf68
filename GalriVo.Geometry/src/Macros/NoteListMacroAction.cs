using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Annotations;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Macros
{
    /// <summary>
    /// Records a replacement of an annotation's note list, keyed by the annotation identifier from
    /// the base class.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public sealed class NoteListMacroAction : SceneObjectIdentifierMacroAction<IAnnotation>, IEquatable<NoteListMacroAction>
    {
        /// <summary>
        /// Fixed identity of this action type for the known-object factory; saved actions are
        /// matched to this class by it.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("377A6ACE-09FB-4CC8-A193-9AA441C52284");

        private List<Note> noteList;

        /// <summary>
        /// Gets or sets the note list.
        /// </summary>
        public List<Note> NoteList
        {
            get { return noteList; }
            set { noteList = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NoteListMacroAction"/> class.
        /// </summary>
        public NoteListMacroAction()
            : base()
        {
            noteList = new List<Note>(10);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NoteListMacroAction"/> class.
        /// </summary>
        public NoteListMacroAction(IAnnotation inAnnotation)
            : base(inAnnotation)
        {
            // Owns a new list that holds the same Note items, so later edits to the annotation's
            // list are not followed; a null list stays null.
            noteList = inAnnotation.NoteList != null ? new List<Note>(inAnnotation.NoteList) : null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NoteListMacroAction"/> class.
        /// </summary>
        private NoteListMacroAction(IReader inReader)
            : base(inReader)
        {
            noteList = inReader.ReadReadableList<Note>(nameof(NoteList));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NoteListMacroAction"/> class.
        /// </summary>
        public NoteListMacroAction(NoteListMacroAction inModifyNotesMacroAction)
            : this(inModifyNotesMacroAction, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NoteListMacroAction"/> class.
        /// </summary>
        public NoteListMacroAction(NoteListMacroAction inModifyNotesMacroAction, CopyingInfos inInfos)
            : base(inModifyNotesMacroAction, inInfos)
        {
            // The copy owns a new list that holds the same Note items; a null list stays null.
            noteList = inModifyNotesMacroAction.noteList != null ? new List<Note>(inModifyNotesMacroAction.noteList) : null;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return nameof(NoteListMacroAction);
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as NoteListMacroAction);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Hash is per instance while Equals compares values, so equal actions may hash
            // differently.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Gets the know type.
        /// </summary>
        [Preserve]
        private static IEnumerable<System.Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Equalses the specified other.
        /// </summary>
        public bool Equals(NoteListMacroAction other)
        {
            if (other == null)
                return false;

            // Notes are compared first; base state such as the annotation identifier is compared
            // only when the notes match.
            if (!noteList.ListEquals(other.noteList))
                return false;

            return base.Equals(other);
        }

        /// <summary>
        /// Gets a unique identifier of the type.
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets the delegate to instanciate the type.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate ()
            {
                return new NoteListMacroAction();
            };
        }

        /// <summary>
        /// Gets the delegate to instanciate the type with reader.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate (IReader reader)
            {
                return new NoteListMacroAction(reader);
            };
        }

        /// <summary>
        /// Gets the know types.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(NoteListMacroAction) };
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        public override object Clone()
        {
            return new NoteListMacroAction(this);
        }

        /// <summary>
        /// Copies the specified in infos.
        /// </summary>
        public override object Copy(CopyingInfos inInfos)
        {
            return new NoteListMacroAction(this, inInfos);
        }

        /// <summary>
        /// Writes the raw.
        /// </summary>
        /// <param name="inWriter">The in writer.</param>
        protected override long WriteRaw(IWriter inWriter)
        {
            // The base state is written before the notes; ReadRaw relies on this order.
            long size = base.WriteRaw(inWriter);
            size += inWriter.WriteWritables(nameof(NoteList), noteList);
            return size;
        }

        /// <summary>
        /// Reads the raw.
        /// </summary>
        /// <param name="inReader">The in reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            noteList = inReader.ReadReadableList<Note>(nameof(NoteList));
        }
    }
}
