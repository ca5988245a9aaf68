/*
 * Base class for steps that refer to their target scene object only by its Guid identifier. The
 * identifier is taken from the object when the step is built. Derived steps add their own fields
 * and chain to these constructors and to Equals, WriteRaw and ReadRaw. The identifier is written
 * right after MacroAction's fields, and it is read back at the same point by either the reader
 * constructor or ReadRaw.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.Macros
{
    [DataContract]
    [System.Runtime.Serialization.KnownType("GetKnownType")]
    public abstract class SceneObjectIdentifierMacroAction<TSceneObject> : MacroAction, System.IEquatable<SceneObjectIdentifierMacroAction<TSceneObject>>
        where TSceneObject : class, ISceneObject
    {
        /// <summary>
        /// Guid.Empty after the parameterless constructor. Otherwise it holds the Identifier of the
        /// object passed in, or a value that was read or copied.
        /// </summary>
        private System.Guid sceneObjectIdentifier;

        public System.Guid SceneObjectIdentifier
        {
            get { return sceneObjectIdentifier; }
            set { sceneObjectIdentifier = value; }
        }

        protected SceneObjectIdentifierMacroAction() : base()
        {
        }

        protected SceneObjectIdentifierMacroAction(TSceneObject inSceneObject)
        {
            // Only the identifier is kept, so the step holds no reference to the object.
            // inSceneObject must not be null, because it is dereferenced here.
            sceneObjectIdentifier = inSceneObject.Identifier;
        }

        protected SceneObjectIdentifierMacroAction(IReader inReader) : base(inReader)
        {
            sceneObjectIdentifier = inReader.ReadGuid("SceneObjectIdentifier");
        }

        protected SceneObjectIdentifierMacroAction(SceneObjectIdentifierMacroAction<TSceneObject> inSceneObjectMacroAction) : this(inSceneObjectMacroAction, null)
        {
        }

        /// <summary>
        /// The one-argument copy constructor reaches this with a null inInfos, which is passed to
        /// MacroAction unchanged.
        /// </summary>
        protected SceneObjectIdentifierMacroAction(SceneObjectIdentifierMacroAction<TSceneObject> inSceneObjectMacroAction, CopyingInfos inInfos) : base(inSceneObjectMacroAction, inInfos)
        {
            sceneObjectIdentifier = inSceneObjectMacroAction.sceneObjectIdentifier;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SceneObjectIdentifierMacroAction<TSceneObject>);
        }

        public override int GetHashCode()
        {
            // Hash of the identifier, the only field Equals compares, so equal steps share a hash
            // code.
            return sceneObjectIdentifier.GetHashCode();
        }

        /// <summary>
        /// Equality rests on the identifier alone, because no MacroAction field is compared here.
        /// Two steps aimed at the same scene object are equal at this level, and derived classes
        /// add their own checks before calling this one.
        /// </summary>
        public bool Equals(SceneObjectIdentifierMacroAction<TSceneObject> other)
        {
            if (other == null)
            {
                return false;
            }

            if (sceneObjectIdentifier != other.sceneObjectIdentifier)
            {
                return false;
            }

            return true;
        }

        [Preserve]
        private static IEnumerable<System.Type> GetKnownType()
        {
            // Feeds the KnownType attribute with every type the current application's known-object
            // factory lists, so derived steps can pass through data contract serialization.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            long writtenSize = 0;

            writtenSize += base.WriteRaw(inWriter);
            // Written after MacroAction's fields. ReadRaw and the reader constructor read
            // "SceneObjectIdentifier" at the same position.
            writtenSize += inWriter.WriteGuid("SceneObjectIdentifier", ref sceneObjectIdentifier);

            return writtenSize;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            // Overwrites the identifier of an existing instance after the base fields have been
            // read.
            sceneObjectIdentifier = inReader.ReadGuid("SceneObjectIdentifier");
        }
    }
}
