using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    /// <summary>
	/// Class representing a STEP entity of the type SECURITY_CLASSIFICATION_LEVEL.
	/// </summary>
    public class SecurityClassificationLevel : RepresentationItem, DateAndTimeItem
    {

    }

}
