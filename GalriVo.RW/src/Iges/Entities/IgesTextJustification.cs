/*
 * Justification values 0 to 3 with None as zero; Right is 1 and Left is 3.
 */
namespace GalriVo.RW.Iges.Entities
{
    public enum IgesTextJustification
    {
        None = 0,
        Right = 1,
        Center = 2,
        Left = 3
    }
}
