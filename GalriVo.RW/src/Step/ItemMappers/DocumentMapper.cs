/*
 * Concrete DOCUMENT mapper for the Document item: each accessor reads or writes one property (Id,
 * Name, Description or Kind), so the read and write order stays that of the base mapper. Kind is a
 * DocumentType, the type the base casts bound references to.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class DocumentMapper : DocumentBaseMapper<Document, DocumentType>
    {
        #region Protected Methods

        protected override void SetId(Document inItem, string inId)
        {
            inItem.Id = inId;
        }

        protected override void SetName(Document inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetDescription(Document inItem, string inDescription)
        {
            inItem.Description = inDescription;
        }

        /// <summary>
        /// Invoked through the binder callback set up in the base Read, not directly.
        /// </summary>
        protected override void SetKind(Document inItem, DocumentType inKind)
        {
            inItem.Kind = inKind;
        }

        protected override string GetId(Document inItem)
        {
            return inItem.Id;
        }

        protected override string GetName(Document inItem)
        {
            return inItem.Name;
        }

        protected override string GetDescription(Document inItem)
        {
            return inItem.Description;
        }

        protected override DocumentType GetKind(Document inItem)
        {
            return inItem.Kind;
        }

        #endregion Protected Methods
    }
}
