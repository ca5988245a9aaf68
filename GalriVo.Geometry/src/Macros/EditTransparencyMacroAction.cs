/*
 * Records a transparency change on an assembly as a serializable macro action. Its own state is a
 * single byte, so values run from 0 to 255, and the parameterless constructor starts it at 255.
 * The value is copied on copy and checked in Equals before the base comparison. It is written and
 * read under "Transparency", after the base data.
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
    public sealed class EditTransparencyMacroAction : SceneObjectIdentifierMacroAction<IAssembly>, IEquatable<EditTransparencyMacroAction>
    {
        #region Fields
        /// <summary>
        /// Fixed identifier that GetTypeIdentifier reports for this action type, so it must stay
        /// stable.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("CDD4C988-26E5-4FC2-A47E-413F2FED8A58");

        private byte transparency;
        #endregion

        #region Properties
        [DataMember]
        public byte Transparency { get => transparency; set => transparency = value; }
        #endregion

        #region Constructors
        public EditTransparencyMacroAction() : base()
        {
            // byte.MaxValue is 255, which is also the value an action created by the parameterless
            // factory delegate carries.
            transparency = byte.MaxValue;
        }
        public EditTransparencyMacroAction(IAssembly inSceneObject, byte inTransparency) : base(inSceneObject)
        {
            transparency = inTransparency;
        }
        public EditTransparencyMacroAction(EditTransparencyMacroAction inChangePositioningFrameMacroAction) : this(inChangePositioningFrameMacroAction, null)
        {
        }
        /// <summary>
        /// The byte is copied by value; inInfos is used only by the base.
        /// </summary>
        public EditTransparencyMacroAction(EditTransparencyMacroAction inChangePositioningFrameMacroAction, CopyingInfos inInfos) : base(inChangePositioningFrameMacroAction, inInfos)
        {
            transparency = inChangePositioningFrameMacroAction.transparency;
        }
        private EditTransparencyMacroAction(IReader inReader) : base(inReader)
        {
            // Read right after the base reader constructor, under the same key that WriteRaw
            // writes.
            transparency = inReader.ReadByte("Transparency");
        }
        #endregion

        #region Public methods
        public override string ToString()
        {
            return GetType().Name;
        }
        public override bool Equals(object obj)
        {
            return Equals(obj as EditTransparencyMacroAction);
        }
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        #region Protected methods
        /// <summary>
        /// Found by name through the KnownType attribute; it returns every type in the
        /// application's known-object factory.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion

        #region Implementation of IEquatable    <EditTransparencyMacroAction>
        public bool Equals(EditTransparencyMacroAction other)
        {
            if (other is null) return false;

            // Different values end the comparison at once: for example, 128 against 255 gives
            // false without consulting the base.
            if (transparency != other.transparency) return false;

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
            // Produces an action with transparency 255 and no scene object.
            return () => { return new EditTransparencyMacroAction(); };
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (IReader reader) => { return new EditTransparencyMacroAction(reader); };
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(EditTransparencyMacroAction) };
        }
        #endregion

        #region Implementation of ICloneable
        public override object Clone()
        {
            return new EditTransparencyMacroAction(this);
        }
        #endregion

        #region Implementation of ICopyable
        public override object Copy(CopyingInfos inInfos)
        {
            return new EditTransparencyMacroAction(this, inInfos);
        }
        #endregion
        #region Overriden methods
        /// <summary>
        /// Writes the base data first, then the byte; ReadRaw mirrors this order.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long position = base.WriteRaw(inWriter);

            position += inWriter.WriteByte("Transparency", transparency);

            return position;
        }
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            transparency = inReader.ReadByte("Transparency");
        }
        #endregion
    }
}
