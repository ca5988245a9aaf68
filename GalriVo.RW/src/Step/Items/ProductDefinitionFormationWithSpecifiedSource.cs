/*
 * Product definition formation that records a make-or-buy source, defaulting to Not_Known.
 */
namespace GalriVo.RW.Step.Items
{
    internal class ProductDefinitionFormationWithSpecifiedSource :
        ProductDefinitionFormation
    {
        public Source MakeOrBuy { get; set; }

        public ProductDefinitionFormationWithSpecifiedSource() : base()
        {
            MakeOrBuy = Source.Not_Known;
        }
    }
}
