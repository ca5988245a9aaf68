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
   /// Recorded action that adds a rigid group definition during macro replay; equality and copying
   /// defer to the identifier-based base class.
   /// </summary>
   [DataContract]
   [KnownType("GetKnownType")]
   public sealed class AddRigidGroupDefinitionMacroAction : SceneObjectIdentifierMacroAction<RigidGroupDefinition>, IEquatable<AddRigidGroupDefinitionMacroAction>
   {
      /// <summary>
      /// Stable type identifier used by the known-object factory; changing it would stop previously
      /// written actions from being recognised on read.
      /// </summary>
      private static readonly Guid TypeIdentifier = new Guid("4A741E78-1DB3-400B-8922-CD9606904365");


      #region Constructors
      /// <summary>
      /// Initializes a new instance of the class.
      /// </summary>
      public AddRigidGroupDefinitionMacroAction() { }

      /// <summary>
      /// Initializes a new instance of the class.
      /// </summary>
      /// <param name="inRigidGroupDefinition"></param>
      public AddRigidGroupDefinitionMacroAction(RigidGroupDefinition inRigidGroupDefinition) : base(inRigidGroupDefinition) { }

      /// <summary>
      /// Initializes a new instance of the class.
      /// </summary>
      /// <param name="inReader"></param>
      AddRigidGroupDefinitionMacroAction(IReader inReader) : base(inReader) { }

      /// <summary>
      /// Initializes a new instance of the class.
      /// </summary>
      /// <param name="inRigidGroupDefinition"></param>
      public AddRigidGroupDefinitionMacroAction(AddRigidGroupDefinitionMacroAction inRigidGroupDefinition)
         : this(inRigidGroupDefinition, null) { }

      /// <summary>
      /// Initializes a new instance of the class.
      /// </summary>
      /// <param name="inAddPositioningMacroAction"></param>
      /// <param name="inInfos"></param>
      public AddRigidGroupDefinitionMacroAction(
         AddRigidGroupDefinitionMacroAction inAddPositioningMacroAction, CopyingInfos inInfos)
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
         return "AddRigidGroupDefinitionMacroAction";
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
         return Equals(obj as AddRigidGroupDefinitionMacroAction);
      }

      /// <summary>
      /// Returns a hash code for this instance.
      /// </summary>
      /// <returns>
      /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
      /// </returns>
      public override int GetHashCode()
      {
         // Hash defers to the base state, matching Equals.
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
         // Known types are taken from the application's object factory, so
         // ApplicationContext.Current must be set before data contract serialization touches this
         // type.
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
      public bool Equals(AddRigidGroupDefinitionMacroAction other)
      {
         if (other == null)
         {
            return false;
         }

         // Only the base state is compared; this class adds no fields of its own.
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
                   // Parameterless factory used by the known-object factory to create an empty
                   // instance before reading.
                   return new AddRigidGroupDefinitionMacroAction();
                };
      }

      public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
      {
         return delegate(IReader reader)
                {
                   // Reader factory exposes the private reader constructor to deserialization.
                   return new AddRigidGroupDefinitionMacroAction(reader);
                };
      }

      public override Type[] GetKnownTypes()
      {
         return new Type[] { typeof(AddRigidGroupDefinitionMacroAction)} ;
      }

      public override object Clone()
      {
         // Clone passes a null CopyingInfos, so the base copy runs without reference remapping.
         return new AddRigidGroupDefinitionMacroAction(this);
      }

      public override object Copy(CopyingInfos inInfos)
      {
         return new AddRigidGroupDefinitionMacroAction(this, inInfos);
      }
      #endregion
   }
}
