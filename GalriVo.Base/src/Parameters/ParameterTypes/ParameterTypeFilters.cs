/*
 * Bit flags selecting which parameter type paths a tree walk returns; each member is a distinct
 * power of two, so they combine, for example OnlyNumerics | GetSubProperties gives 3.
 */
using GalriVo.Core.Attributes;
using GalriVo.Base.Parameters.ParameterTypes;
using System.Runtime.Serialization;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    /// <summary>
    /// Defines available filter within the PropertyInfoTree
    /// </summary>
    [DataContract]
    [System.Flags]
    public enum ParameterTypeFilters
    {
        /// <summary>
        /// HasFlag(None) is true for any value, so test for None with equality instead.
        /// </summary>
        [LocalisableDescription("ParameterTypeFilter_None", typeof(Properties.Resources))]
        [EnumMember]
        None = 0,

        [LocalisableDescription("ParameterTypeFilter_OnlyNumerics", typeof(Properties.Resources))]
        [EnumMember]
        OnlyNumerics = 1,

        [LocalisableDescription("ParameterTypeFilter_GetSubProperties", typeof(Properties.Resources))]
        [EnumMember]
        GetSubProperties = 2,

        /// <summary>
        /// The Include flags continue the doubling at 4, 8 and 16; a further flag needs 32 to stay
        /// distinct.
        /// </summary>
        [LocalisableDescription("ParameterTypeFilter_IncludeIsSelected", typeof(Properties.Resources))]
        [EnumMember]
        IncludeIsSelected = 4,


        [LocalisableDescription("ParameterTypeFilter_IncludeIsExpanded", typeof(Properties.Resources))]
        [EnumMember]
        IncludeIsExpanded = 8,

        [LocalisableDescription("ParameterTypeFilter_IncludeIsReadOnly", typeof(Properties.Resources))]
        [EnumMember]
        IncludeIsReadOnly = 16
    }
}
