/*
 * Links an attribute value string to the IdAttributeSelect item it identifies; both start null.
 */
namespace GalriVo.RW.Step.Items
{
    public class IdAttribute
    {
        public string AttributeValue { get; set; }
        public IdAttributeSelect IdentifiedItem { get; set; }

        public IdAttribute()
        {
            AttributeValue = null;
            IdentifiedItem = null;
        }
    }
}
