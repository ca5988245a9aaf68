/*
 * Binds the DOCUMENT_TYPE base mapper to the DocumentType item, storing its single string
 * attribute in the ProductDataType property.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class DocumentTypeMapper : DocumentTypeBaseMapper<DocumentType>
    {
        #region Protected Methods

        protected override void SetProductDataType(DocumentType inItem, string inProductDataType)
        {
            inItem.ProductDataType = inProductDataType;
        }

        protected override string GetProductDataType(DocumentType inItem)
        {
            return inItem.ProductDataType;
        }

        #endregion Protected Methods
    }
}
