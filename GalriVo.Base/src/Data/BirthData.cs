using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters;
using GalriVo.Base.Parameters.Validation;
using GalriVo.Base.Properties;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Base.Data
{
  /// <summary>
  /// Defines the <see cref="BirthData" />.
  /// </summary>
  [DataContract]
  [KnownType(nameof(GetKnownType))]
  public class BirthData : ObjectInEditable, IBirthData, IEquatable<BirthData>
  {
    /// <summary>
    /// defines the known TypeIdentifier for the <see cref="BirthData"/>.
    /// </summary>
    private static readonly Guid TypeIdentifier = new Guid("0b6a67e2-fe70-4d04-87a0-0b7c32bef00b");

    /// <summary>
    /// Holds the BirthDate.
    /// </summary>
    private DateTime birthDate;

    /// <summary>
    /// Holds the City.
    /// </summary>
    private string city;

    /// <summary>
    /// Holds the ZipCode.
    /// </summary>
    private string zipCode;

    /// <summary>
    /// Gets or sets the birth date.
    /// </summary>
    [DateTimeParameterType(Name = nameof(Resources.BirthData_BirthDate_Name), Category = "Person", ResourceType = typeof(Resources), Format = "d")]
    [DataMember]
    public DateTime BirthDate
    {
      get => birthDate;

      // BirthDate is set through SetDateTime rather than SetValue, so it follows its own date
      // assignment rule.
      set => SetDateTime(birthDate,
                         value,
                         v => { birthDate = v; OnPropertyChanged(nameof(BirthDate)); },
                         nameof(BirthDate));
    }

    /// <summary>
    /// Gets or sets the City.
    /// </summary>
    [StringParameterType(Name = nameof(Resources.BirthData_City_Name), ResourceType = typeof(Resources))]
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(null)]
    public string City
    {
      get => city;
      set => this.SetValue(city,
                           value,
                           v => { city = v; OnPropertyChanged(nameof(City)); },
                           nameof(City));
    }

    /// <summary>
    /// Gets or sets the Zip Code.
    /// </summary>
    [StringParameterType(Name = nameof(Resources.BirthData_ZipCode_Name), ShortName = nameof(Resources.BirthData_ZipCode_ShortName), ResourceType = typeof(Resources))]
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(null)]
    public string ZipCode
    {
      get => zipCode;
      set => this.SetValue(zipCode,
                           value,
                           v => { zipCode = v; OnPropertyChanged(nameof(ZipCode)); },
                           nameof(ZipCode));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BirthData"/> class.
    /// </summary>
    public BirthData()
      : base()
    {
      // A new record defaults to today's date at midnight instead of DateTime.MinValue, so
      // BirthDate always holds a real date.
      birthDate = DateTime.Today;
      zipCode = default;
      city = default;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BirthData"/> class.
    /// </summary>
    /// <param name="inEditable">The in edit status.</param>
    public BirthData(IEditable inEditable)
      : base(inEditable)
    {
      birthDate = DateTime.Today;
      zipCode = default;
      city = default;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BirthData"/> class.
    /// </summary>
    /// <param name="inBirthData">A BirthData to clone.</param>
    public BirthData(BirthData inBirthData) // Copy Ctor
      : base(inBirthData)
    {
      // The copy constructor writes fields directly, so building a clone raises no change
      // notifications.
      birthDate = inBirthData.birthDate;
      zipCode = inBirthData.zipCode;
      city = inBirthData.city;
    }

    /// <summary>
    /// The ToString.
    /// </summary>
    /// <returns>The <see cref="string"/>.</returns>
    public override string ToString() => $"{BirthDate.ToString()} {ZipCode} {City}";

    /// <summary>
    /// Determines whether the specified <see cref="object"/> is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
    /// <returns>True if specified <see cref="object"/> is equal to this instance, otherwise false.</returns>
    public override bool Equals(object obj) => Equals(obj as BirthData);

    /// <summary>
    /// Returns the hash code for this instance.
    /// </summary>
    /// <returns>The hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
    public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

    #region Known Object Helper Members.
    /// <summary>
    /// The GetKnownType.
    /// </summary>
    /// <returns>The <see cref="IEnumerable{Type}"/>.</returns>
    [SuppressMessage("Style", "IDE0051:Supprimer les membres privés non utilisés", Justification = "Required for known type.")]
    [Preserve]
    private static IEnumerable<Type> GetKnownType() => ApplicationContext.Current.KnownObjectFactory.GetAll();
    #endregion

    #region IEquatable<T> Members

    /// <summary>
    /// The Equals.
    /// </summary>
    /// <param name="other">The other<see cref="BirthData"/>.</param>
    /// <returns>The <see cref="bool"/>.</returns>
    [SuppressMessage("Style", "IDE0004:Supprimer le cast inutile", Justification = "<En attente>")]
    [SuppressMessage("Sonar", "S1244:Do not check floating point equality with exact values", Justification = "<En attente>")]
    public bool Equals(BirthData other)
    {
      // A null argument, or any object that is not a BirthData, is never equal.
      if (ReferenceEquals(null, other))
      {
        return false;
      }

      // Birth dates are compared with EqualsWithTol and a tolerance of 1.0, so dates that differ
      // only slightly in time still count as the same.
      if (!birthDate.EqualsWithTol(other.birthDate, 1.0))
      {
        return false;
      }

      // City and zip code use current-culture comparison, so the result can depend on the thread
      // culture.
      if (!string.Equals(city, other.city, StringComparison.CurrentCulture))
      {
        return false;
      }

      if (!string.Equals(zipCode, other.zipCode, StringComparison.CurrentCulture))
      {
        return false;
      }

      // Every field must match and the base ObjectInEditable state must be equal as well.
      return base.Equals(other);
    }
    #endregion

    #region Overrides of IEqualisable
    /// <summary>
    /// The Equalise.
    /// </summary>
    /// <param name="inOther">The inOther<see cref="object"/>.</param>
    /// <returns>The <see cref="bool"/>.</returns>
    [SuppressMessage("Style", "IDE0004:Supprimer le cast inutile", Justification = "<En attente>")]
    [SuppressMessage("Sonar", "S1244:Do not check floating point equality with exact values", Justification = "<En attente>")]
    public override bool Equalise(object inOther)
    {
      // Only another BirthData can be merged; anything else changes nothing and returns false.
      if (!(inOther is BirthData otherValue))
      {
        return false;
      }

      bool hasChanged = false;

      // Uses the same tolerance as Equals, so a date within that tolerance is left as it is and
      // not overwritten.
      if (!birthDate.EqualsWithTol(otherValue.birthDate, 1.0))
      {
        // Assigning through the public setters means each merged field raises its own change
        // notification.
        BirthDate = otherValue.birthDate;
        hasChanged = true;
      }

      if (!string.Equals(city, otherValue.city, StringComparison.CurrentCulture))
      {
        City = otherValue.city;
        hasChanged = true;
      }

      if (!string.Equals(zipCode, otherValue.zipCode, StringComparison.CurrentCulture))
      {
        ZipCode = otherValue.zipCode;
        hasChanged = true;
      }

      // True if any of the birth date, city or zip code was taken from the other record.
      return hasChanged;
    }
    #endregion

    #region Overrides of ObjectInEditable
    /// <summary>
    /// The GetTypeIdentifier.
    /// </summary>
    /// <returns>The <see cref="Guid"/>.</returns>
    public override Guid GetTypeIdentifier() => TypeIdentifier;

    /// <summary>
    /// The GetInstanciateKnownObjectDelegate.
    /// </summary>
    /// <returns>An instance of the <see cref="InstanciateKnownObjectDelegate"/>.</returns>
    public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() => () => new BirthData();

    /// <summary>
    /// The GetKnownTypes.
    /// </summary>
    /// <returns>The known types.</returns>
    public override Type[] GetKnownTypes() => new[] { typeof(BirthData) };
    #endregion

    #region Overrides of ICloneable

    /// <summary>
    /// Implementation of the <see cref="ICloneable"/>.
    /// Creates a new instance of this class based on current instance.
    /// </summary>
    /// <returns>The instance cloned from the current instance.</returns>
    public override object Clone() => new BirthData(this);
    #endregion
  }
}
