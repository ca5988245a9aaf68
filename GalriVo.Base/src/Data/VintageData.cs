/*
 * Holds the editable description of one vintage as a name and a DateTime whose year part is what
 * ToString shows. Setters route through the inherited SetValue with a store-and-notify callback.
 * Equals compares the name by current culture and the date within a tolerance before deferring to
 * the base class, and Equalise copies only the fields those same tests find different. The
 * remaining members connect the class to serialization and the known-object factory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Types;

namespace GalriVo.Base.Data
{
  /// <summary>A vintage data.</summary>
  [DataContract]
  [KnownType("GetKnownType")]
  public sealed class VintageData : ObjectInEditable, IEquatable<VintageData>
  {
    private string name;
    private DateTime year;

    /// <summary>Default constructor.</summary>
    public VintageData()
    {
      name = null;
      // The date starts as the current UTC time, so two instances built at different moments
      // differ in Year unless the tolerance used by Equals covers the gap.
      year = DateTime.UtcNow;
    }
    /// <summary>Constructor with parent parameter.</summary>
    /// <param name="inEditable">parent object.</param>
    public VintageData(IEditable inEditable) : base(inEditable)
    {
      name = null;
      year = DateTime.UtcNow;
    }
    /// <summary>Copy constructor.</summary>
    /// <param name="inVintageData">object to copy.</param>
    public VintageData(VintageData inVintageData) : base(inVintageData)
    {
      name = inVintageData.name;
      // Rebuilds the date from its tick count; the DateTime(long) constructor yields Kind
      // Unspecified, so a copy of a UTC value keeps the same ticks but not the UTC kind.
      year = new DateTime(inVintageData.year.Ticks);
    }

    /// <summary>Name.</summary>
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(null)]
    public string Name
    {
      get => name;
      set
      {
        SetValue(name, value, v =>
        {
          name = v;
          OnPropertyChanged(nameof(Name));
        }, nameof(Name));
      }
    }

    /// <summary>Year.</summary>
    [DataMember]
    public DateTime Year
    {
      // Year has no EmitDefaultValue = false, so unlike Name it is always written when serialized.
      get => year;
      set
      {
        SetValue(year, value, v =>
        {
          year = v;
          OnPropertyChanged(nameof(Year));
        }, nameof(Year));
      }
    }

    /// <inheritdoc />
    public override string ToString()
    {
      // Concatenation treats a null Name as empty, so for Name "Reserve" and a date in 2015 the
      // text is "Reserve 2015", and with no name it is " 2015".
      return Name + " " + Year.Year.ToString();
    }

    /// <inheritdoc />
    public override bool Equals(object obj)
    {
      return Equals(obj as VintageData);
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
      return RuntimeHelpers.GetHashCode(this);
    }

    /// <summary>Get well known data.</summary>
    /// <returns>The well known data of this object.</returns>
    [Preserve]
    private static IEnumerable<Type> GetKnownType()
    {
      return ApplicationContext.Current.KnownObjectFactory.GetAll();
    }
    /// <inheritdoc />
    public bool Equals(VintageData other)
    {
      if (other == null)
      {
        return false;
      }
      if (!string.Equals(name, other.name, StringComparison.CurrentCulture))
      {
        return false;
      }
      // The date goes through EqualsWithTol with an explicit tolerance argument of 1, so dates
      // within that tolerance count as equal here and in Equalise.
      if (!year.EqualsWithTol(other.year, 1))
      {
        return false;
      }
      return base.Equals(other);
    }
    /// <inheritdoc />
    public override bool Equalise([SuppressMessage("ReSharper", "ParameterHidesMember"), SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2")] object inOther)
    {
      if (inOther is VintageData other)
      {
        var result = false;
        if (!string.Equals(name, other.name, StringComparison.CurrentCulture))
        {
          Name = other.name;
          result = true;
        }
        if (!year.EqualsWithTol(other.year, 1))
        {
          // Assigning through Year sends the copied date through SetValue and its change
          // notification.
          Year = other.year;
          result = true;
        }
        return result;
      }
      return false;
    }
    /// <inheritdoc />
    public override Guid GetTypeIdentifier()
    {
      return TypeIdentifier;
    }

    /// <inheritdoc />
    public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
    {
      return () =>
      {
        return new VintageData();
      };
    }

    /// <inheritdoc />
    public override Type[] GetKnownTypes()
    {
      return new[]
      {
        typeof(VintageData)
      };
    }
    /// <inheritdoc />
    public override object Clone()
    {
      return new VintageData(this);
    }

    private static readonly Guid TypeIdentifier = new Guid("FD1522AC-9AC9-4A80-B94F-71F34BD01929");
  }
}
