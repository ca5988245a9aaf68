/*
 * Binds SecurityClassification items to the security-classification mapping, with
 * SecurityClassificationLevel as the referenced level type. Name, purpose and security level each
 * map one-to-one onto the item's properties.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    class SecurityClassificationMapper : SecurityClassificationBaseMapper<SecurityClassification, SecurityClassificationLevel>
    {
        protected override void SetName(SecurityClassification inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetPurpose(SecurityClassification inItem, string inPurpose)
        {
            inItem.Purpose = inPurpose;
        }

        /// <summary>
        /// Called from the binder callback in the base Read, with the value already cast to
        /// SecurityClassificationLevel.
        /// </summary>
        protected override void SetSecurityLevel(SecurityClassification inItem, SecurityClassificationLevel inSecurityLevel)
        {
            inItem.SecurityLevel = inSecurityLevel;
        }

        protected override string GetName(SecurityClassification inItem)
        {
            return inItem.Name;
        }

        protected override string GetPurpose(SecurityClassification inItem)
        {
            return inItem.Purpose;
        }

        protected override SecurityClassificationLevel GetSecurityLevel(SecurityClassification inItem)
        {
            return inItem.SecurityLevel;
        }
    }
}
