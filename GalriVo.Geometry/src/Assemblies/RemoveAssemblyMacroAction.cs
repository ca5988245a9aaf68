using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Macros;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Macros;

namespace GalriVo.Geometry.Assemblies
{
  /// <summary>
  /// RemoveAssemblyMacroAction macroaction
  /// </summary>
  [DataContract]
  [KnownType("GetKnownType")]
  public sealed class RemoveAssemblyMacroAction: SceneObjectIdentifierMacroAction<IAssembly>,
                                                 IEquatable<RemoveAssemblyMacroAction>
  {
    /// <summary>
    /// Default constructor
    /// </summary>
    public RemoveAssemblyMacroAction()
    {
    }

    /// <summary>
    /// Constructor from a model object
    /// </summary>
    /// <param name="inSceneObject"></param>
    public RemoveAssemblyMacroAction(IAssembly inSceneObject)
      : base(inSceneObject)
    {
    }

    /// <summary>
    /// Constructor from Reader. Used for deserialization.
    /// </summary>
    /// <param name="inReader"></param>
    private RemoveAssemblyMacroAction(IReader inReader)
      : base(inReader)
    {     
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="inAddPositioningMacroAction"></param>
    public RemoveAssemblyMacroAction(RemoveAssemblyMacroAction inAddPositioningMacroAction)
      : this(inAddPositioningMacroAction, null)
    {
    }

    /// <summary>
    /// Copy constructor with copying information
    /// </summary>
    /// <param name="inAddPositioningMacroAction"></param>
    /// <param name="inInfos"></param>
    public RemoveAssemblyMacroAction(RemoveAssemblyMacroAction inAddPositioningMacroAction, CopyingInfos inInfos)
      : base(inAddPositioningMacroAction, inInfos)
    {
    } 

    #region object overrides
    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      // A fixed text, so every instance shows the same string whatever assembly it targets.
      return "RemoveAssemblyMacroAction";
    }

    public override bool Equals(object obj)
    {
      // Value comparison through the typed overload, which defers entirely to the base.
      return this.Equals(obj as RemoveAssemblyMacroAction);
    }

    public override int GetHashCode()
    {
      // Hash defers to the base, matching the equality comparison.
      return base.GetHashCode();
    }
    #endregion
    #region IParameterContainer Members
    /// <summary>
    /// Adds no references of its own; it yields exactly what the base reports.
    /// </summary>
    protected override IEnumerable<IEditable> GetReferencedItems()
    {
      foreach (IEditable referenceable in base.GetReferencedItems()) yield return referenceable;
    }
    #endregion

    # region IKnownObject Members
    /// <summary>
    /// Serializator known types method
    /// </summary>
    /// <returns></returns>
    [Preserve]
    private static IEnumerable<Type> GetKnownType()
    {
      // Exposes every registered known type to the data contract serializer.
      return ApplicationContext.Current.KnownObjectFactory.GetAll();
    }

    #region IEquatable<RemoveAssemblyMacroAction> Members

    /// <summary>
    /// This type adds no fields, so equality is decided entirely by the base identifier comparison.
    /// </summary>
    public bool Equals(RemoveAssemblyMacroAction other)
    {
      if (other == null) return false;
      return base.Equals(other);
    }

    #endregion

    /// <summary>
    /// Persisted identifier of this action type; changing it breaks reading of recorded removals.
    /// </summary>
    private static readonly Guid TypeIdentifier = new Guid("C5F923D4-25AC-4216-9B28-696BA83CA933");
    /// <summary>
    /// Gets the known object's type id.
    /// </summary>
    /// <returns></returns>
    public override Guid GetTypeIdentifier()
    {
      return TypeIdentifier;
    }

    public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
    {
      return delegate() { return new RemoveAssemblyMacroAction(); };
    }

    public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
    {
      // The reader constructor is private, so this delegate is the only way the factory can build
      // an instance from a stream.
      return delegate(IReader reader) { return new RemoveAssemblyMacroAction(reader); };
    }

    public override Type[] GetKnownTypes()
    {
      return new Type[] { typeof(RemoveAssemblyMacroAction) };
    }
    #endregion

    #region ICloneable Members
    public override Object Clone()
    {
      return new RemoveAssemblyMacroAction(this);
    }
    #endregion
    #region ICopyable Members
    public override Object Copy(CopyingInfos inInfos)
    {
      return new RemoveAssemblyMacroAction(this, inInfos);
    }
    #endregion
  }
}
