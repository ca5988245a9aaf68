using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Scenes;
using GalriVo.Base.Attributes;

namespace GalriVo.Geometry.Kinematics
{
   /// <summary>
   /// Scene object grouping assembly references that move as one rigid body, with a display
   /// position and a fixed flag.
   /// </summary>
   [DataContract]
   [KnownType("GetKnownType")]
   public class RigidGroupDefinition : SceneObject, IEquatable<RigidGroupDefinition>
   {
      /// <summary>
      /// Stable identifier written with serialized data; changing it breaks reading existing
      /// documents.
      /// </summary>
      private static readonly Guid TypeIdentifier = new Guid("E965B6DE-6734-4A8C-B795-66E306B5A311");
      private List<IAssemblyReference> assemblyList;
      private Point displayPosition;
      private bool isFixed;

      public static string LocalizedClassName
      {
         get
         {
             return Properties.Resources.RigidGroupDefinition_RigidGroupDefinition;
         }
      }

      protected override string GetLocalizedName()
      {
         return LocalizedClassName;
      }

        protected override string GetImageResourceName()
        {
            return "GalriVo.Geometry.Images.material";
        }

      protected override Assembly GetResourceAssembly()
      {
         return GetType().GetTypeInfo().Assembly;
      }

      [IgnoreEntityFramework]
      [IgnoreDataMember]
      public List<IAssemblyReference> AssemblyList
      {
         get
         {
            return assemblyList;
         }
         set
         {
            // Public setter always records undo; use SetAssemblyList with false or
            // SetAssemblyListRaw to bypass it.
            SetAssemblyList(value, true);
         }
      }

      public void SetAssemblyList(List<IAssemblyReference> inValue, bool inManageUndoRedo)
      {
         // SetReferences maintains back-references on old and new lists, so the field is assigned
         // only through the callback.
         this.SetReferences(assemblyList, inValue,
                            delegate(List<IAssemblyReference> v)
                            {
                               assemblyList = v;
                               OnPropertyChanged("AssemblyList", PropertyModifications.Value);
                            }, "AssemblyList", PropertyModifications.Value, inManageUndoRedo);
      }

      /// <summary>
      /// Updates back-references but records no undo and raises no property change.
      /// </summary>
      public void SetAssemblyListRaw(List<IAssemblyReference> inValue)
      {
         this.ModifyBackReferencesRaw(assemblyList, inValue, "AssemblyList", PropertyModifications.Value);
         assemblyList = inValue;
      }

      [IgnoreEntityFramework]
      [IgnoreDataMember]
      public Point DisplayPosition
      {
         get
         {
            return displayPosition;
         }
         set
         {
            SetDisplayPosition(value, true);
         }
      }

      public void SetDisplayPosition(Point inValue, bool inManageUndoRedo)
      {
         this.SetPoint(displayPosition, inValue,
                            delegate(Point v)
                            {
                               displayPosition = v;
                               OnPropertyChanged("DisplayPosition", PropertyModifications.Value);
                            }, "DisplayPosition", inManageUndoRedo);
      }

      /// <summary>
      /// Gets or sets whether the group is fixed.
      /// </summary>
      [DataMember]
      public bool IsFixed
      {
         get
         {
            return isFixed;
         }
         set
         {
            // The setter always records undo; SetFixedRaw assigns without undo or notification.
            this.SetValue(isFixed, value, delegate (bool v)
                                        {
                                           isFixed = v;
                                           OnPropertyChanged("IsFixed", PropertyModifications.Value);
                                        }, "IsFixed", true);
         }
      }

