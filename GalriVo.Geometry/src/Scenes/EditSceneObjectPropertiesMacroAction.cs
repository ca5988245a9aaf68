/*
 * Records one macro step for a scene object: a set of attribute flags plus the identifier of the
 * layer the object sat in, while the object itself is named through the identifier held by the
 * base action. The values come from the public constructor, or from the reader constructor or
 * ReadRaw, which read them in the same order WriteRaw writes them. Copies and clones carry both
 * fields over unchanged. The known-object members expose a fixed type Guid and two factory
 * delegates, one building an empty instance and one reading it from a stream.
 */
namespace GalriVo.Geometry.Scenes
{
    using GalriVo.Base.Attributes;
    using GalriVo.Base.Context;
    using GalriVo.Base.Editables;
    using GalriVo.Base.RW.Serializers;
    using GalriVo.Base.Types;
    using GalriVo.Geometry.Layers;
    using GalriVo.Geometry.Macros;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;

    /// <summary>
    /// Macro step that stores the new attributes and layer of one scene object, which is found
    /// again on replay by its identifier.
    /// </summary>
    [DataContract, KnownType("GetKnownType")]
    public sealed class EditSceneObjectPropertiesMacroAction : SceneObjectIdentifierMacroAction<ISceneObject>, IEquatable<EditSceneObjectPropertiesMacroAction>
    {
        /// <summary>
        /// Returned by GetTypeIdentifier as this type's identity among known objects, so it is a
        /// constant rather than a per-run value.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("A8F4633A-01A4-46DF-82C4-9B09C2B1AFB1");

        /// <summary>
        /// Flag values for the object; the parameterless constructor starts them at None.
        /// </summary>
        private SceneObjectAttributes attributes;
        /// <summary>
        /// Guid.Empty stands for no layer; replay then leaves the object outside any layer.
        /// </summary>
        private Guid layerIdentifier;

        /// <summary>
        /// Marked as a data member, unlike LayerIdentifier, so data-contract output keeps the
        /// attributes but not the layer.
        /// </summary>
        [DataMember]
        public SceneObjectAttributes Attributes
        {
            get { return attributes; }
            set { attributes = value; }
        }

        /// <summary>
        /// Carries no DataMember attribute, so only the custom writer and reader keep it.
        /// </summary>
        public Guid LayerIdentifier
        {
            get { return layerIdentifier; }
            set { layerIdentifier = value; }
        }

        #region Constructor

        /// <summary>
        /// Used by the delegate from GetInstanciateKnownObjectDelegate; it starts with no
        /// attributes and no layer until a read or the setters fill them.
        /// </summary>
        public EditSceneObjectPropertiesMacroAction()
        {
            attributes = SceneObjectAttributes.None;
            layerIdentifier = Guid.Empty;
        }

        /// <summary>
        /// inSceneObject must not be null, because GetLayer is called on it directly.
        /// </summary>
        public EditSceneObjectPropertiesMacroAction(ISceneObject inSceneObject, SceneObjectAttributes inAttributes)
            : base(inSceneObject)
        {
            attributes = inAttributes;
            // GetLayer may return null; the ?. and ?? below turn that case into Guid.Empty instead
            // of throwing.
            Layer layer = inSceneObject.GetLayer();
            // Read at construction, so the action records whatever layer the object has at that
            // moment.
            layerIdentifier = layer?.Identifier ?? Guid.Empty;
        }

        /// <summary>
        /// The read order must match WriteRaw: base data, then Attributes, then LayerIdentifier.
        /// </summary>
        private EditSceneObjectPropertiesMacroAction(IReader inReader)
            : base(inReader)
        {
            // The enum is stored as an int and cast back, so any stored number becomes an enum
            // value, even one with no named member.
            attributes = (SceneObjectAttributes)inReader.ReadEnumAsInt("Attributes");
            layerIdentifier = inReader.ReadGuid("LayerIdentifier");
        }

        /// <summary>
        /// Passes null copying infos, so the base copies with no mapping.
        /// </summary>
        public EditSceneObjectPropertiesMacroAction(EditSceneObjectPropertiesMacroAction inChangePositioningFrameMacroAction)
            : this(inChangePositioningFrameMacroAction, null)
        { }

        /// <summary>
        /// Both fields are value types and are copied as is; only the base constructor receives the
        /// copying infos.
        /// </summary>
        public EditSceneObjectPropertiesMacroAction(EditSceneObjectPropertiesMacroAction inEditSceneObjectPropertiesMacroAction, CopyingInfos inInfos)
            : base(inEditSceneObjectPropertiesMacroAction, inInfos)
        {
            attributes = inEditSceneObjectPropertiesMacroAction.attributes;
            layerIdentifier = inEditSceneObjectPropertiesMacroAction.layerIdentifier;
        }

        #endregion Constructor

        #region Methods.Object

        /// <summary>
        /// Gives only the type name, so two actions with different attributes or layers print the
        /// same text.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}", GetType().Name);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as EditSceneObjectPropertiesMacroAction);
        }

        /// <summary>
        /// Identity hash while Equals compares values, so two equal actions can hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion Methods.Object

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #region Methods.IEquatable<EditSceneObjectPropertiesMacroAction>

        /// <summary>
        /// Cheap field checks come first, then the base comparison, so matching attributes and
        /// layer alone do not make two actions equal.
        /// </summary>
        public bool Equals(EditSceneObjectPropertiesMacroAction other)
        {
            if (other == null)
            {
                return false;
            }

            if (attributes != other.attributes)
            {
                return false;
            }
            if (layerIdentifier != other.layerIdentifier)
            {
                return false;
            }

            return base.Equals(other);
        }

        #endregion Methods.IEquatable<EditSceneObjectPropertiesMacroAction>

        #region Methods.IClonable

        /// <summary>
        /// Clone goes through the null-infos copy constructor.
        /// </summary>
        public override object Clone()
        {
            return new EditSceneObjectPropertiesMacroAction(this);
        }

        #endregion Methods.IClonable

        #region Methods.ICopiable

        /// <summary>
        /// Copy passes its infos to the base part only.
        /// </summary>
        public override object Copy(CopyingInfos inInfos)
        {
            return new EditSceneObjectPropertiesMacroAction(this, inInfos);
        }

        #endregion Methods.ICopiable

        #region Methods.IKnownObject

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new EditSceneObjectPropertiesMacroAction();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => new EditSceneObjectPropertiesMacroAction(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(EditSceneObjectPropertiesMacroAction) };
        }

        #endregion Methods.IKnownObject

        #region Methods.IWritableRaw

        /// <summary>
        /// The base data is written first and the returned byte count grows with each field.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long writingSize = base.WriteRaw(inWriter);
            // Written as an int, matching the ReadEnumAsInt calls in the reader constructor and
            // ReadRaw.
            writingSize += inWriter.WriteEnumAsInt<SceneObjectAttributes>("Attributes", (int)attributes);
            writingSize += inWriter.WriteGuid("LayerIdentifier", ref layerIdentifier);
            return writingSize;
        }

        #endregion Methods.IWritableRaw

        #region Methods.IReadableRaw

        /// <summary>
        /// Rereads an existing instance in the same order as the reader constructor: base data,
        /// Attributes, then LayerIdentifier.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            attributes = (SceneObjectAttributes)inReader.ReadEnumAsInt("Attributes");
            layerIdentifier = inReader.ReadGuid("LayerIdentifier");
        }

        #endregion Methods.IReadableRaw
    }
}
