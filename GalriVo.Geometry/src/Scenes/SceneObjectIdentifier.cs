/*
 * Identifies a scene object for data-contract serialization and for known-object creation.
 * Identity comes entirely from the base IdentifiableIdentifier. This class adds a fixed type
 * identifier, delegates that create an instance either empty or from a reader, cloning through the
 * copy constructor, and equality that accepts only another SceneObjectIdentifier.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Geometry.Scenes {
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class SceneObjectIdentifier : IdentifiableIdentifier, IEquatable<SceneObjectIdentifier> {
        // Members
        private static readonly Guid TypeIdentifier = new Guid("4E7A2387-422F-4BBA-A33C-35162F82F30E");

        // Constructor
        public SceneObjectIdentifier() : base() {
        }
        public SceneObjectIdentifier(ISceneObject inSceneObject) : base(inSceneObject) {
        }
        /// <summary>
        /// Private, so an instance is built from an IReader only through the delegate that
        /// GetInstanciateWithReaderKnownObjectDelegate returns.
        /// </summary>
        private SceneObjectIdentifier(IReader inReader) : base(inReader) { }
        public SceneObjectIdentifier(SceneObjectIdentifier inSceneObjectIdentifier) : base(inSceneObjectIdentifier) {
        }

        // Methods
        public override string ToString() {
            // Produces SceneObjectIdentifier=[...] with the base Identifier inside the brackets.
            return  string.Format("{0}=[{1}]", "SceneObjectIdentifier", Identifier);
        }
        public override bool Equals(object obj) {
            // The as-cast turns null, and any object that is not a SceneObjectIdentifier, into
            // null, which the typed Equals rejects with false.
            return Equals(obj as SceneObjectIdentifier);
        }
        public override int GetHashCode() {
            // Hashes through the base, matching Equals, which defers to the base comparison.
            return base.GetHashCode();
        }
        /// <summary>
        /// Nothing in this class calls it directly; the KnownType attribute names it by string, and
        /// it returns whatever the current application context's known-object factory yields from
        /// GetAll.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType() {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        public override Guid GetTypeIdentifier() {
            return TypeIdentifier;
        }
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() {
            return new InstanciateKnownObjectDelegate(() => {
                return new SceneObjectIdentifier();
            });
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() {
            return new InstanciateWithReaderKnownObjectDelegate((IReader reader) => {
                return new SceneObjectIdentifier(reader);
            });
        }
        public override Type[] GetKnownTypes() {
            return new Type[] {
                typeof(SceneObjectIdentifier)
            };
        }
        public bool Equals(SceneObjectIdentifier other) {
            if (other == null) {
                return false;
            }
            return base.Equals(other);
        }
        public override object Clone() {
            return new SceneObjectIdentifier(this);
        }
    }
}
