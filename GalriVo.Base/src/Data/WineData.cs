/*
 * Holds a wine's name and type as an editable object that can be serialised as a data contract.
 * Setters route changes through the inherited SetValue, passing a lambda that stores the value and
 * raises PropertyChanged. Equalise reuses those setters to copy another instance's differing
 * fields. Serialisation known types come from the application context's known-object factory, and
 * the type also reports a fixed identifier, a factory delegate and its own known types.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Types;

namespace GalriVo.Base.Data
{
  [DataContract, KnownType(nameof(GetKnownType))]
  public sealed class WineData : ObjectInEditable, IEquatable<WineData>
  {
    private string name;
    private WineTypes type;

    public WineData()
    {
      name = null;
      type = WineTypes.None;
    }
    public WineData(IEditable inEditable)
      : base(inEditable)
    {
      name = null;
      type = WineTypes.None;
    }
    /// <summary>
    /// Copy constructor used by Clone; it copies both fields directly, without SetValue or
    /// notifications.
    /// </summary>
    public WineData(WineData inWineData)
      : base(inWineData)
    {
      name = inWineData.name;
      type = inWineData.type;
    }

    [StringParameterType(Name = "WineData_Name", ResourceType = typeof(Properties.Resources))]
    [DataMember(EmitDefaultValue = false), DefaultValue(null)]
    public string Name
    {
      get => name;
      set => SetValue(name, value, (v) =>
                                    {
                                      name = v;
                                      OnPropertyChanged(nameof(Name));
                                    });
    }

    [EnumParameterType(Name = "WineData_Type", ResourceType = typeof(Properties.Resources), EnumType = typeof(WineTypes))]
    [DataMember(EmitDefaultValue = false), DefaultValue(WineTypes.None)]
    public WineTypes Type
    {
      get => type;
      set => SetValue(type, value, (v) =>
                                    {
                                      type = v;
                                      OnPropertyChanged(nameof(Type));
                                    });
    }

    public override string ToString()
      => $"{name} ({type.ToString()})";
    public override bool Equals(object obj) => Equals(obj as WineData);
    /// <summary>
    /// Hashes by object identity, not by name or type.
    /// </summary>
    public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

    [Preserve]
    private static System.Collections.Generic.IEnumerable<Type> GetKnownType()
    {
      return Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
    }


    private static readonly Guid TypeIdentifier = new Guid("409C8EE7-0401-4D41-9B76-423DDF0EE504");
    public override Guid GetTypeIdentifier() => TypeIdentifier;
    public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
      => () => new WineData();
    public override Type[] GetKnownTypes() => new Type[] { typeof(WineData), typeof(WineTypes) };


    #region IEquatable<WineData> Support

    /// <summary>
    /// Names are compared with the current culture's rules, then the type is compared, and only
    /// when both match does the inherited comparison decide.
    /// </summary>
    public bool Equals(WineData other)
    {
      if (other is null)
        return false;

      if (!string.Equals(name, other.name, StringComparison.CurrentCulture))
        return false;
      if (type != other.type)
        return false;

      return base.Equals(other);
    }


    /// <summary>
    /// Returns false for anything that is not a WineData; otherwise it returns true only when at
    /// least one field differed and was assigned through its setter.
    /// </summary>
    public override bool Equalise(object inOther)
    {
      if (!(inOther is WineData other))
        return false;

      bool modified = false;

      if (!string.Equals(name, other.name, StringComparison.CurrentCulture))
      {
        Name = other.name;
        modified = true;
      }
      if (type != other.type)
      {
        Type = other.type;
        modified = true;
      }

      return modified;
    }

    #endregion IEquatable<WineData> Support

    public override object Clone()
      => new WineData(this);
  }

  public static class WineTypeExtensions
  {
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool Contains(this WineTypes inWineType, WineTypes inToCheck)
    {
      return (inWineType & inToCheck) == inToCheck;
    }
  }
}
