/*
 * Extension method on the mapper store; its body registers nothing.
 */
namespace GalriVo.RW.Catia3dXml.Extensions
{
    static class ItemMapperStoreExtensions
    {
        public static void AddDefaultCatia3dXmlMappers(this Catia3dXmlItemMapperStore inStore)
        {
        }
    }
}
