/*
 * Byte-sized data-contract enum choosing between a Substance 3D and a PBR material model; both
 * members point to the same image resource name, and only their description keys differ.
 */
using GalriVo.Base.Attributes;
using GalriVo.Core.Attributes;
using GalriVo.Geometry.Properties;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Materials
{
    [DataContract]
    [LocalisableDescription("MaterialModel", typeof(Resources))]
    public enum MaterialModel : byte
    {
        [Base.Attributes.Resource("GalriVo.Geometry.Images.material.model.sbsar", typeof(Properties.Resources))]
        [LocalisableDescription("MaterialModel_Substance3D", typeof(Resources))]
        [EnumMember]
        Substance3D = 0,

        [Base.Attributes.Resource("GalriVo.Geometry.Images.material.model.sbsar", typeof(Properties.Resources))]
        [LocalisableDescription("MaterialModel_PBR", typeof(Resources))]
        [EnumMember]
        PBR = 1,
    }
}
