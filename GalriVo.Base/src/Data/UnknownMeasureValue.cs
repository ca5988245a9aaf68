using GalriVo.Base.Actions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace GalriVo.Base.Data
{
  /// <summary>
  /// Defines the <see cref="UnknownMeasureValue" />.
  /// </summary>
  public sealed class UnknownMeasureValue : StringMeasureValue, IUnknownMeasureValue, IEquatable<UnknownMeasureValue>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="UnknownMeasureValue"/> class.
    /// </summary>
    /// <param name="inValue">The inValue<see cref="string"/>.</param>
    [SuppressMessage("Style", "IDE0006:Missing suffix call", Justification = "<Pending>")]
    public UnknownMeasureValue(string inValue)
      : base(inValue)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnknownMeasureValue"/> class.
    /// </summary>
    /// <param name="inSerializedValue">The inSerializedValue<see cref="string"/>.</param>
    /// <param name="inSerializationVersion">The inSerializationVersion<see cref="int"/>.</param>
    [SuppressMessage("Style", "IDE0051:Supprimer les membres privés non utilisés", Justification = "This constructor is used by the CreateInstance to create an object from a string.")]
    public UnknownMeasureValue(string inSerializedValue, int inSerializationVersion)
      : base(inSerializedValue, inSerializationVersion)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnknownMeasureValue"/> class.
    /// </summary>
    /// <param name="inUnknownMeasureValue">The inUnknownMeasureValue<see cref="UnknownMeasureValue"/>.</param>
    public UnknownMeasureValue(UnknownMeasureValue inUnknownMeasureValue) // Copy Ctor
      : base(inUnknownMeasureValue)
    {
    }

    /// <summary>
    /// Determines whether the specified <see cref="object"/> is equal to this instance.
    /// </summary>
    /// <param name="obj">The obj<see cref="object"/> to compare with this instance.</param>
    /// <returns><c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise, <c>false</c>.</returns>
    [SuppressMessage("Style", "IDE0004:Supprimer le cast inutile", Justification = "<En attente>")]
    [SuppressMessage("Sonar", "S1244:Do not check floating point equality with exact values", Justification = "<En attente>")]
    public override bool Equals(object obj) => Equals(obj as UnknownMeasureValue);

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
    public override MeasureTypes GetMeasureType() => MeasureTypes.Unknown;

    #region IEquatable<T> Members

    /// <summary>
    /// The Equals.
    /// </summary>
    /// <param name="other">The other<see cref="UnknownMeasureValue"/>.</param>
    /// <returns>The <see cref="bool"/>.</returns>
    [SuppressMessage("Style", "IDE0004:Supprimer le cast inutile", Justification = "<En attente>")]
    [SuppressMessage("Sonar", "S1244:Do not check floating point equality with exact values", Justification = "<En attente>")]
    public bool Equals(UnknownMeasureValue other)
    {
      // A null argument, or one of another type when reached through Equals(object), is never
      // equal.
      if (ReferenceEquals(null, other))
      {
        return false;
      }

      // The text is compared ordinally, so case or culture differences make two values unequal.
      if (!string.Equals(Value, other.Value, StringComparison.Ordinal))
      {
        return false;
      }

      // Matching text is not enough; the base class state must also be equal.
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
      // Only another UnknownMeasureValue can be merged; any other object, or null, changes nothing
      // and returns false.
      if (!(inOther is UnknownMeasureValue otherValue))
      {
        return false;
      }

      bool hasChanged = false;

      // Same ordinal comparison as Equals, so the copy happens only when the texts really differ.
      if (!string.Equals(Value, otherValue.Value, StringComparison.Ordinal))
      {
        Value = otherValue.Value;
        hasChanged = true;
      }

      // Only Value is taken over; the result is true just when it was replaced.
      return hasChanged;
    }

    #endregion

    /// <summary>
    /// The Clone.
    /// </summary>
    /// <returns>The <see cref="object"/>.</returns>
    public override object Clone() => new UnknownMeasureValue(this);
  }
}
