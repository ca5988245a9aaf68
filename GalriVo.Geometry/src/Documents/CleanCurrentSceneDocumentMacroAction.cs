using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using System.Resources;

using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Macros;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;



namespace GalriVo.Geometry.Documents
{
    /// <summary>
    /// A macro action for cleaning the current scene's document.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class CleanCurrentSceneDocumentMacroAction : MacroAction, IEquatable<CleanCurrentSceneDocumentMacroAction>
    {

        /// <summary>
        /// Stored with saved macros to recognise this type on reload, so changing it stops existing
        /// saved steps from being recreated as this class.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("7867B0FA-ABFE-40C7-A6F9-387F85CCD146");

        #region Constructors

        /// <summary>
        /// Create a new default instance of an CleanCurrentSceneDocumentMacroAction.
        /// </summary>
        public CleanCurrentSceneDocumentMacroAction() : base()
        {

        }

        /// <summary>
        /// Create an instance of CleanCurrentSceneDocumentMacroAction given a reader.
        /// </summary>
        /// <param name="inReader">The reader used for serialization.</param>
        private CleanCurrentSceneDocumentMacroAction(IReader inReader) : base(inReader)
        {

        }

        /// <summary>
        /// Creates a duplicate instance of an CleanCurrentSceneDocumentMacroAction given an item to duplicate.
        /// </summary>
        /// <param name="inCleanCurrentSceneDocumentMacroAction">The CleanCurrentSceneDocumentMacroAction to duplicate.</param>
        public CleanCurrentSceneDocumentMacroAction(CleanCurrentSceneDocumentMacroAction inCleanCurrentSceneDocumentMacroAction) : this(inCleanCurrentSceneDocumentMacroAction, null)
        {

        }

        /// <summary>
        /// Creates a copied instance of an CleanCurrentSceneDocumentMacroAction given an item to copy and the CopyingInfos for determining copy actions.
        /// </summary>
        /// <param name="inCleanCurrentSceneDocumentMacroAction">The CleanCurrentSceneDocumentMacroAction to copy.</param>
        /// <param name="inInfos">The CopyingInfos determining copy actions for this CleanCurrentSceneDocumentMacroAction.</param>
        public CleanCurrentSceneDocumentMacroAction(CleanCurrentSceneDocumentMacroAction inCleanCurrentSceneDocumentMacroAction, CopyingInfos inInfos) : base(inCleanCurrentSceneDocumentMacroAction, inInfos)
        {

        }

        #endregion

        #region Component Copying Functions

        /// <summary>
        /// Creates a string representation of this CleanCurrentSceneDocumentMacroAction.
        /// </summary>
        /// <returns>A string representing this CleanCurrentSceneDocumentMacroAction.</returns>
        public override string ToString()
        {
            // A fixed name with no instance data in it, because this class carries no state of its
            // own.
            return "CleanCurrentSceneDocumentMacroAction";
        }

        #endregion

        #region Object Overrides

        /// <summary>
        /// Determines whether the specified System.Object is equal to the current System.Object.
        /// </summary>
        /// <param name="obj">The CleanCurrentSceneDocumentMacroAction to compare for equality.</param>
        /// <returns>True if the objects are equal.</returns>
        public override bool Equals(object obj)
        {
            // The "as" cast gives null for any other type, so such objects compare unequal through
            // the typed overload.
            return this.Equals(obj as CleanCurrentSceneDocumentMacroAction);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current System.Object.</returns>
        public override int GetHashCode()
        {
            // The hash comes from object identity, not from any field, so it stays fixed for the
            // life of the instance.
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // The KnownType attribute names this method as a string, so renaming it breaks data
            // contract serialization without a compile error. Preserve keeps it because it is
            // reached only by reflection. It needs ApplicationContext.Current to be set whenever
            // the serializer resolves types.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Defines equality for this object given another of the same type.
        /// </summary>
        /// <param name="other">The object of same type to test for equality to this.</param>
        /// <returns>True if equal in value.</returns>
        public bool Equals(CleanCurrentSceneDocumentMacroAction other)
        {
            // Null is never equal. Otherwise only base state is compared, since this class adds no
            // fields of its own.
            if (other == null)
            {
                return false;
            }
            return base.Equals(other);
        }

        /// <summary>
        /// Returns the type identifier for this macro action.
        /// </summary>
        /// <returns>The type identifier.</returns>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Returns the delegate used to instantiate this macro action.
        /// </summary>
        /// <returns>The instantiation delegate.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Lets the object factory build a default instance without reflection on constructors.
            return delegate ()
            {
                return new CleanCurrentSceneDocumentMacroAction();
            };
        }

        /// <summary>
        /// Returns the delegate used to instantiate this macro action with a reader.
        /// </summary>
        /// <returns>The instantiation delegate.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // This is the only way outside the class to reach the private reader constructor,
            // which restores base state from saved data.
            return delegate (IReader reader)
            {
                return new CleanCurrentSceneDocumentMacroAction(reader);
            };
        }

        /// <summary>
        /// Returns a list of all known types associated with this macro action.
        /// </summary>
        /// <returns>A list of all known types.</returns>
        public override Type[] GetKnownTypes()
        {
            // Only this type is listed here, while the serializer's known-type list comes from the
            // whole factory.
            return new Type[] { typeof(CleanCurrentSceneDocumentMacroAction) };
        }

        /// <summary>
        /// Creates a duplicate instance of this macro action.
        /// </summary>
        /// <returns>The duplicate instance.</returns>
        public override object Clone()
        {
            // Clone goes through the copy constructor with null CopyingInfos, so how null is
            // handled is left to the base.
            return new CleanCurrentSceneDocumentMacroAction(this);
        }

        /// <summary>
        /// Creates a copied instance of this macro action.
        /// </summary>
        /// <param name="inInfos">The CopyingInfos to use in deciding how to copy.</param>
        /// <returns>The copied instance.</returns>
        public override object Copy(CopyingInfos inInfos)
        {
            // hijack the constructor using the copyingInfos
            return new CleanCurrentSceneDocumentMacroAction(this, inInfos);
        }
    }
}
