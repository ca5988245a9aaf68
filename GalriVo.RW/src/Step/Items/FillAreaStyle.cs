/*
 * Fill styling types: a named FillAreaStyle holding fill style selects, a colour fill that derives
 * from the select, and the abstract select base.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Step.Items
{
    public class FillAreaStyle
    {
        public string Name { get; set; }
        public List<FillStyleSelect> FillStyles { get; set; }

        public FillAreaStyle() : base()
        {
            Name = string.Empty;
            // Starts null, not empty, so the list must be created before styles are added.
            FillStyles = null;
        }
    }

    public class FillAreaStyleColour :
        FillStyleSelect
    {
        public string Name { get; set; }
        public IColour FillColour { get; set; }

        public FillAreaStyleColour() : base()
        {
            Name = string.Empty;
            // Any IColour fits here; a plain Colour reports HasColourValue as false.
            FillColour = null;
        }
    }

    public abstract class FillStyleSelect
    {
        protected FillStyleSelect() : base()
        {
        }
    }
}
