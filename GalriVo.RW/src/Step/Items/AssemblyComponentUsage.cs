namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Объекты английской объекты.
    /// </summary>
    public class AssemblyComponentUsage : ProductDefinitionUsage, ProjectItem
    {
        /// <summary>
        /// Defaults to empty.
        /// </summary>
        public string ReferenceDesignator { get; set; } = string.Empty;
    }
}
