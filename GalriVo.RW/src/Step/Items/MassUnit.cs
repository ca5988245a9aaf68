/*
 * Empty marker class implementing IDimensionUnit and INamedUnit.
 */
namespace GalriVo.RW.Step.Items
{
    public class MassUnit :
        IDimensionUnit,
        INamedUnit
    {
    }
}
