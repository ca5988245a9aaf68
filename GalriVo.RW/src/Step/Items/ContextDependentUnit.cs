/*
 * Named unit that carries its own dimensional exponents and a name.
 */
namespace GalriVo.RW.Step.Items
{
    public class ContextDependentUnit :
        IContextUnit,
        INamedUnit
    {
        public DimensionalExponents Dimensions { get; set; }
        public string Name { get; set; }
    }
}