      public void SetFixedRaw(bool inValue)
      {
         // Bypasses undo and change notification; callers must raise them if needed.
         isFixed = inValue;
      }
      #region Constructors
      /// <summary>
      /// Initializes a new instance of the class.
      /// </summary>
      public RigidGroupDefinition()
      {
         assemblyList = new List<IAssemblyReference>();
         displayPosition = Point.P0;
         isFixed = false;
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="RigidGroupDefinition"/> class.
      /// </summary>
      /// <param name="inRigidGroupDefinition">RigidGroup to clone.</param>
      protected RigidGroupDefinition(RigidGroupDefinition inRigidGroupDefinition)
         : this(inRigidGroupDefinition, null)
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="RigidGroupDefinition"/> class.
      /// </summary>
      /// <param name="inReader">The in reader.</param>
      protected RigidGroupDefinition(IReader inReader)
         : base(inReader)
      {
         // Must read in the same order WriteRaw writes: references, position, fixed flag.
         assemblyList =
            inReader.ReadReferences<IAssemblyReference>("AssemblyList", this, PropertyModifications.Value);
         displayPosition.Read(inReader);
         isFixed = inReader.ReadBool("IsFixed");
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="RigidGroupDefinition"/> class.
      /// </summary>
      /// <param name="inRigidGroupDefinition">RigidGroup to clone.</param>
      /// <param name="inInfos">The in infos.</param>
      protected RigidGroupDefinition(RigidGroupDefinition inRigidGroupDefinition, CopyingInfos inInfos)
         : base(inRigidGroupDefinition, inInfos)
      {
         displayPosition = inRigidGroupDefinition.displayPosition;
         isFixed = inRigidGroupDefinition.isFixed;
         // With copy infos, references are remapped to the copied targets; without them the new
         // list shares the same reference objects.
         if (inInfos != null)
         {
            assemblyList = inRigidGroupDefinition.assemblyList != null
                              ? inInfos.CopyReferences(inRigidGroupDefinition.assemblyList)
                              : null;
         }
         else
         {
            assemblyList = inRigidGroupDefinition.assemblyList != null
                              ? new List<IAssemblyReference>(inRigidGroupDefinition.assemblyList)
                              : null;
         }
      }

      protected RigidGroupDefinition(IDocument inDocument, IRigidGroupDefinitionMacroAction inMacroAction)
         : base(inDocument, inMacroAction)
      {
         // Rebuilds references from identifiers recorded in a macro action.
         var tmpAssemblies = inMacroAction.AssemblyIdentifiers;
         if (tmpAssemblies != null)
         {
            var assemblies = new List<IAssemblyReference>(tmpAssemblies.Count);
            foreach (var assemblyIdentifier in tmpAssemblies)
            {
               IAssemblyReference assembly;
               // Identifiers that cannot be resolved in the document are silently dropped, so the
               // group may end up with fewer members than recorded.
               if (assemblyIdentifier.TryCreateReference(inDocument, out assembly))
               {
                  assemblies.Add(assembly);
               }
            }

            assemblyList = assemblies;
         }
         else
         {
            // Goes through the property setter, so clearing is recorded for undo, unlike the
            // assignment above.
            AssemblyList = null;
         }
         // Sets the position without undo management, like the fixed flag below.
         SetDisplayPosition(inMacroAction.DisplayPosition, false);
         isFixed = inMacroAction.IsFixed;
      }
      #endregion

      /// <summary>
      /// Determines whether the specified <see cref="T:System.Object" />, is equal to this instance.
      /// </summary>
      /// <param name="obj">The <see cref="T:System.Object" /> to compare with this instance.</param>
      /// <returns>
      /// <c>true</c> if the specified <see cref="T:System.Object" /> is equal to this instance; otherwise, <c>false</c>.
      /// </returns>
      public override bool Equals(object obj)
      {
         return Equals(obj as RigidGroupDefinition);
      }

      /// <summary>
      /// Returns a hash code for this instance.
      /// </summary>
      /// <returns>
      /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
      /// </returns>
      public override int GetHashCode()
      {
         // Identity-based hash while Equals compares contents; equal groups usually hash
         // differently.
         return RuntimeHelpers.GetHashCode(this);
      }

      public void AddAssembly(IAssemblyReference inAssembly)
      {
         var returnValue = false;
         var undoRedoManager = UndoRedoManager;
         if (undoRedoManager != null)
         {
            // Only the caller that opened the list action closes it, so nested calls merge into an
            // outer undo step.
            returnValue = undoRedoManager.OpenListAction();
         }
         if (assemblyList == null)
         {
            // A null list is recreated on first insertion without undo.
            assemblyList = new List<IAssemblyReference>();
         }
         // Appends at the end; duplicates are not rejected.
         InsertByReference(assemblyList, assemblyList.Count, inAssembly, null, "AssemblyList",
                           PropertyModifications.Value, true);
         if (returnValue)
         {
            undoRedoManager.CloseListAction();
         }
      }

      public bool RemoveAssembly(IAssemblyReference inAssembly)
      {
         if (assemblyList == null)
         {
            return false;
         }
         // Matches by reference identity and removes the last occurrence, so one call removes one
         // duplicate.
         var index = assemblyList.FindLastIndex(e => ReferenceEquals(e, inAssembly));
         if (index == -1)
         {
            return false;
         }
         var returnValue = false;
         var undoRedoManager = UndoRedoManager;
         if (undoRedoManager != null)
         {
            returnValue = undoRedoManager.OpenListAction();
         }
         RemoveAtByReference(assemblyList, index, null, "AssemblyList",
                             PropertyModifications.Value, true);
         if (returnValue)
         {
            undoRedoManager.CloseListAction();
         }
         return true;
      }

      public bool Contains(IAssembly inAssembly)
      {
         if (assemblyList == null)
         {
            return false;
         }
         foreach (var item in assemblyList)
         {
            // Compares the referenced assembly by identity, not the reference wrapper.
            if (ReferenceEquals(item.Assembly, inAssembly))
            {
               return true;
            }
         }
         return false;
      }
      #region Overrides of EditableGeometryPosition
      /// <summary>
      /// Unreferences this instance.
      /// </summary>
      /// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
      public override void Unreference(bool inManageUndoRedo)
      {
         // References are cleared before the base unreferences, so the back-references are removed
         // first.
         SetAssemblyList(null, inManageUndoRedo);
         base.Unreference(inManageUndoRedo);
      }

      /// <summary>
      /// Notifies the in referenceable changed infos.
      /// </summary>
      /// <param name="inDeepPropertyChange">The in deep property change.</param>
      /// <param name="inModifications">The in modifications.</param>
      /// <param name="inBackReference">The in back reference.</param>
      /// <returns></returns>
      public override PropertyModifications NotifyReferenceableChanged(DeepPropertyChange inDeepPropertyChange,
                                                                       PropertyModifications inModifications, BackReference inBackReference)
      {
         // Validation changes stop here and are reported as validation only, without base
         // handling.
         if (inModifications.Contains(PropertyModifications.Validation))
         {
            return PropertyModifications.Validation;
         }
         return base.NotifyReferenceableChanged(inDeepPropertyChange, inModifications, inBackReference);
      }

      /// <summary>
      /// Gets the known types for data contract serialization.
      /// </summary>
      [Preserve]
      private static IEnumerable<Type> GetKnownType()
      {
         return ApplicationContext.Current.KnownObjectFactory.GetAll();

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

         if (assemblyList != null)
         {
            foreach (var item in assemblyList)
            {
               // Yields each reference's underlying items rather than the reference objects
               // themselves.
               foreach (var subItem in item.ReferencedItems)
               {
                  yield return subItem;
               }
            }
         }
      }

      /// <summary>
      /// Gets all by reference items.
      /// </summary>
      /// <returns></returns>
      protected override IEnumerable<ByReference> GetByReferenceItems()
      {
         foreach (var item in base.GetByReferenceItems())
         {
            yield return item;
         }
         if (assemblyList != null)
         {
            foreach (var item in assemblyList)
            {
               foreach (var subItem in item.ReferencedItems)
               {
                  // Each referenced item is tagged with "AssemblyList" so changes route back to
                  // this property.
                  yield return new ByReference(subItem, "AssemblyList", PropertyModifications.Value);
               }
            }
         }
      }
      #endregion

      /// <summary>
      /// Determines whether [is similar] [the specified other].
      /// </summary>
      /// <param name="inOther">The other.</param>
      /// <returns>
      ///   <c>true</c> if [is similar] [the specified other]; otherwise, <c>false</c>.
      /// </returns>
      public override bool IsSimilar(object inOther)
      {
         var other = inOther as RigidGroupDefinition;
         if (other == null)
         {
            return false;            
         }
         // Similarity covers list, position and flag before the base check; Equals below uses
         // reference equality of list items.
         if (!AreSimilar(assemblyList, other.assemblyList))
         {
            return false;            
         }
         if (!displayPosition.CoincidesWith(other.displayPosition))
         {
            return false;
         }
         if (isFixed != other.isFixed)
         {
            return false;
         }
         return base.IsSimilar(other);
      }

      /// <summary>
      /// Indicates whether the current object is equal to another object of the same type.
      /// </summary>
      /// <returns>
      /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
      /// </returns>
      /// <param name="other">An object to compare with this object.</param>
      public bool Equals(RigidGroupDefinition other)
      {
         if (other == null)
         {
            return false;
         }

         // Calls an extension on assemblyList, which may be null here.
         if (!assemblyList.ListReferenceEquals(other.assemblyList))
         {
            return false;
         }
         if (!displayPosition.CoincidesWith(other.displayPosition))
         {
            return false;
         }
         if (isFixed != other.isFixed)
         {
            return false;
         }
         return base.Equals(other);
      }

      /// <summary>
      /// Equalises the specified in other.
      /// </summary>
      /// <param name="inOther">The in other.</param>
      /// <returns></returns>
      public override bool Equalise(object inOther)
      {
         var other = inOther as RigidGroupDefinition;
         if (other == null)
         {
            return false;
         }
         var result = false;
         // Only the fixed flag is equalised; list and position are left as they are.
         if (isFixed != other.isFixed)
         {
            IsFixed = other.isFixed;
            result = true;
         }
         // Non-short-circuit or, so the base always runs even when this flag changed.
         return result | base.Equalise(inOther);
      }

      #region Overrides of EditableGeometryPosition

      /// <summary>
      /// Gets the type identifier.
      /// </summary>
      /// <returns></returns>
      public override Guid GetTypeIdentifier()
      {
         return TypeIdentifier;
      }

      /// <summary>
      /// Gets the instanciate known object delegate.
      /// </summary>
      /// <returns></returns>
      public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
      {
         return delegate
                {
                   return new RigidGroupDefinition();
                };
      }

      /// <summary>
      /// Gets the instanciate with reader known object delegate.
      /// </summary>
      /// <returns></returns>
      public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
      {
         return delegate(IReader reader)
                {
                   return new RigidGroupDefinition(reader);
                };
      }

      /// <summary>
      /// Gets the known types.
      /// </summary>
      /// <returns></returns>
      public override Type[] GetKnownTypes()
      {
         return new[] { typeof(RigidGroupDefinition) };
      }

      /// <summary>
      /// Replaces the specified in other.
      /// </summary>
      /// <param name="inOther">The in other.</param>
      /// <param name="inInfos">The in infos.</param>
      /// <returns></returns>
      public override bool Replace(object inOther, ReplacingInfos inInfos)
      {
         var other = inOther as RigidGroupDefinition;
         if (other == null)
         {
            return false;
         }
         var result = false;
         if (assemblyList != null)
         {
            // A null list skips replacement here; only the base state is then replaced.
            result |= inInfos.ReplaceReferences(this, assemblyList, other.assemblyList);
         }
         return result | base.Replace(other, inInfos);
      }

      /// <summary>
      /// Replaces the reference.
      /// </summary>
      /// <param name="inOld">The in old.</param>
      /// <param name="inNew">The in new.</param>
      /// <param name="inInfos">The in infos.</param>
      /// <returns></returns>
      public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
      {
         return base.ReplaceReference(inOld, inNew, inInfos);
      }

      /// <summary>
      /// Creates and returns a new object that is a copy of the current instance.
      /// </summary>
      /// <returns>
      /// A new object that is a copy of this instance.
      /// </returns>
      public override object Clone()
      {
         return new RigidGroupDefinition(this);
      }

      /// <summary>
      /// Copies the object.
      /// </summary>
      /// <param name="inInfos"></param>
      /// <returns></returns>
      public override object Copy(CopyingInfos inInfos)
      {
         return new RigidGroupDefinition(this, inInfos);
      }

      /// <summary>
      /// Write and count bytes.
      /// </summary>
      /// <param name="inWriter"></param>
      /// <returns></returns>
      protected override long WriteRaw(IWriter inWriter)
      {
         // Each write returns its byte count, summed to the total; order must match ReadRaw and
         // the reader constructor.
         var pos = base.WriteRaw(inWriter);
         pos += inWriter.WriteReferences("AssemblyList", assemblyList);
         pos += displayPosition.Write(inWriter);
         pos += inWriter.WriteBool("IsFixed", isFixed);
         return pos;
      }

      /// <summary>
      /// Read bytes from reader.
      /// </summary>
      /// <param name="inReader"></param>
      protected override void ReadRaw(IReader inReader)
      {
         base.ReadRaw(inReader);
         assemblyList =
            inReader.ReadReferences<IAssemblyReference>("AssemblyList", this, PropertyModifications.Value);
         // Reads into the existing field in place; Point must be read in the order it is written.
         displayPosition.Read(inReader);
         isFixed = inReader.ReadBool("IsFixed");
      }
      #endregion
   }
}
