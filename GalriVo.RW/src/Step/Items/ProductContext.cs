/*
 * Application context element with a discipline type; subclasses such as MechanicalContext preset
 * it.
 */
namespace GalriVo.RW.Step.Items
{
    public class ProductContext :
        ApplicationContextElement,
        ProjectItem,
        DateAndTimeItem
    {
        public string DisciplineType { get; set; }

        public ProductContext() : base()
        {
            DisciplineType = string.Empty;
        }
    }
}
