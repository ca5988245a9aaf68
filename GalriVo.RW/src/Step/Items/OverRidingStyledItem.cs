namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// сведения о стили для себя и всех представлений представления, в котором используется этот объект, представленный объект будет лежать.
    /// </summary>
    public class OverRidingStyledItem<TRepresentationItem, TPresentationStyleAssignment> : StyledItem<TRepresentationItem, TPresentationStyleAssignment>
    {
        /// <summary>
        /// Null until assigned; the style this item overrides.
        /// </summary>
        public StyledItem<TRepresentationItem, TPresentationStyleAssignment> OverRiddenStyle { get; set; } = null;
    }
}
