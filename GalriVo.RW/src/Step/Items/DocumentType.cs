/*
 * Wraps a single product data type string, null until set.
 */
namespace GalriVo.RW.Step.Items
{
    public class DocumentType : Item
    {
        public string ProductDataType { get; set; }

        public DocumentType()
        {
            ProductDataType = null;
        }
    }
}
