/*
 * Product context whose discipline type is preset to the constant "mechanical".
 */
namespace GalriVo.RW.Step.Items
{
    public class MechanicalContext :
        ProductContext
    {
        public const string DisciplineTypeDescr = "mechanical";

        public MechanicalContext() : base()
        {
            DisciplineType = DisciplineTypeDescr;
        }
    }
}
