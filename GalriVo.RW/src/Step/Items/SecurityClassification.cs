using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    /// <summary>
	/// Class representing a STEP entity of the type SECURITY_CLASSIFICATION.
	/// </summary>
    public class SecurityClassification : RepresentationItem, DateAndTimeItem
    {
        #region Properties

        /// <summary>
        /// The specific purpose for the classification.
        /// </summary>
        public string Purpose { get; set; }

        /// <summary>
        /// The classification which indicate that the predicate-value has passed a predetermined security test.
        /// </summary>
        public SecurityClassificationLevel SecurityLevel { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Purpose starts empty and the level starts unset, so SecurityLevel must be checked for
        /// null before use.
        /// </summary>
        public SecurityClassification()
            : base()
        {
            Purpose = string.Empty;
            SecurityLevel = null;
        }

        #endregion
    }
}
