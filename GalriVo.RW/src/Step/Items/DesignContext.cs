/*
 * Product definition context whose life-cycle stage is preset to the constant "design".
 */
namespace GalriVo.RW.Step.Items
{
    public class DesignContext :
        ProductDefinitionContext
    {
        public const string LifeCycleStageDescr = "design";

        public DesignContext() : base()
        {
            LifeCycleStage = LifeCycleStageDescr;
        }
    }
}
