namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// изображен транзакции, такие как членство, используется для получения Representation_Item на ProductDefinition.
    /// </summary>
    public class ProductDefinitionUsage : ProductDefinitionRelationship
    {
    }
}
