/*
 * Generic styled item pairing one item with a list of style assignments; neither property is
 * initialized here.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Step.Items
{
    public class StyledItem<TRepresentationItem, TPresentationStyleAssignment> :
        RepresentationItem,
        InvisibleItem
    {

        public List<TPresentationStyleAssignment> Styles { get; set; }
        public TRepresentationItem Item { get; set; }
    }
}
