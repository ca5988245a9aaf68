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
  /// Defines the <see cref="AddressData" />.
  /// </summary>
  [DataContract]
  [KnownType(nameof(GetKnownType))]
  public sealed class AddressData : ObjectInEditable, IAddressData, IEquatable<AddressData>
  {
    private string street;
    private string city;
    private string zipCode;

    /// <summary>
    /// Gets or sets the Street.
    /// </summary>
    [StringParameterType(Name = nameof(Resources.AddressData_Street), ResourceType = typeof(Resources))]
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(null)]
    public string Street
    {
      // Every setter goes through SetValue, and the change notification is raised only inside the
      // callback once the value is applied.
      get => street;
      set => this.SetValue(street,
                           value,
                           v => { street = v; OnPropertyChanged(nameof(Street)); },
                           nameof(Street));
    }

    /// <summary>
    /// Gets or sets the City.
    /// </summary>
    [StringParameterType(Name = nameof(Resources.AddressData_City), ResourceType = typeof(Resources))]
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
    /// Gets or sets the ZipCode.
    /// </summary>
    [StringParameterType(Name = nameof(Resources.AddressData_ZipCode), ResourceType = typeof(Resources))]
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
    /// Initializes a new instance of the <see cref="AddressData"/> class.
    /// </summary>
    public AddressData()
      : base()
    {
      // All three fields start as null, matching their DefaultValue(null), so DataMember with
      // EmitDefaultValue false leaves them out of the serialized output.
      street = default;
      zipCode = default;
      city = default;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AddressData"/> class.
    /// </summary>
    /// <param name="inEditable">The in edit status.</param>
    public AddressData(IEditable inEditable)
      : base(inEditable)
    {
      street = default;
      zipCode = default;
      city = default;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AddressData"/> class.
    /// </summary>
    /// <param name="inAddressData">An IAddressData to clone.</param>
    public AddressData(IAddressData inAddressData)
    {
      // Fields are read through the interface properties and written directly, so no change
      // notifications are raised while the copy is built.
      street = inAddressData.Street;
      zipCode = inAddressData.ZipCode;
      city = inAddressData.City;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AddressData"/> class.
    /// </summary>
    /// <param name="inAddressData">An AddressData to clone.</param>
    public AddressData(AddressData inAddressData) // Copy Ctor
      : base(inAddressData)
    {
      // The copy constructor passes the source to the base and copies the three fields directly,
      // so the clone gets the base state as well.
      street = inAddressData.street;
      zipCode = inAddressData.zipCode;
      city = inAddressData.city;
    }

    /// <summary>
    /// The ToString.
    /// </summary>
    /// <returns>The <see cref="string"/>.</returns>
    public override string ToString() => $"{Street} {ZipCode} {City}";

    /// <summary>
    /// Determines whether the specified <see cref="object"/> is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
    /// <returns>True if specified <see cref="object"/> is equal to this instance, otherwise false.</returns>
    public override bool Equals(object obj) => Equals(obj as AddressData);

    /// <summary>
    /// Returns the hash code for this instance.
    /// </summary>
    /// <returns>The hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
    public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

    #region Known Object Helper Members.
    /// <summary>
    /// The known type identifier.
    /// </summary>
    private static readonly Guid TypeIdentifier = new Guid("a45fafd2-78d0-4d08-a927-75bde4cc5f94");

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
    /// <param name="other">The other<see cref="AddressData"/>.</param>
    /// <returns>The <see cref="bool"/>.</returns>
    [SuppressMessage("Style", "IDE0004:Supprimer le cast inutile", Justification = "<En attente>")]
    [SuppressMessage("Sonar", "S1244:Do not check floating point equality with exact values", Justification = "<En attente>")]
    public bool Equals(AddressData other)
    {
      // A null argument, or any object that is not an AddressData, is never equal.
      if (ReferenceEquals(null, other))
      {
        return false;
      }

      // Street, city and zip code use current-culture comparison, so the result can depend on the
      // thread culture.
      if (!string.Equals(street, other.street, StringComparison.CurrentCulture))
      {
        return false;
      }

      if (!string.Equals(city, other.city, StringComparison.CurrentCulture))
      {
        return false;
      }

      if (!string.Equals(zipCode, other.zipCode, StringComparison.CurrentCulture))
      {
        return false;
      }

      // All three fields must match and the base ObjectInEditable state must be equal as well.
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
      // Only another AddressData can be merged; anything else leaves this address unchanged.
      if (!(inOther is AddressData otherValue))
      {
        return false;
      }

      bool hasChanged = false;

      // Each differing field is assigned through its public setter, so the change raises its
      // notification as a user edit would.
      if (!string.Equals(street, otherValue.street, StringComparison.CurrentCulture))
      {
        Street = otherValue.street;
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

      // True if any of street, city or zip code was taken from the other address.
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
    public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() => () => new AddressData();

    /// <summary>
    /// The GetKnownTypes.
    /// </summary>
    /// <returns>The known types.</returns>
    public override Type[] GetKnownTypes() => new[] { typeof(AddressData) };
    #endregion

    #region Overrides of ICloneable

    /// <summary>
    /// Implementation of the <see cref="ICloneable"/>. Creates a new instance of this class based on current instance.
    /// </summary>
    /// <returns>The instance cloned from the current instance.</returns>
    public override object Clone() => new AddressData(this);
    #endregion
  }
}
