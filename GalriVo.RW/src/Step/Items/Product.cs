/*
 * Product with id, name, description and a list of product contexts; it supplies the user name and
 * description at the end of the formation and definition chain.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Step.Items
{
    public class Product :
        Item,
        ProductOrFormationOrDefinition,
        ProjectItem, DateAndTimeItem
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public List<ProductContext> ProductContextList { get; set; }

        public Product() : base()
        {
            Id = string.Empty;
            Name = string.Empty;
            Description = string.Empty;
            ProductContextList = new List<ProductContext>();
        }

        /// <summary>
        /// Returns Id rather than Name; ProductDefinitionFormation and ProductDefinition defer to
        /// this when linked.
        /// </summary>
        public string GetUserName() { return Id; }
        public string GetUserDescription() { return Description; }
    }
}
