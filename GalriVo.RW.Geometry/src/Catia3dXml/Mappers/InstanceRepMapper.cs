/*
 * Maps a 3DXML InstanceRep onto a plain AssembliesAssembly. No occurrence or transformation is
 * created. The instance is added as a child of its aggregating assembly, and the referenced
 * assembly is added as a child of the instance. Name and visibility are copied.
 */
using GalriVo.Geometry.Assemblies;
using GalriVo.RW.Catia3dXml;
using GalriVo.RW.Catia3dXml.ItemMappers;

namespace GalriVo.RW.Geometry.Catia3dXml.Mappers
{
    internal class InstanceRepMapper : InstanceRepBaseMapper<AssembliesAssembly, AssembliesAssembly, IAssembly>
    {
        protected override void SetName(AssembliesAssembly inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        protected override void SetIsAggregatedBy(AssembliesAssembly inItem, AssembliesAssembly inIsAggregatedBy)
        {
            inIsAggregatedBy.AddAssemblyRaw(inItem);
        }

        protected override void SetIsInstanceOf(AssembliesAssembly inItem, IAssembly inIsInstanceOf)
        {
            inItem.AddAssemblyRaw(inIsInstanceOf);
        }

        protected override void SetGeneralAttributesTyped(AssembliesAssembly inItem, ICatia3dXmlBinder inBinder, Catia3dXmlFile inFile, bool inVisible, bool inSelectable)
        {
            inItem.SetIsVisibleRaw(inVisible);
        }
    }
}
