namespace GalriVo.RW.Step.Items
{
    /// <summary>
	/// Wrapper-class for items of the type REPRESENTATION_ITEM in the express schema.
	/// </summary>
    public abstract class RepresentationItem : Item, LayeredItem
    {
        #region Properties

        public string Name { get; set; }

        #endregion

        /// <summary>
        /// Defaults to an empty name so that writing never meets a null name from this constructor.
        /// </summary>
        protected RepresentationItem()
            : base()
        {
            Name = string.Empty;
        }

        protected RepresentationItem(string inName)
            : base()
        {
            Name = inName;
        }
    }
}
