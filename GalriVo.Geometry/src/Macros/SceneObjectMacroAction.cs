/*
 * Base class for steps that capture a scene object's placement and display state when they are
 * built from it: its parent's identifier, layer, visibility, ghost flag and attribute flags. The
 * object itself is also passed on to IdentifiableMacroAction. Each property setter returns early
 * when it is given the current value. Serialization writes these fields after the base fields.
 * Reading treats data from before file version 1.0.6 as having no Attributes entry and uses
 * SceneObjectAttributes.None for it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Macros;
using GalriVo.Base.Parameters;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Macros
{
    [DataContract]
    [System.Runtime.Serialization.KnownType("GetKnownType")]
    public abstract class SceneObjectMacroAction<TSceneObject> : IdentifiableMacroAction<TSceneObject>, ISceneObjectMacroAction, System.IEquatable<SceneObjectMacroAction<TSceneObject>>
        where TSceneObject : class, ISceneObject
    {
        /// <summary>
        /// Guid.Empty when the captured object had no parent. Otherwise it holds the parent's
        /// Identifier.
        /// </summary>
        private System.Guid parentIdentifier;
        private int layer;
        private bool isVisible;
        private bool isGhost;
        private SceneObjectAttributes attributes;

        [DataMember]
        public System.Guid ParentIdentifier
        {
            get => parentIdentifier;
            set
            {
                // The setter does nothing else, so this check only skips writing the same value
                // again. The other setters follow the same pattern.
                if (parentIdentifier == value)
                {
                    return;
                }

                parentIdentifier = value;

            }
        }

        [DataMember]
        public int Layer
        {
            get => layer;
            set
            {
                if (layer == value)
                {
                    return;
                }

                layer = value;

            }
        }

        [DataMember]
        public bool IsVisible
        {
            get => isVisible;
            set
            {
                if (isVisible == value)
                {
                    return;
                }

                isVisible = value;

            }
        }

        [DataMember]
        public bool IsGhost
        {
            get => isGhost;
            set
            {
                if (isGhost == value)
                {
                    return;
                }

                isGhost = value;

            }
        }

        [DataMember]
        public SceneObjectAttributes Attributes
        {
            get => attributes;
            set
            {
                // An enum comparison, so any different combination of flags counts as a change.
                if (attributes == value)
                {
                    return;
                }

                attributes = value;
            }
        }

        protected SceneObjectMacroAction() : base()
        {
        }

        protected SceneObjectMacroAction(TSceneObject inSceneObject) : base(inSceneObject)
        {
            // Parent may be null, and Guid.Empty is stored in that case.
            parentIdentifier = inSceneObject.Parent != null ? inSceneObject.Parent.Identifier : System.Guid.Empty;
            layer = inSceneObject.Layer;
            isVisible = inSceneObject.IsVisible;
            isGhost = inSceneObject.IsGhost;
            // The enum value is copied, so later changes to the object's attributes do not change
            // what the step holds.
            attributes = inSceneObject.Attributes;
        }

        protected SceneObjectMacroAction(IReader inReader) : base(inReader)
        {
            parentIdentifier = inReader.ReadGuid("ParentIdentifier");
            layer = inReader.ReadInt("Layer");
            isVisible = inReader.ReadBool("IsVisible");
            isGhost = inReader.ReadBool("IsGhost");

            // A file saved at 1.0.5 is before 1.0.6, so nothing is read and attributes becomes
            // None. From 1.0.6 on, the stored int is read and cast to the enum.
            if (inReader.FileVersion.IsBefore(1, 0, 6))
            {
                attributes = SceneObjectAttributes.None;
            }
            else
            {
                attributes = (SceneObjectAttributes)inReader.ReadEnumAsInt("Attributes");
            }
        }

        protected SceneObjectMacroAction(SceneObjectMacroAction<TSceneObject> inSceneObjectMacroAction) : this(inSceneObjectMacroAction, null)
        {
        }

        /// <summary>
        /// Copies all five captured fields. inInfos is passed only to the base constructor.
        /// </summary>
        protected SceneObjectMacroAction(SceneObjectMacroAction<TSceneObject> inSceneObjectMacroAction, CopyingInfos inInfos) : base(inSceneObjectMacroAction, inInfos)
        {
            parentIdentifier = inSceneObjectMacroAction.parentIdentifier;
            layer = inSceneObjectMacroAction.Layer;
            isVisible = inSceneObjectMacroAction.IsVisible;
            isGhost = inSceneObjectMacroAction.IsGhost;
            attributes = inSceneObjectMacroAction.Attributes;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SceneObjectMacroAction<TSceneObject>);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Compares the five fields declared here in order: parent, layer, visibility, ghost flag,
        /// attributes. It returns false at the first one that differs.
        /// </summary>
        public bool Equals(SceneObjectMacroAction<TSceneObject> other)
        {
            if (other == null)
            {
                return false;
            }

            if (parentIdentifier != other.parentIdentifier)
            {
                return false;
            }

            if (layer != other.layer)
            {
                return false;
            }

            if (isVisible != other.isVisible)
            {
                return false;
            }
            
            if (isGhost != other.isGhost)
            {
                return false;
            }

            if (attributes != other.attributes)
            {
                return false;
            }

            return true;
        }

        [Preserve]
        private static IEnumerable<System.Type> GetKnownType()
        {
            // Supplies the KnownType attribute with every type from the current application's
            // known-object factory, for data contract serialization of derived steps.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            long writtenSize = 0;

            // The base fields must come first, because ReadRaw and the reader constructor call the
            // base reader before reading these names.
            writtenSize += base.WriteRaw(inWriter);

            writtenSize += inWriter.WriteGuid("ParentIdentifier", ref parentIdentifier);
            writtenSize += inWriter.WriteInt("Layer", layer);
            writtenSize += inWriter.WriteBool("IsVisible", isVisible);
            writtenSize += inWriter.WriteBool("IsGhost", isGhost);
            // Attributes is always written, as an int. The version check applies only when
            // reading, so new data always carries this entry.
            writtenSize += inWriter.WriteEnumAsInt<SceneObjectAttributes>("Attributes", (int)attributes);

            return writtenSize;
        }

        protected override void ReadRaw(IReader inReader)
        {
            // Repeats the reader constructor's steps on an existing instance, including the
            // fallback to None for data from before 1.0.6.
            base.ReadRaw(inReader);

            parentIdentifier = inReader.ReadGuid("ParentIdentifier");
            layer = inReader.ReadInt("Layer");
            isVisible = inReader.ReadBool("IsVisible");
            isGhost = inReader.ReadBool("IsGhost");

            if (inReader.FileVersion.IsBefore(1, 0, 6))
            {
                attributes = SceneObjectAttributes.None;
            }
            else
            {
                attributes = (SceneObjectAttributes)inReader.ReadEnumAsInt("Attributes");
            }
        }
    }
}
