/*
 * Records a scene document's geometry settings so they can be stored in a macro and later applied
 * to a scene document: a linear tolerance, an angular tolerance, a LOD mode, a length filter and a
 * hole-removal option. An instance gets its values from fixed defaults, from an existing
 * ISceneDocument, from a reader or from another instance. SetDocument writes all seven values back
 * onto a target document, grouped into one undo list when recording is possible. WriteRaw, ReadRaw
 * and the reader constructor handle the same seven keys in the same order after the base data, and
 * Equals compares the doubles within small tolerances.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Macros;
using GalriVo.Geometry.Meshes;
using GalriVo.Base.Maths;
using GalriVo.Base.Types;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Extensions;
using GalriVo.Base.Editables;
using GalriVo.Base.Context;
using GalriVo.Base.Attributes;
using CacheResources = GalriVo.Geometry.Properties.Resources;

namespace GalriVo.Geometry.Documents
{
    /// <summary>
    /// Macro action for applying properties to a scene document
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class DocumentPropertiesMacroAction : MacroAction, IEquatable<DocumentPropertiesMacroAction>
    {
        /// <summary>
        /// Constant returned by GetTypeIdentifier; together with the two instantiation delegates
        /// further down it lets the known-object system recognise and build this type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("C93CA8D1-7577-4632-B4BA-96DB86B1E954");

        /// <summary>
        /// Sets or retrieves the linear tolerance
        /// </summary>
        [DataMember()]
        public double LinearTolerance
        {
            get { return this.linearTolerance; }
            set { this.linearTolerance = value; }
        }

        private double linearTolerance;

        /// <summary>
        /// Sets or retrieves the angular tolerance
        /// </summary>
        [DataMember()]
        public double AngularTolerance
        {
            get { return this.angularTolerance; }
            set { this.angularTolerance = value; }
        }

        /// <summary>
        /// Held in radians: the default is converted from degrees, and Equals compares it with the
        /// radian angle tolerance.
        /// </summary>
        private double angularTolerance;

        /// <summary>
        /// Sets or retrieves the Lod mode
        /// </summary>
        [DataMember()]
        public LodMode Lod
        {
            get { return this.lod; }
            set { this.lod = value; }
        }

        private LodMode lod;

        ///<summary>
        ///Sets or retrieves the filter by length property
        ///</summary>
        [DataMember()]
        public bool FilterByLength
        {
            get { return this.filterByLength; }
            set { this.filterByLength = value; }
        }

        /// <summary>
        /// The flag and its value are stored separately, so FilterByLengthValue is kept while the
        /// flag is off and is still copied, compared and written.
        /// </summary>
        private bool filterByLength;

        ///<summary>
        ///Sets or retrieves the filter by length value
        ///</summary>
        [DataMember()]
        public double FilterByLengthValue
        {
            get { return this.filterByLengthValue; }
            set { this.filterByLengthValue = value; }
        }

        private double filterByLengthValue;

        ///<summary>
        ///Sets or retrieves the remove holes property
        ///</summary>
        public bool RemoveHoles
        {
            get { return this.removeHoles; }
            set { this.removeHoles = value; }
        }

        private bool removeHoles;

        ///<summary>
        ///Sets or retrieves the remove holes radius
        ///</summary>
        public double RemoveHolesRadius
        {
            get { return this.removeHolesRadius; }
            set { this.removeHolesRadius = value; }
        }

        private double removeHolesRadius;

        #region Creator
        /// <summary>
        /// Constructor by default
        /// </summary>
        public DocumentPropertiesMacroAction()
            : base()
        {
            // Defaults are a 0.01 linear tolerance, 10 degrees (about 0.1745 rad) of angular
            // tolerance and two LOD levels. Both filters start off, with their length 0.02 and
            // radius 0.005 already set.
            this.linearTolerance = 0.01;
            this.angularTolerance = Angle.DegreesToRadians(10);
            this.lod = LodMode.TwoLevels;
            this.filterByLength = false;
            this.filterByLengthValue = 0.02;
            this.removeHoles = false;
            this.removeHolesRadius = 0.005;
        }

        /// <summary>
        /// Constructor with GalriVo.Geometry.Documents.ISceneDocument
        /// </summary>
        /// <param name="inSceneDocument">The document where copy the parameters</param>
        public DocumentPropertiesMacroAction(ISceneDocument inSceneDocument)
        {
            // Takes a snapshot of the document's current values, so later changes to the document
            // are not reflected here; the document must not be null because every property is read
            // from it.
            this.linearTolerance = inSceneDocument.LinearTolerance;
            this.angularTolerance = inSceneDocument.AngularTolerance;
            this.lod = inSceneDocument.Lod;
            this.filterByLength = inSceneDocument.FilterByLength;
            this.filterByLengthValue = inSceneDocument.FilterByLengthValue;
            this.removeHoles = inSceneDocument.RemoveHoles;
            this.removeHolesRadius = inSceneDocument.RemoveHolesRadius;
        }

        /// <summary>
        /// Constructor with GalriVo.Base.RW.Serializers.IReader
        /// </summary>
        /// <param name="inReader"></param>
        private DocumentPropertiesMacroAction(IReader inReader)
            : base(inReader)
        {
            // Reads the same keys in the same order as WriteRaw and ReadRaw, so any change to the
            // stored fields has to be made in all three places.
            this.linearTolerance = inReader.ReadDouble("LinearTolerance");
            this.angularTolerance = inReader.ReadDouble("AngularTolerance");
            // Lod is stored as one byte and cast back; the cast does not check that the byte names
            // a defined LodMode value.
            this.lod = (LodMode)inReader.ReadEnumAsByte("Lod");
            this.filterByLength = inReader.ReadBool("FilterByLength");
            this.filterByLengthValue = inReader.ReadDouble("FilterByLengthValue");
            this.removeHoles = inReader.ReadBool("RemoveHoles");
            this.removeHolesRadius = inReader.ReadDouble("RemoveHolesRadius");
        }

        /// <summary>
        /// Constructor by copy
        /// </summary>
        /// <param name="inDocumentPropertiesMacroAction"></param>
        public DocumentPropertiesMacroAction(DocumentPropertiesMacroAction inDocumentPropertiesMacroAction)
            : this(inDocumentPropertiesMacroAction, null)
        { }

        /// <summary>
        /// Constructor by copy
        /// </summary>
        /// <param name="inDocumentPropertiesMacroAction"></param>
        /// <param name="inInfos"></param>
        public DocumentPropertiesMacroAction(DocumentPropertiesMacroAction inDocumentPropertiesMacroAction, CopyingInfos inInfos)
            : base(inDocumentPropertiesMacroAction, inInfos)
        {
            // All seven fields are value types, so the copy does not depend on the source
            // afterwards; inInfos is only passed on to the base.
            this.linearTolerance = inDocumentPropertiesMacroAction.linearTolerance;
            this.angularTolerance = inDocumentPropertiesMacroAction.angularTolerance;
            this.lod = inDocumentPropertiesMacroAction.lod;
            this.filterByLength = inDocumentPropertiesMacroAction.filterByLength;
            this.filterByLengthValue = inDocumentPropertiesMacroAction.filterByLengthValue;
            this.removeHoles = inDocumentPropertiesMacroAction.removeHoles;
            this.removeHolesRadius = inDocumentPropertiesMacroAction.removeHolesRadius;
        }
        #endregion

        #region Object functions
        /// <summary>
        /// Write the type of this in string
        /// </summary>
        /// <returns>The name of the type</returns>
        public override string ToString()
        {
            return string.Format("DocumentPropertiesMacroAction");
        }

        /// <summary>
        /// Does equal
        /// </summary>
        /// <param name="obj">The other</param>
        /// <returns>True if they are equal, False if not</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as DocumentPropertiesMacroAction);
        }

        /// <summary>
        /// Get the hashcode
        /// </summary>
        /// <returns>The hashcode</returns>
        public override int GetHashCode()
        {
            // The hash comes from object identity, not from the settings compared by Equals, so it
            // stays fixed while properties are edited.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Applies the recorded settings to the given document, each one through the document's own
        /// property setter.
        /// </summary>
        public void SetDocument(ISceneDocument inSceneDocument)
        {
            var manager = inSceneDocument.UndoRedoManager;
            var modified = false;
            try
            {
                // Grouping happens only when the document records undo, has a manager and the
                // manager accepts a new action; otherwise the seven assignments are made without
                // an enclosing list.
                var canRecord = inSceneDocument.UndoRedoRecording && manager != null && manager.CanPushAction();
                if (canRecord)
                    modified = manager.OpenListAction();
                
                inSceneDocument.LinearTolerance = this.linearTolerance;
                inSceneDocument.AngularTolerance = this.angularTolerance;
                inSceneDocument.Lod = this.lod;
                inSceneDocument.FilterByLength = this.filterByLength;
                inSceneDocument.FilterByLengthValue = this.filterByLengthValue;
                inSceneDocument.RemoveHoles = this.removeHoles;
                inSceneDocument.RemoveHolesRadius = this.removeHolesRadius;
            }
            finally
            {
                // Closing depends on what OpenListAction returned, so the list is closed only when
                // this call opened it. The finally block still closes it if a setter throws
                // partway through.
                if (modified)
                    manager.CloseListAction();
            }
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion
        #region IEquatable<DocumentPropertiesMacroAction> Members
        /// <summary>
        /// Does equal
        /// </summary>
        /// <param name="other">The other</param>
        /// <returns>True if they are equal, False if not</returns>
        public bool Equals(DocumentPropertiesMacroAction other)
        {
            if (other == null) { return false; }
            // Lengths must match within 1e-09 and the angle within Tolerances.AngleRadian; LOD and
            // the two flags must be exactly equal, and base equality is checked last.
            if (!this.linearTolerance.EqualsWithTol(other.linearTolerance, 1e-09)) { return false; }
            if (!this.angularTolerance.EqualsWithTol(other.angularTolerance, Tolerances.AngleRadian)) { return false; }
            if (this.lod != other.lod) { return false; }
            if (this.filterByLength != other.filterByLength) { return false; }
            if (!this.filterByLengthValue.EqualsWithTol(other.filterByLengthValue, 1e-09)) { return false; }
            if (this.removeHoles != other.removeHoles) { return false; }
            if (!this.removeHolesRadius.EqualsWithTol(other.removeHolesRadius, 1e-09)) { return false; }
            if (!base.Equals(other)) { return false; }
            return true;
        }
        #endregion

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Factory delegates for the known-object system: the first builds a default instance,
            // and the second rebuilds one from a reader through the private constructor.
            return delegate { return new DocumentPropertiesMacroAction(); };
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate(IReader reader) { return new DocumentPropertiesMacroAction(reader); };
        }
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(DocumentPropertiesMacroAction) };
        }
        #region ICloneable Members
        public override object Clone()
        {
            // Clone and Copy both go through the copy constructor; Clone passes null infos.
            return new DocumentPropertiesMacroAction(this);
        }
        #endregion

        #region ICopying Members
        public override object Copy(CopyingInfos inInfos)
        {
            return new DocumentPropertiesMacroAction(this, inInfos);
        }
        #endregion

        #region ISerializable Members
        protected override long WriteRaw(IWriter inWriter)
        {
            // Base fields are written first, then the seven settings; the returned size is the sum
            // of what each write call reports.
            long size = base.WriteRaw(inWriter);
            size += inWriter.WriteDouble("LinearTolerance", this.linearTolerance);
            size += inWriter.WriteDouble("AngularTolerance", this.angularTolerance);
            // LodMode is narrowed to a byte here, and both readers cast it back.
            size += inWriter.WriteEnumAsByte<LodMode>("Lod", (byte)this.lod);
            size += inWriter.WriteBool("FilterByLength", this.filterByLength);
            size += inWriter.WriteDouble("FilterByLengthValue", this.filterByLengthValue);
            size += inWriter.WriteBool("RemoveHoles", this.removeHoles);
            size += inWriter.WriteDouble("RemoveHolesRadius", this.removeHolesRadius);
            return size;
        }

        protected override void ReadRaw(IReader inReader)
        {
            // Refreshes an existing instance from a reader, using the same keys and order as the
            // private reader constructor.
            base.ReadRaw(inReader);
            this.linearTolerance = inReader.ReadDouble("LinearTolerance");
            this.angularTolerance = inReader.ReadDouble("AngularTolerance");
            this.lod = (LodMode)inReader.ReadEnumAsByte("Lod");
            this.filterByLength = inReader.ReadBool("FilterByLength");
            this.filterByLengthValue = inReader.ReadDouble("FilterByLengthValue");
            this.removeHoles = inReader.ReadBool("RemoveHoles");
            this.removeHolesRadius = inReader.ReadDouble("RemoveHolesRadius");
        }
        #endregion
    }
}
