/*
 * Sort direction for query ordering: Increasing is 0 and thus the default value, Decreasing is 1;
 * each member carries an image resource and a description key.
 */
using GalriVo.Core.Attributes;
using GalriVo.Base.Attributes;
using GalriVo.Base.Properties;
using System.Runtime.Serialization;

namespace GalriVo.Base.Parameters.Queries
{
    [DataContract]
    public enum OrderMethod : int
    {
        [Resource("GalriVo.Base.Images.ordermethod.increasing", typeof(Resources))]
        [LocalisableDescription("OrderMethod_Increasing", typeof(Resources))]
        [EnumMember]
        Increasing = 0,
        [Resource("GalriVo.Base.Images.ordermethod.decreasing", typeof(Resources))]
        [LocalisableDescription("OrderMethod_Decreasing", typeof(Resources))]
        [EnumMember]
        Decreasing = 1
    }
}
