/*
 * Concrete mapper for GeneralProperty that implements the id, name and description hooks directly
 * on the item's Id, Name and Description properties. The base mapper decides the attribute order.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class GeneralPropertyMapper : GeneralPropertyBaseMapper<GeneralProperty>
    {
        /// <summary>
        /// Each setter assigns the string taken from the syntax list unchanged; no trimming or
        /// validation happens here.
        /// </summary>
        protected override void SetId(GeneralProperty inItem, string inId)
        {
            inItem.Id = inId;
        }

        protected override void SetName(GeneralProperty inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetDescription(GeneralProperty inItem, string inDescription)
        {
            inItem.Description = inDescription;
        }

        protected override string GetId(GeneralProperty inItem)
        {
            return inItem.Id;
        }

        protected override string GetName(GeneralProperty inItem)
        {
            return inItem.Name;
        }

        protected override string GetDescription(GeneralProperty inItem)
        {
            return inItem.Description;
        }
    }
}
