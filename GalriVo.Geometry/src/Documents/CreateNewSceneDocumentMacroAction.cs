using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Macros;
using GalriVo.Base.Types;
using GalriVo.Base.RW.Serializers;
using CacheResources = GalriVo.Geometry.Properties.Resources;
using GalriVo.Base.Editables;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;

namespace GalriVo.Geometry.Documents
{
    /// <summary>
    /// Macro action for creating a new scene document
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class CreateNewSceneDocumentMacroAction : MacroAction, IEquatable<CreateNewSceneDocumentMacroAction>
    {
        /// <summary>
        /// Fixed identifier returned by GetTypeIdentifier; changing it breaks recognition of
        /// previously stored actions of this type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("7700CE08-A37F-42EB-859F-F95DEC539B92");

        #region Creator
        /// <summary>
        /// Constructor by default
        /// </summary>
        public CreateNewSceneDocumentMacroAction()
            : base()
        {
        }

        /// <summary>
        /// Constructor with GalriVo.Base.RW.Serializers.IReader
        /// </summary>
        /// <param name="inReader"></param>
        private CreateNewSceneDocumentMacroAction(IReader inReader)
            : base(inReader)
        {
        }

        /// <summary>
        /// Constructor by copy
        /// </summary>
        /// <param name="inCreateNewSceneDocumentMacroAction"></param>
        public CreateNewSceneDocumentMacroAction(CreateNewSceneDocumentMacroAction inCreateNewSceneDocumentMacroAction)
            : this(inCreateNewSceneDocumentMacroAction, null)
        { }

        /// <summary>
        /// Constructor by copy
        /// </summary>
        /// <param name="inCreateNewSceneDocumentMacroAction"></param>
        /// <param name="inInfos"></param>
        public CreateNewSceneDocumentMacroAction(CreateNewSceneDocumentMacroAction inCreateNewSceneDocumentMacroAction, CopyingInfos inInfos)
            : base(inCreateNewSceneDocumentMacroAction, inInfos)
        {
        }
        #endregion

        #region Object functions
        /// <summary>
        /// Write the type of this in string
        /// </summary>
        /// <returns>The name of the type</returns>
        public override string ToString()
        {
            // Always the same text, because the action carries no state of its own to show.
            return string.Format("CreateNewSceneDocumentMacroAction");
        }

        /// <summary>
        /// Does equal
        /// </summary>
        /// <param name="obj">The other</param>
        /// <returns>True if they are equal, False if not</returns>
        public override bool Equals(object obj)
        {
            // A null or different type becomes null and goes to the typed overload, which returns
            // false.
            return this.Equals(obj as CreateNewSceneDocumentMacroAction);
        }

        /// <summary>
        /// Get the hashcode
        /// </summary>
        /// <returns>The hashcode</returns>
        public override int GetHashCode()
        {
            // Identity hash, so two actions that are Equal still hash apart; use them as
            // dictionary keys only by reference.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Keeps the method from being stripped, since it is found only by name through the
        /// KnownType attribute.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Every type known to the factory is offered to the serializer, so any registered
            // object can appear in the graph.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion

        #region IEquatable<CreateNewSceneDocumentMacroAction> Members
        /// <summary>
        /// Does equal
        /// </summary>
        /// <param name="other">The other</param>
        /// <returns>True if they are equal, False if not</returns>
        public bool Equals(CreateNewSceneDocumentMacroAction other)
        {
            if (other == null) { return false; }
            // With no fields of its own, equality comes down to the base action alone.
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
            // Factory for a blank instance; the base state is filled in later.
            return delegate { return new CreateNewSceneDocumentMacroAction(); };
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Builds the instance from a reader through the private constructor, which only the
            // base reads from.
            return delegate(IReader reader) { return new CreateNewSceneDocumentMacroAction(reader); };
        }
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(CreateNewSceneDocumentMacroAction) };
        }
        #region ICloneable Members
        public override object Clone()
        {
            // Clone is a copy with null copying infos.
            return new CreateNewSceneDocumentMacroAction(this);
        }
        #endregion

        #region ICopying Members
        public override object Copy(CopyingInfos inInfos)
        {
            return new CreateNewSceneDocumentMacroAction(this, inInfos);
        }
        #endregion
    }
}
