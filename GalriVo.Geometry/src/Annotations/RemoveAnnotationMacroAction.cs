using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Annotations
{
    /// <summary>
    /// Records removal of an annotation; it holds nothing but the identifier of the removed
    /// annotation kept by the base class.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public sealed class RemoveAnnotationMacroAction : SceneObjectIdentifierMacroAction<IAnnotation>, IEquatable<RemoveAnnotationMacroAction>
    {
        /// <summary>
        /// Fixed identity of this action type for the known-object factory; saved actions are
        /// matched to this class by it.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("E1B2BABE-9B3D-45E8-9C1B-034F8BE14E26");

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveAnnotationMacroAction"/> class.
        /// </summary>
        public RemoveAnnotationMacroAction()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveAnnotationMacroAction"/> class.
        /// </summary>
        public RemoveAnnotationMacroAction(IAnnotation inAnnotation)
            : base(inAnnotation)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveAnnotationMacroAction"/> class.
        /// </summary>
        private RemoveAnnotationMacroAction(IReader inReader)
            : base(inReader)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveAnnotationMacroAction"/> class.
        /// </summary>
        public RemoveAnnotationMacroAction(RemoveAnnotationMacroAction inRemoveAnnotationMacroAction)
            : this(inRemoveAnnotationMacroAction, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveAnnotationMacroAction"/> class.
        /// </summary>
        public RemoveAnnotationMacroAction(RemoveAnnotationMacroAction inRemoveAnnotationMacroAction, CopyingInfos inInfos)
            : base(inRemoveAnnotationMacroAction, inInfos)
        {
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return nameof(RemoveAnnotationMacroAction);
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as RemoveAnnotationMacroAction);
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
        /// Gets the referenced items.
        /// </summary>
        /// <returns></returns>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // Adds no items of its own; it only passes on what the base class references.
            foreach (IEditable editable in base.GetReferencedItems())
                yield return editable;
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
        public bool Equals(RemoveAnnotationMacroAction other)
        {
            if (other == null)
                return false;

            // Two removals are equal when the base state, such as the annotation identifier, is
            // equal.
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
                return new RemoveAnnotationMacroAction();
            };
        }

        /// <summary>
        /// Gets the delegate to instanciate the type with reader.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate (IReader reader)
            {
                return new RemoveAnnotationMacroAction(reader);
            };
        }

        /// <summary>
        /// Gets the know types.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(RemoveAnnotationMacroAction) };
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        public override object Clone()
        {
            return new RemoveAnnotationMacroAction(this);
        }

        /// <summary>
        /// Copies the specified in infos.
        /// </summary>
        public override object Copy(CopyingInfos inInfos)
        {
            return new RemoveAnnotationMacroAction(this, inInfos);
        }
    }
}
