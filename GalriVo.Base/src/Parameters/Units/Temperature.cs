/*
 * Enumerates temperature units as byte values Celsius 0, Kelvin 1 and Fahrenheit 2, each with a
 * Resource string and a localisable description key.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Properties;
using GalriVo.Core.Attributes;
using System.Runtime.Serialization;

namespace GalriVo.Base.Parameters.Units
{
	/// <summary>
	/// Defines a <see cref="Parameter"/> unit for temperature.
	/// </summary>
    [DataContract]
    public enum Temperature : byte
    {
        /// <summary>
        /// The Resource argument is a plain string, so the compiler will not catch a mismatch in
        /// its spelling; only the nameof key is checked.
        /// </summary>
        [Resource("GalriVo.Base.Images.temperature.celcius", typeof(Resources))]
        [LocalisableDescription(nameof(Resources.Global_Celsius), typeof(Resources))]
        [EnumMember]
        Celsius,

        [Resource("GalriVo.Base.Images.temperature.kelvin", typeof(Resources))]
        [LocalisableDescription(nameof(Resources.Global_Kelvin), typeof(Resources))]
        [EnumMember]
        Kelvin,

        [Resource("GalriVo.Base.Images.temperature.fahrenheit", typeof(Resources))]
        [LocalisableDescription(nameof(Resources.Global_Fahrenheit), typeof(Resources))]
        [EnumMember]
        Fahrenheit
    }
}
