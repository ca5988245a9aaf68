/*
 * Attaches a name string to an item of type TNameAttributeSelect; both the value and the named
 * item start null.
 */
namespace GalriVo.RW.Step.Items
{
    public class NameAttribute<TNameAttributeSelect> where TNameAttributeSelect : class
    {
        public string AttributeValue { get; set; }
        public TNameAttributeSelect NamedItem { get; set; }

        public NameAttribute()
        {
            AttributeValue = null;
            NamedItem = default(TNameAttributeSelect);
        }
    }
}
