/*
 * Decides whether one visual may be the child of another by checking type lists on both sides; a
 * null list sets no rule.
 */
using System.Linq;
using GalriVo.Base.UI.Visuals;

namespace GalriVo.Base.Extensions;

public static class VisualExtensions
{
    public static bool CanBeChild(this IVisual inParent, IVisual inChild)
    {
        // On each side the deny list is checked before the allow list, and all four checks must
        // pass. Matching uses the exact runtime type, so a subclass of a listed type does not
        // match.
        if (inParent.NotAllowedChildTypes != null && inParent.NotAllowedChildTypes.Contains(inChild.GetType()))
        {
            return false;
        }
        if (inParent.AllowedChildTypes != null && !inParent.AllowedChildTypes.Contains(inChild.GetType()))
        {
            return false;
        }
        if (inChild.NotAllowedParentTypes != null && inChild.NotAllowedParentTypes.Contains(inParent.GetType()))
        {
            return false;
        }
        if (inChild.AllowedParentTypes != null && !inChild.AllowedParentTypes.Contains(inParent.GetType()))
        {
            return false;
        }

        return true;
    }
}
