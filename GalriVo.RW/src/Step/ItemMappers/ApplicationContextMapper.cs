/*
 * Binds the generic application-context mapping to the ApplicationContext item class by copying
 * its Name property; the keyword and attribute order come from ApplicationContextBaseMapper.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class ApplicationContextMapper : ApplicationContextBaseMapper<ApplicationContext> {
        protected override void SetName(ApplicationContext inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override string GetName(ApplicationContext inItem)
        {
            return inItem.Name;
        }
    }
}
