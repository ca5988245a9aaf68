using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Properties;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace GalriVo.Base.Data
{
  /// <summary>
  /// Defines the <see cref="WiFiData" />.
  /// </summary>
  [DataContract]
  [KnownType(nameof(GetKnownType))]
  public sealed class WiFiData : ObjectInEditable, IEquatable<WiFiData>
  {
    private string ssid;
    private string password;

    /// <summary>
    /// Gets or sets the SSID.
    /// </summary>
    [StringParameterType(Name = nameof(Resources.WiFiData_Ssid), ResourceType = typeof(Resources))]
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(null)]
    public string Ssid
    {
      // Ssid is also what ToString returns, so a null SSID gives a null display string.
      get => ssid;
      // Writes go through SetValue, and the change notification is raised only inside the
      // callback, so a value SetValue does not apply raises no notification.
      set => this.SetValue(ssid,
                           value,
                           v => { ssid = v; OnPropertyChanged(nameof(Ssid)); },
                           nameof(Ssid));
    }

    /// <summary>
    /// Gets or sets the Password.
    /// </summary>
    [PasswordParameterType(Name = nameof(Resources.WiFiData_Password), ResourceType = typeof(Resources))]
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(null)]
    public string Password
    {
      // The password is held as a plain string field and is also copied by the copy constructor
      // and by Equalise.
      get => password;
      set => this.SetValue(password,
                           value,
                           v => { password = v; OnPropertyChanged(nameof(Password)); },
                           nameof(Password));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WiFiData"/> class.
    /// </summary>
    public WiFiData()
      : base()
    {
      // Both fields start as null, which matches their DefaultValue(null) and means DataMember
      // with EmitDefaultValue false leaves them out of the serialized output.
      ssid = default;
      password = default;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WiFiData"/> class.
    /// </summary>
    /// <param name="inEditable">The in edit status.</param>
    public WiFiData(IEditable inEditable)
      : base(inEditable)
    {
      ssid = default;
      password = default;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WiFiData"/> class.
    /// </summary>
    /// <param name="inWiFiData">A WiFiData to clone.</param>
    public WiFiData(WiFiData inWiFiData) // Copy Ctor
      : base(inWiFiData)
    {
      // The copy constructor reads the fields directly, so no change notifications are raised
      // while the clone is being built.
      ssid = inWiFiData.ssid;
      password = inWiFiData.password;
    }

    /// <summary>
    /// The ToString.
    /// </summary>
    /// <returns>The <see cref="string"/>.</returns>
    public override string ToString() => Ssid;

    /// <summary>
    /// Determines whether the specified <see cref="object"/> is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
    /// <returns>True if specified <see cref="object"/> is equal to this instance, otherwise false.</returns>
    public override bool Equals(object obj) => Equals(obj as WiFiData);

    /// <summary>
    /// Returns the hash code for this instance.
    /// </summary>
    /// <returns>The hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
    public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

    #region Known Object Helper Members.
    /// <summary>
    /// The known type identifier.
    /// </summary>
    private static readonly Guid TypeIdentifier = new Guid("1b40aeac-8eb5-4b07-9990-70a2460239e2");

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
    /// <param name="other">The other<see cref="WiFiData"/>.</param>
    /// <returns>The <see cref="bool"/>.</returns>
    [SuppressMessage("Style", "IDE0004:Supprimer le cast inutile", Justification = "<En attente>")]
    [SuppressMessage("Sonar", "S1244:Do not check floating point equality with exact values", Justification = "<En attente>")]
    public bool Equals(WiFiData other)
    {
      // A null argument, or any object that is not a WiFiData, is never equal.
      if (ReferenceEquals(null, other))
      {
        return false;
      }

      // SSID and password are compared with current-culture rules, so the result can depend on the
      // culture of the running thread.
      if (!string.Equals(ssid, other.ssid, StringComparison.CurrentCulture))
      {
        return false;
      }

      if (!string.Equals(password, other.password, StringComparison.CurrentCulture))
      {
        return false;
      }

      // Equal SSID and password are not enough; the base ObjectInEditable state must also match.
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
      // Only another WiFiData can be merged; anything else changes nothing and returns false.
      if (!(inOther is WiFiData otherValue))
      {
        return false;
      }

      bool hasChanged = false;

      // Changed fields are assigned through the public setters, so each change goes through
      // SetValue and raises its notification as it would for a user edit.
      if (!string.Equals(ssid, otherValue.ssid, StringComparison.CurrentCulture))
      {
        Ssid = otherValue.ssid;
        hasChanged = true;
      }

      if (!string.Equals(password, otherValue.password, StringComparison.CurrentCulture))
      {
        Password = otherValue.password;
        hasChanged = true;
      }

      // True if the SSID, the password or both were taken from the other instance.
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
    public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() => () => new WiFiData();

    /// <summary>
    /// The GetKnownTypes.
    /// </summary>
    /// <returns>The known types.</returns>
    public override Type[] GetKnownTypes() => new[] { typeof(WiFiData) };
    #endregion

    #region Overrides of ICloneable

    /// <summary>
    /// Implementation of the <see cref="ICloneable"/>. Creates a new instance of this class based on current instance.
    /// </summary>
    /// <returns>The instance cloned from the current instance.</returns>
    public override object Clone() => new WiFiData(this);
    #endregion
  }
}
