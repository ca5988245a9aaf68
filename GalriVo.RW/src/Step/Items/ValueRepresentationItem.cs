namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// сведения об одном измерении в измерительной системе.
    /// </summary>
    public sealed class ValueRepresentationItem : RepresentationItem
    {
        /// <summary>
        /// ValueFormatTypeQualifier,  единица измерения может быть указано, например, радиан или градус для угла размера.
        /// NumericFormat, искусство измерения или размер, которые можно было бы распечатать или сделать то, что люди можно прочитать.
        /// </summary>
        /// <see cref="ValueFormatTypeQualifier"/>
        /// <see cref="NumericFormatETC10303_41999"/>
        public MeasureValue ValueComponent { get; set; }
    }
}
