/*
 * Records the addition of an assembly to a scene as a serializable macro action. Its own state is
 * the added assembly and an import flag: the flag switches WriterOptions to ExportFile, and
 * ContainsFile is always true. The assembly is stored by reference under the name "Assembly" and
 * is also reported through GetReferencedItems and GetByReferenceItems. Equals compares it with
 * Editable.AreSimilar. WriteRaw and ReadRaw both handle the base data first, then Assembly, then
 * Import, and that order must match on both sides.
 */
using GalriVo.Geometry.Assemblies;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Geometry.Macros
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class AddAssemblyMacroAction : SceneObjectIdentifierMacroAction<IAssembly>, IEquatable<AddAssemblyMacroAction>
    {
        #region Fields
        /// <summary>
        /// Fixed identifier that GetTypeIdentifier reports for this action type, so it must not
        /// change or be shared with another action type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("32B4A5D8-3101-4CE7-8646-E13B4F6BCBFF");

        /// <summary>
        /// Set from the same object that is passed to the base constructor; it stays null after the
        /// parameterless constructor until the property or a reader assigns it.
        /// </summary>
        private IAssembly assembly;
        private bool import;
        #endregion

        #region Properties
        [DataMember]
        public IAssembly Assembly { get => assembly; set => assembly = value; }
        [DataMember]
        public bool Import { get => import; set => import = value; }
        public override bool ContainsFile => true;
        /// <summary>
        /// An action built with inImport = true reports WriterOptions.ExportFile; any other action
        /// reports WriterOptions.Default.
        /// </summary>
        public override WriterOptions WriterOptions => import ? WriterOptions.ExportFile : WriterOptions.Default;
        #endregion

        #region Constructors
        public AddAssemblyMacroAction() : base()
        {
            assembly = null;
            import = false;
        }
        public AddAssemblyMacroAction(IAssembly inSceneObject, bool inImport) : base(inSceneObject)
        {
            assembly = inSceneObject;
            import = inImport;
        }
        public AddAssemblyMacroAction(AddAssemblyMacroAction inAddAssemblyMacroAction) : this(inAddAssemblyMacroAction, null)
        {
        }
        /// <summary>
        /// The assembly reference itself is carried over, not a copy of it, so the source and the
        /// new action point at the same assembly; inInfos is used only by the base.
        /// </summary>
        public AddAssemblyMacroAction(AddAssemblyMacroAction inAddAssemblyMacroAction, CopyingInfos inInfos) : base(inAddAssemblyMacroAction, inInfos)
        {
            assembly = inAddAssemblyMacroAction.assembly;
            import = inAddAssemblyMacroAction.import;
        }
        private AddAssemblyMacroAction(IReader inReader) : base(inReader)
        {
            // The field is assigned only inside the callback that the reader invokes, not from a
            // return value; the PropertyModifications.Name argument matches the one in
            // GetByReferenceItems.
            inReader.ReadByReference<IAssembly>("Assembly", this, (r) => { assembly = r; }, PropertyModifications.Name);
            import = inReader.ReadBool("Import");
        }
        #endregion

        #region Public methods
        public override string ToString()
        {
            return GetType().Name;
        }
        public override bool Equals(object obj)
        {
            return Equals(obj as AddAssemblyMacroAction);
        }
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        #region Protected methods
        /// <summary>
        /// Everything the base reports comes first, then the assembly; a null assembly adds
        /// nothing.
        /// </summary>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (IEditable item in base.GetReferencedItems())
                yield return item;
            if (assembly != null)
                yield return assembly;
        }
        /// <summary>
        /// The ByReference entry uses the same "Assembly" name and PropertyModifications.Name that
        /// the reader uses when it resolves the field.
        /// </summary>
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (ByReference item in base.GetByReferenceItems())
                yield return item;
            if (assembly != null)
                yield return new ByReference(assembly, "Assembly", PropertyModifications.Name);
        }
        /// <summary>
        /// The KnownType attribute names this method as a string, so data contract serialization
        /// finds it by that name and a rename breaks the lookup; it returns every type held by the
        /// application's known-object factory.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion

        #region Implementation of IEquatable    <AddAssemblyMacroAction>
        /// <summary>
        /// A null argument gives false; otherwise the assemblies must be similar by
        /// Editable.AreSimilar and the import flags equal before the base comparison decides.
        /// </summary>
        public bool Equals(AddAssemblyMacroAction other)
        {
            if (other is null) return false;

            if (!Editable.AreSimilar(assembly, other.assembly)) return false;
            if (import != other.import) return false;

            return base.Equals(other);
        }
        #endregion

        #region Implementation of IKnownObject
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Produces an empty action, with a null assembly and import set to false.
            return () => { return new AddAssemblyMacroAction(); };
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (IReader reader) => { return new AddAssemblyMacroAction(reader); };
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(AddAssemblyMacroAction) };
        }
        #endregion

        #region Implementation of ICloneable
        public override object Clone()
        {
            // Clone goes through the copy constructor with a null CopyingInfos.
            return new AddAssemblyMacroAction(this);
        }
        #endregion

        #region Implementation of ICopyable
        public override object Copy(CopyingInfos inInfos)
        {
            return new AddAssemblyMacroAction(this, inInfos);
        }
        #endregion
        #region Overriden methods
        /// <summary>
        /// The order here is base data, then the assembly by reference, then the flag; ReadRaw and
        /// the reader constructor read in that same order. The returned value is the sum of what
        /// each write call returns.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long position = base.WriteRaw(inWriter);

            position += inWriter.WriteByReference("Assembly", assembly);
            position += inWriter.WriteBool("Import", import);

            return position;
        }
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            inReader.ReadByReference<IAssembly>("Assembly", this, (r) => { assembly = r; }, PropertyModifications.Name);
            import = inReader.ReadBool("Import");
        }
        #endregion
    }
}
