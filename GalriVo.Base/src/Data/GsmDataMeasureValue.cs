using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace GalriVo.Base.Data
{
  /// <summary>
  /// Defines the <see cref="GsmDataMeasureValue" />.
  /// </summary>
  public sealed class GsmDataMeasureValue : StringMeasureValue, IGsmDataMeasureValue, IEquatable<GsmDataMeasureValue>
  {
    /// <summary>
    /// Gets or sets the GSM data.
    /// </summary>
    [IgnoreEntityFramework]
    [XmlIgnore]
    [IgnoreDataMember]
    public string GsmData
    {
      // GsmData is only another name for the inherited Value, so reading or writing it is the same
      // as using Value and adds no separate stored field.
      get => Value;
      set => Value = value;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GsmDataMeasureValue"/> class.
    /// </summary>
    /// <param name="inValue">The inValue<see cref="string"/>.</param>
    [SuppressMessage("Style", "IDE0006:Missing suffix call", Justification = "<Pending>")]
    public GsmDataMeasureValue(string inValue)
      : base(inValue)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GsmDataMeasureValue"/> class.
    /// </summary>
    /// <param name="inSerializedValue">The inSerializedValue<see cref="string"/>.</param>
    /// <param name="inSerializationVersion">The inSerializationVersion<see cref="int"/>.</param>
    [SuppressMessage("Style", "IDE0051:Supprimer les membres privés non utilisés", Justification = "This constructor is used by the CreateInstance to create an object from a string.")]
    public GsmDataMeasureValue(string inSerializedValue, int inSerializationVersion)
      : base(inSerializedValue, inSerializationVersion)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GsmDataMeasureValue"/> class.
    /// </summary>
    /// <param name="inGsmDataMeasureValue">A GsmDataMeasureValue to clone.</param>
    public GsmDataMeasureValue(GsmDataMeasureValue inGsmDataMeasureValue) // Copy Ctor
      : base(inGsmDataMeasureValue)
    {
    }

    /// <summary>
    /// Determines whether the specified <see cref="object"/> is equal to this instance.
    /// </summary>
    /// <param name="obj">The obj<see cref="object"/> to compare with this instance.</param>
    /// <returns><c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise, <c>false</c>.</returns>
    [SuppressMessage("Style", "IDE0004:Supprimer le cast inutile", Justification = "<En attente>")]
    [SuppressMessage("Sonar", "S1244:Do not check floating point equality with exact values", Justification = "<En attente>")]
    public override bool Equals(object obj) => Equals(obj as GsmDataMeasureValue);

    /// <summary>
    /// Returns the hash code for this instance.
    /// </summary>
    /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
    [SuppressMessage("Style", "IDE0004:Supprimer le cast inutile", Justification = "<En attente>")]
    [SuppressMessage("Sonar", "S1244:Do not check floating point equality with exact values", Justification = "<En attente>")]
    public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

    /// <summary>
    /// The GetMeasureType.
    /// </summary>
    /// <returns>The <see cref="MeasureTypes"/>.</returns>
    public override MeasureTypes GetMeasureType() => MeasureTypes.GsmData;

    #region IEquatable<T> Membres

    /// <summary>
    /// The Equals.
    /// </summary>
    /// <param name="other">The other<see cref="GsmDataMeasureValue"/>.</param>
    /// <returns>The <see cref="bool"/>.</returns>
    [SuppressMessage("Style", "IDE0004:Supprimer le cast inutile", Justification = "<En attente>")]
    [SuppressMessage("Sonar", "S1244:Do not check floating point equality with exact values", Justification = "<En attente>")]
    public bool Equals(GsmDataMeasureValue other)
    {
      // A null argument, or one that is not a GsmDataMeasureValue when reached through
      // Equals(object), is never equal, so no exception is thrown.
      if (ReferenceEquals(null, other))
      {
        return false;
      }

      // The GSM text is compared ordinally, byte for byte, so values differing only in case or
      // culture rules are treated as different.
      if (!string.Equals(Value, other.Value, StringComparison.Ordinal))
      {
        return false;
      }

      // Equality also requires the base class state to match, so two values with the same text can
      // still differ.
      return base.Equals(other);
    }

    /// <summary>
    /// The Equalise.
    /// </summary>
    /// <param name="inOther">The inOther<see cref="object"/>.</param>
    /// <returns>The <see cref="bool"/>.</returns>
    [SuppressMessage("Style", "IDE0004:Supprimer le cast inutile", Justification = "<En attente>")]
    [SuppressMessage("Sonar", "S1244:Do not check floating point equality with exact values", Justification = "<En attente>")]
    public override bool Equalise(object inOther)
    {
      // Only another GsmDataMeasureValue can be merged; anything else, including null, leaves this
      // instance unchanged and reports false.
      if (!(inOther is GsmDataMeasureValue otherValue))
      {
        return false;
      }

      bool hasChanged = false;

      // Uses the same ordinal comparison as Equals, so a merge happens exactly when Equals would
      // fail on the text alone.
      if (!string.Equals(Value, otherValue.Value, StringComparison.Ordinal))
      {
        // Only Value is copied here; base class state is not merged by this method.
        Value = otherValue.Value;
        hasChanged = true;
      }

      // True means this instance was modified, so callers can tell whether anything was taken over
      // from the other value.
      return hasChanged;
    }

    #endregion

    /// <summary>
    /// The Clone.
    /// </summary>
    /// <returns>The <see cref="object"/>.</returns>
    public override object Clone() => new GsmDataMeasureValue(this);
  }
}
