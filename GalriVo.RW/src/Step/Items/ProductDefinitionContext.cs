/*
 * Application context element with a life-cycle stage string, empty by default and preset by
 * DesignContext.
 */
namespace GalriVo.RW.Step.Items
{
    public class ProductDefinitionContext :
        ApplicationContextElement
    {
        // ATTRIBUTE
        public string LifeCycleStage { get; set; }

        public ProductDefinitionContext() : base()
        {
            LifeCycleStage = string.Empty;
        }
    }
}
