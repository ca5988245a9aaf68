/*
 * Tells whether a computed parameter's value is current; UpToDate is 0, so a default-initialised
 * status reads as up to date, and OutOfDate is implicitly 1.
 */
using GalriVo.Core.Attributes;
using GalriVo.Base.Properties;
using System.Runtime.Serialization;

namespace GalriVo.Base.Parameters
{
    [DataContract]
    public enum ComputedParameterStatus : int
    {
        [LocalisableDescription("ComputedParameterStatus_UpToDate", typeof(Resources))]
        [EnumMember]
        UpToDate = 0,

        [LocalisableDescription("ComputedParameterStatus_OutOfDate", typeof(Resources))]
        [EnumMember]
        OutOfDate
    }
}
