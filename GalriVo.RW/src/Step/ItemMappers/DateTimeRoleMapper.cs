/*
 * Maps DATE_TIME_ROLE entities. The base mapper adds only the keyword on top of NamedItemMapper,
 * and DateTimeRoleMapper fixes the item type to DateTimeRole and copies its Name property through
 * the name accessors.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class DateTimeRoleBaseMapper<TItem> : NamedItemMapper<TItem>
        where TItem : class, new()
    {
        private static readonly string[] syntaxes = {"DATE_TIME_ROLE"};

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }
    }

    internal class DateTimeRoleMapper : DateTimeRoleBaseMapper<DateTimeRole>
    {
        protected override void SetName(DateTimeRole inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override string GetName(DateTimeRole inItem)
        {
            return inItem.Name;
        }
    }
}
