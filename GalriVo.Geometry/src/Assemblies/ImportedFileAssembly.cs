/*
 * Represents an assembly that records the path of an imported file, adding that one string to the
 * AssembliesAssembly base. The filename follows each lifecycle path the base defines: an
 * undo-aware setter and a raw setter, the reader constructor and ReadRaw/WriteRaw under the
 * "Filename" key, clone and copy constructors that carry it over, and an occurrence constructor
 * that leaves it null. Equality, similarity and equalisation compare the filename with a
 * culture-sensitive string comparison first and defer to the base for everything else.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.Assemblies
{
    [DebuggerDisplay("ImportedFileAssembly '{UserName}'")]
    [DataContract, KnownType("GetKnownType")]
    public class ImportedFileAssembly : AssembliesAssembly, IEquatable<ImportedFileAssembly>
    {
        #region properties
        
        #region Filename

        private string filename;

        [DataMember]
        public string Filename
        {
            get { return filename; }
            set { SetFilename(value, true); }
        }

        /// <summary>
        /// Hands the old and new values to SetValue with a delegate that assigns the field and
        /// raises a change flagged as both Used and Shape. The caller's inManageUndoRedo is
        /// forwarded unchanged.
        /// </summary>
        public void SetFilename(string inValue, bool inManageUndoRedo)
        {
            this.SetValue(filename, inValue,
                          delegate (string v)
                          {
                              filename = v;
                              OnPropertyChanged("Filename", PropertyModifications.Used | PropertyModifications.Shape);
                          },
                          "Filename", inManageUndoRedo);
        }

        /// <summary>
        /// Assigns the field only, with no SetValue call and no change notification.
        /// </summary>
        public void SetFilenameRaw(string inValue)
        {
            filename = inValue;
        }

        #endregion
        #endregion

        public ImportedFileAssembly()
        {
            filename = null;
            // Replaces the inherited frame with a PositioningFrame constructed from it, through
            // SetFrameRaw rather than an undo-aware setter.
            SetFrameRaw(new PositioningFrame(Frame));
        }

        public ImportedFileAssembly(string inFilename)
        {
            filename = inFilename;
            SetFrameRaw(new PositioningFrame(Frame));
        }

        protected ImportedFileAssembly(IReader inReader): base(inReader)
        {
            // The base reads its own fields first, then the filename is read under the same
            // "Filename" key that WriteRaw writes.
            filename = inReader.ReadString("Filename");
        }

        public ImportedFileAssembly(ImportedFileAssembly inImportedFileAssembly)
            : this(inImportedFileAssembly, (CopyingInfos)null)
        {
        }

        public ImportedFileAssembly(ImportedFileAssembly inImportedFileAssembly, CopyingInfos inInfos)
            : base(inImportedFileAssembly, inInfos)
        {
            filename = inImportedFileAssembly.filename;
        }

        public ImportedFileAssembly(ImportedFileAssembly inImportedFileAssembly, AssemblyOccurrencingInfos inInfos)
            : base(inImportedFileAssembly, inInfos)
        {
            // An occurrence keeps the base's occurrence data but carries no filename, so Filename
            // reads null on it.
            filename = null;
        }

        #region functions

        public override bool Equals(object obj)
        {
            // Any object that is not an ImportedFileAssembly becomes null through the as cast and
            // so compares unequal.
            return Equals(obj as ImportedFileAssembly);
        }

        #region IAssembly

        public override bool IsSelectable
        {
            get
            {
                return true;
            }
        }

        public override void UpdateRelativeLink(string inRootFolderBefore, string inRootFolderAfter,
                                                 bool inManageUndoRedo)
        {
            // The base updates its own links first. The filename is rewritten only when
            // UpdateRelativePath reports a change, and then through SetFilename so the caller's
            // undo flag applies.
            base.UpdateRelativeLink(inRootFolderBefore, inRootFolderAfter, inManageUndoRedo); 
            string newPath;
            if (filename.UpdateRelativePath(inRootFolderBefore, inRootFolderAfter, out newPath))
            {
                this.SetFilename(newPath, inManageUndoRedo);
            }
        }
        #endregion

        #region function overrides

        public override bool IsSimilar(object inOther)
        {
            ImportedFileAssembly other = inOther as ImportedFileAssembly;
            if (other == null) return false;
            // Culture-sensitive comparison, under which two null filenames count as equal.
            if (!string.Equals(filename, other.filename, StringComparison.CurrentCulture)) return false;
            return base.IsSimilar(other);
        }

        #region IEqualisable

        public bool Equals(ImportedFileAssembly other)
        {
            if (other == null) return false;
            if (!string.Equals(filename, other.filename, StringComparison.CurrentCulture)) return false;
            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            ImportedFileAssembly other = inOther as ImportedFileAssembly;
            if (other == null) return false;
            bool hasChanged = false;
            if (!string.Equals(filename, other.filename, StringComparison.CurrentCulture))
            {
                // Goes through the Filename property, so the change passes through SetFilename
                // with undo management on.
                this.Filename = other.filename;
                hasChanged = true;
            }
            // The non-short-circuit | makes base.Equalise run even after the filename changed, so
            // the base fields are equalised as well.
            return hasChanged | base.Equalise(inOther);
        }
        #endregion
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
        private static readonly Guid TypeIdentifier = new Guid("6052C2BF-B1B2-4014-B27A-D8967A18AFCC");

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new ImportedFileAssembly();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => new ImportedFileAssembly(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(ImportedFileAssembly) };
        }
        #endregion

        #region IClonable

        public override object Clone()
        {
            return new ImportedFileAssembly(this);
        }
        #endregion

        #region ICopyable

        public override object Copy(CopyingInfos inInfos)
        {
            return new ImportedFileAssembly(this, inInfos);
        }
        #endregion

        #region IOccurrencable

        public override object Occurrence(OccurrencingInfos inInfos)
        {
            // The explicit cast throws if inInfos is some other kind of OccurrencingInfos.
            return new ImportedFileAssembly(this, (AssemblyOccurrencingInfos)inInfos);
        }
        #endregion

        #region IWritable

        protected override long WriteRaw(IWriter inWriter)
        {
            long size = base.WriteRaw(inWriter);
            // The write order must mirror ReadRaw and the reader constructor: base fields first,
            // then "Filename".
            size += inWriter.WriteString("Filename", ref filename);
            return size;
        }


        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            filename = inReader.ReadString("Filename");
        }
        #endregion

        #endregion
    }
}
