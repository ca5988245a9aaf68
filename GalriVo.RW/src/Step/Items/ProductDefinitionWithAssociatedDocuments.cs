/*
 * Product definition carrying a list of associated Document objects, which starts as an empty
 * list.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Step.Items
{
    public class ProductDefinitionWithAssociatedDocuments : ProductDefinition
    {
        public List<Document> DocumentationIds { get; set; }

        public ProductDefinitionWithAssociatedDocuments()
        {
            DocumentationIds = new List<Document>();
        }
    }
}
