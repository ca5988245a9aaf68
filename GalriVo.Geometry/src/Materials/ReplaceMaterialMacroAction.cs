/*
 * Records a material replacement as two material identifiers so that ReplaceMaterialCommand can
 * store and replay it. A Guid.Empty new identifier stands for replacing with no material. WriteRaw
 * and ReadRaw write and read the identifiers under fixed keys, after the base data, and the read
 * constructor reads the same keys. The copy constructors copy them and Equals compares them. A
 * constant type identifier plus two instantiation delegates let a known-object factory create
 * instances, and data-contract serialization gets its known types from GetKnownType.
 */
using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Materials
{
    /// <summary>
    /// Represents the action of replacing a material.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class ReplaceMaterialMacroAction : GalriVo.Base.Macros.MacroAction, IEquatable<ReplaceMaterialMacroAction>
    {
        #region Properties
        private Guid materialToReplaceIdentifier;
        public Guid MaterialToReplaceIdentifier { get { return materialToReplaceIdentifier; } set { materialToReplaceIdentifier = value; } }
        private Guid newMaterialIdentifier;
        public Guid NewMaterialIdentifier { get { return newMaterialIdentifier; } set { newMaterialIdentifier = value; } }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor initialising the identifiable.
        /// </summary>
        public ReplaceMaterialMacroAction()
        {
            materialToReplaceIdentifier = Guid.Empty;
            newMaterialIdentifier = Guid.Empty;
        }

        /// <summary>
        /// Constructor initialising the identifiable.
        /// </summary>
        /// <param name="inMaterialToReplace">Material to replace.</param>
        /// <param name="inNewMaterial">New material.</param>
        public ReplaceMaterialMacroAction(IMaterial inMaterialToReplace, IMaterial inNewMaterial)
        {
            materialToReplaceIdentifier = inMaterialToReplace.Identifier;
            // A null new material is stored as Guid.Empty, which replay then fails to find and so
            // replaces with no material.
            newMaterialIdentifier = inNewMaterial != null ? inNewMaterial.Identifier : Guid.Empty;
        }

        /// <summary>
        /// Read constructor.
        /// </summary>
        /// <param name="inReader">Reader.</param>
        private ReplaceMaterialMacroAction(IReader inReader)
            : base(inReader)
        {
            // Reads after the base reader constructor, using the same keys WriteRaw writes.
            materialToReplaceIdentifier = inReader.ReadGuid("MaterialToReplaceIdentifier");
            newMaterialIdentifier = inReader.ReadGuid("NewMaterialIdentifier");
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inReplaceMaterialMacroAction">Macro action to copy.</param>
        public ReplaceMaterialMacroAction(ReplaceMaterialMacroAction inReplaceMaterialMacroAction)
            : this(inReplaceMaterialMacroAction, null)
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inReplaceMaterialMacroAction">Macro action to copy.</param>
        /// <param name="inInfos">Copying informations.</param>
        public ReplaceMaterialMacroAction(ReplaceMaterialMacroAction inReplaceMaterialMacroAction, CopyingInfos inInfos)
            : base(inReplaceMaterialMacroAction, inInfos)
        {
            // Guids are value types, so the copy holds its own identifiers independent of the
            // source.
            materialToReplaceIdentifier = inReplaceMaterialMacroAction.materialToReplaceIdentifier;
            newMaterialIdentifier = inReplaceMaterialMacroAction.newMaterialIdentifier;
        } 
        #endregion

        #region Overridden methods
        public override string ToString()
        {
            // Only the type name is returned, so two actions with different identifiers print the
            // same.
            return nameof(ReplaceMaterialMacroAction);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ReplaceMaterialMacroAction);
        }

        public override int GetHashCode()
        {
            // The hash depends on the instance reference only, not on the two identifiers.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }
        #endregion

        #region IKnownObject Members

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Data-contract serialization receives every type registered with the application's
            // KnownObjectFactory, not just this one.
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion

        #region IEquatable Members

        /// <summary>
        /// A null other gives false; otherwise both identifiers must match before the base
        /// comparison decides.
        /// </summary>
        public bool Equals(ReplaceMaterialMacroAction other)
        {
            if (other is null)
            {
                return false;
            }

            if (materialToReplaceIdentifier != other.materialToReplaceIdentifier)
            {
                return false;
            }

            if (newMaterialIdentifier != other.newMaterialIdentifier)
            {
                return false;
            }

            return base.Equals(other);
        }
        #endregion

        #region IIdentifiable
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }
        #endregion

        #region IObject<DocumentBase>
        /// <summary>
        /// GetTypeIdentifier returns this constant for every instance of the type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("264A1935-24A6-4A01-9BF8-133CE08DEA51");
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // The factory gets a parameterless instance with both identifiers empty; the reader
            // delegate goes through the private read constructor instead.
            return () => new ReplaceMaterialMacroAction();
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => new ReplaceMaterialMacroAction(reader);
        }
        public override Type[] GetKnownTypes()
        {
            // Only this action's own runtime type is reported.
            return new Type[] { this.GetType() };
        }
        #endregion

        #region IObject<Macro>
        public override object Clone()
        {
            // Clone goes through the copy constructor with null CopyingInfos, the same as the
            // single-argument copy.
            return new ReplaceMaterialMacroAction(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new ReplaceMaterialMacroAction(this, inInfos);
        }
        #endregion

        #region ISerializable
        protected override long WriteRaw(IWriter inWriter)
        {
            long lReturn = base.WriteRaw(inWriter);

            // The returned total adds the base amount to each WriteGuid's result; the identifier
            // fields are passed by ref as the writer requires.
            lReturn += inWriter.WriteGuid("MaterialToReplaceIdentifier", ref materialToReplaceIdentifier);
            lReturn += inWriter.WriteGuid("NewMaterialIdentifier", ref newMaterialIdentifier);

            return (lReturn);
        }

        protected override void ReadRaw(IReader inReader)
        {
            // Base data is read first, then the two identifiers, matching the order and keys used
            // by WriteRaw.
            base.ReadRaw(inReader);

            materialToReplaceIdentifier = inReader.ReadGuid("MaterialToReplaceIdentifier");
            newMaterialIdentifier = inReader.ReadGuid("NewMaterialIdentifier");
        }
        #endregion
    } // End of ReplaceMaterialMacroAction
} // End of GalriVo.Geometry.Materials
