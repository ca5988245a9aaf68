/*
 * Surface side style with a name and a list of style elements.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Step.Items
{
    public class SurfaceSideStyle :
        SurfaceSideStyleSelect
    {
        public string Name { get; set; }
        //SET[1:?]
        public List<SurfaceStyleElementSelect> Styles { get; set; }

        public SurfaceSideStyle() : base()
        {
            Name = string.Empty;
            // Starts null; the list must be created before styles are added.
            Styles = null;
        }
    }
}
