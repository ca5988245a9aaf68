/*
 * Lists the aggregate operations a parameter query can apply. Each is serialized by name through
 * DataContract and given a localisable label whose key is checked at compile time by nameof.
 */
using GalriVo.Base.Properties;
using GalriVo.Core.Attributes;
using System.Runtime.Serialization;

namespace GalriVo.Base.Parameters.Queries
{
    /// <summary>
    /// Defines a <see cref="Parameter"/> QueryFunction.
    /// </summary>
    [DataContract]
    public enum QueryFunction
    {
        /// <summary>
        /// Count is 0, and the int values follow declaration order, so inserting a member shifts
        /// Average through Sum.
        /// </summary>
        [LocalisableDescription(nameof(Resources.QueryFunction_Count), typeof(Resources))]
        [EnumMember]
        Count,
        [LocalisableDescription(nameof(Resources.QueryFunction_Average), typeof(Resources))]
        [EnumMember]
        Average,
        [LocalisableDescription(nameof(Resources.QueryFunction_Min), typeof(Resources))]
        [EnumMember]
        Min,
        [LocalisableDescription(nameof(Resources.QueryFunction_Max), typeof(Resources))]
        [EnumMember]
        Max,
        [LocalisableDescription(nameof(Resources.QueryFunction_Sum), typeof(Resources))]
        [EnumMember]
        Sum
    }
}
