/*
 * Application context element carrying a market segment type string, empty by default.
 */
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    public class ProductConceptContext :
        ApplicationContextElement
    {
        public string MarketSegmentType { get; set; }

        public ProductConceptContext() : base()
        {
            MarketSegmentType = string.Empty;
        }
    }
}
