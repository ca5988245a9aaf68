using System.Runtime.Serialization;

using GalriVo.Core.Attributes;

namespace GalriVo.Base.Data
{
  /// <summary>
  /// <see cref="Gender"/> enum represent a gender.
  /// </summary>
  [DataContract]
  public enum Gender
  {
    /// <summary>
    /// Male gender.
    /// </summary>
    [EnumMember]
    [LocalisableDescription("Gender_Male", typeof(Properties.Resources))]
    Male = 0,
    /// <summary>
    /// Female gender.
    /// </summary>
    [EnumMember]
    [LocalisableDescription("Gender_Female", typeof(Properties.Resources))]
    Female = 1,
  }
}
