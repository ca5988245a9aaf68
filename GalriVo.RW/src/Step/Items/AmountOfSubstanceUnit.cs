/*
 * Empty marker class implementing IDimensionUnit and INamedUnit, with no data of its own.
 */
namespace GalriVo.RW.Step.Items
{
    public class AmountOfSubstanceUnit :
        IDimensionUnit,
        INamedUnit
    {
    }
}
