namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// объект субкомбинации (sub-assembly) в структуре комбинации.
    /// </summary>
    public class NextAssemblyUsageOccurrence : AssemblyComponentUsage
    {
    }
}
