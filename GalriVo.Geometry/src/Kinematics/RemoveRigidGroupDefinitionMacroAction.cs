using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Scenes;
using GalriVo.Base.Attributes;

namespace GalriVo.Geometry.Kinematics
{
   /// <summary>
   /// Recorded action that removes a rigid group definition during macro replay; it mirrors the add
   /// action and differs only in its type identifier.
   /// </summary>
   [DataContract]
   [KnownType("GetKnownType")]
   public sealed class RemoveRigidGroupDefinitionMacroAction : SceneObjectIdentifierMacroAction<RigidGroupDefinition>, IEquatable<RemoveRigidGroupDefinitionMacroAction>
   {
      /// <summary>
      /// Must stay distinct from the add action's identifier, otherwise reading could not tell
      /// removal from addition.
      /// </summary>
      private static readonly Guid TypeIdentifier = new Guid("65E31A85-0DCA-4AFB-999A-3257E19BDC57");


      #region Constructors
      /// <summary>
      /// Initializes a new instance of the class.
      /// </summary>
      public RemoveRigidGroupDefinitionMacroAction() { }

      /// <summary>
      /// Initializes a new instance of the class.
      /// </summary>
      /// <param name="inRigidGroupDefinition"></param>
      public RemoveRigidGroupDefinitionMacroAction(RigidGroupDefinition inRigidGroupDefinition) : base(inRigidGroupDefinition) { }

      /// <summary>
      /// Initializes a new instance of the class.
      /// </summary>
      /// <param name="inReader"></param>
      RemoveRigidGroupDefinitionMacroAction(IReader inReader) : base(inReader) { }

      /// <summary>
      /// Initializes a new instance of the class.
      /// </summary>
      /// <param name="inRigidGroupDefinition"></param>
      public RemoveRigidGroupDefinitionMacroAction(RemoveRigidGroupDefinitionMacroAction inRigidGroupDefinition)
         : this(inRigidGroupDefinition, null) { }

      /// <summary>
      /// Initializes a new instance of the class.
      /// </summary>
      /// <param name="inAddPositioningMacroAction"></param>
      /// <param name="inInfos"></param>
      public RemoveRigidGroupDefinitionMacroAction(
         RemoveRigidGroupDefinitionMacroAction inAddPositioningMacroAction, CopyingInfos inInfos)
         : base(inAddPositioningMacroAction, inInfos) { }
      #endregion
      #region Overrides of SceneObjectMacroAction
      /// <summary>
      /// Returns a string that represents the current object.
      /// </summary>
      /// <returns>
      /// A string that represents the current object.
      /// </returns>
      public override string ToString()
      {
         return "RemoveRigidGroupDefinitionMacroAction";
      }

      /// <summary>
      /// Determines whether the specified <see cref="T:System.Object" />, is equal to this instance.
      /// </summary>
      /// <param name="obj">The <see cref="T:System.Object" /> to compare with this instance.</param>
      /// <returns>
      /// <c>true</c> if the specified <see cref="T:System.Object" /> is equal to this instance; otherwise, <c>false</c>.
      /// </returns>
      public override bool Equals(object obj)
      {
         // A null or any other type falls through to the typed overload, which returns false.
         return Equals(obj as RemoveRigidGroupDefinitionMacroAction);
      }

      /// <summary>
      /// Returns a hash code for this instance.
      /// </summary>
      /// <returns>
      /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
      /// </returns>
      public override int GetHashCode()
      {
         // Hash follows the base state, matching what Equals compares.
         return base.GetHashCode();
      }

      /// <summary>
      /// Gets the items referenced by this instance
      /// </summary>
      /// <returns>
      /// </returns>
      protected override IEnumerable<IEditable> GetReferencedItems()
      {
         foreach (var item in base.GetReferencedItems())
         {
            yield return item;
         }
      }

      /// <summary>
      /// Gets the known types for data contract serialization.
      /// </summary>
      [Preserve]
      private static IEnumerable<Type> GetKnownType()
      {
         // Known types come from the application's object factory, so ApplicationContext.Current
         // must exist when serialization resolves them.
         return ApplicationContext.Current.KnownObjectFactory.GetAll();

      }
      #endregion

      /// <summary>
      /// Indicates whether the current object is equal to another object of the same type.
      /// </summary>
      /// <returns>
      /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
      /// </returns>
      /// <param name="other">An object to compare with this object.</param>
      public bool Equals(RemoveRigidGroupDefinitionMacroAction other)
      {
         if (other == null)
         {
            return false;
         }

         // Only the base state is compared; no extra fields are declared here.
         return base.Equals(other);
      }

      #region Overrides of SceneObjectMacroAction
      public override Guid GetTypeIdentifier()
      {
         return TypeIdentifier;
      }

      public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
      {
         return delegate
                {
                   return new RemoveRigidGroupDefinitionMacroAction();
                };
      }

      public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
      {
         return delegate(IReader reader)
                {
                   // Reader factory exposes the private reader constructor to deserialization.
                   return new RemoveRigidGroupDefinitionMacroAction(reader);
                };
      }

      public override Type[] GetKnownTypes()
      {
         return new Type[] { typeof(RemoveRigidGroupDefinitionMacroAction)} ;
      }

      public override object Clone()
      {
         // Clone copies with a null CopyingInfos, so references are not remapped.
         return new RemoveRigidGroupDefinitionMacroAction(this);
      }

      public override object Copy(CopyingInfos inInfos)
      {
         return new RemoveRigidGroupDefinitionMacroAction(this, inInfos);
      }
      #endregion
   }
}
