/*
 * Named unit given by an SI unit name and an optional prefix; a null prefix means no prefix.
 */
namespace GalriVo.RW.Step.Items
{
    public class SiUnit :
        IContextUnit,
        INamedUnit
    {
        public SiPrefix? Prefix { get; set; }
        public SiUnitName Name { get; set; }
    }
}
