using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.Parameters.Validation;
using GalriVo.Base.Properties;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace GalriVo.Base.Data
{
  /// <summary>
  /// Defines the <see cref="TemperatureMeasureValue" />.
  /// </summary>
  public sealed class TemperatureMeasureValue : DoubleMeasureValue, ITemperatureMeasureValue, IEquatable<TemperatureMeasureValue>
  {
    /// <summary>
    /// The temperature in Celsius.
    /// </summary>
    [TemperatureParameterType(Min = Minimum.StrictlySuperiorThan,
                              MinValue = 0,
                              Unit = global::GalriVo.Base.Parameters.Units.Temperature.Celsius,
                              Name = nameof(Resources.MeasureData_Temperature),
                              ResourceType = typeof(Resources))]
    [IgnoreEntityFramework]
    [XmlIgnore]
    [IgnoreDataMember]
    public double Temperature
    {
      // Temperature is only another name for the inherited Value; the attribute above describes it
      // to the editor as a value in Celsius that must be strictly greater than 0.
      get => Value;
      set => Value = value;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TemperatureMeasureValue"/> class.
    /// </summary>
    /// <param name="inValue">The inValue<see cref="double"/>.</param>
    public TemperatureMeasureValue(double inValue)
      : base(inValue)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TemperatureMeasureValue"/> class.
    /// </summary>
    /// <param name="inSerializedValue">The inSerializedValue<see cref="string"/>.</param>
    /// <param name="inSerializationVersion">The inSerializationVersion<see cref="int"/>.</param>
    [SuppressMessage("Style", "IDE0051:Supprimer les membres privés non utilisés", Justification = "This constructor is used by the CreateInstance to create an object from a string.")]
    public TemperatureMeasureValue(string inSerializedValue, int inSerializationVersion)
      : base(inSerializedValue, inSerializationVersion)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TemperatureMeasureValue"/> class.
    /// </summary>
    /// <param name="inTemperatureMeasureValue">A TemperatureMeasureValue to clone.</param>
    public TemperatureMeasureValue(TemperatureMeasureValue inTemperatureMeasureValue) // Copy Ctor
      : base(inTemperatureMeasureValue)
    {
    }

    /// <summary>
    /// Determines whether the specified <see cref="object"/> is equal to this instance.
    /// </summary>
    /// <param name="obj">The obj<see cref="object"/> to compare with this instance.</param>
    /// <returns><c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise, <c>false</c>.</returns>
    [SuppressMessage("Style", "IDE0004:Supprimer le cast inutile", Justification = "<En attente>")]
    [SuppressMessage("Sonar", "S1244:Do not check floating point equality with exact values", Justification = "<En attente>")]
    public override bool Equals(object obj) => Equals(obj as TemperatureMeasureValue);

    /// <summary>
    /// Returns the hash code for this instance.
    /// </summary>
    /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
    [SuppressMessage("Style", "IDE0004:Supprimer le cast inutile", Justification = "<En attente>")]
    [SuppressMessage("Sonar", "S1244:Do not check floating point equality with exact values", Justification = "<En attente>")]
    public override int GetHashCode() => GetMeasureType().GetHashCode();

    /// <summary>
    /// The GetMeasureType.
    /// </summary>
    /// <returns>The <see cref="MeasureTypes"/>.</returns>
    public override MeasureTypes GetMeasureType() => MeasureTypes.Temperature;

    #region IEquatable<T> Members

    /// <summary>
    /// The Equals.
    /// </summary>
    /// <param name="other">The other<see cref="TemperatureMeasureValue"/>.</param>
    /// <returns>The <see cref="bool"/>.</returns>
    [SuppressMessage("Style", "IDE0004:Supprimer le cast inutile", Justification = "<En attente>")]
    [SuppressMessage("Sonar", "S1244:Do not check floating point equality with exact values", Justification = "<En attente>")]
    public bool Equals(TemperatureMeasureValue other)
    {
      // A null argument, or any object that is not a TemperatureMeasureValue, is never equal.
      if (ReferenceEquals(null, other))
      {
        return false;
      }

      // Temperatures within 0.0001 of each other, for example 20.00005 and 20.0001, count as
      // equal, so tiny floating point differences do not break equality.
      if (!Value.EqualsWithTol(other.Value, Maths.Tolerances.Temperature))
      {
        return false;
      }

      // The base class state must also match for the two values to be equal.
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
      // Only another TemperatureMeasureValue can be merged; anything else changes nothing and
      // returns false.
      if (!(inOther is TemperatureMeasureValue otherValue))
      {
        return false;
      }

      bool hasChanged = false;

      // Uses the same 0.0001 tolerance as Equals, so a difference below it is not copied and
      // Equalise returns false.
      if (!Value.EqualsWithTol(otherValue.Value, Maths.Tolerances.Temperature))
      {
        // Only Value is taken over; base class state is not merged here.
        Value = otherValue.Value;
        hasChanged = true;
      }

      return hasChanged;
    }

    #endregion

    /// <summary>
    /// The Clone.
    /// </summary>
    /// <returns>The <see cref="object"/>.</returns>
    public override object Clone() => new TemperatureMeasureValue(this);
  }
}
