using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    public class SurfaceStyleFillArea : SurfaceStyleElementSelect
    {
        #region Constructor

        public SurfaceStyleFillArea()
        {
            // The fill area is unset until it is assigned or read.
            FillArea = null;
        }

        #endregion

        /// <summary>
        /// Used to describe a sub-area which is filled with a specified color.
        /// </summary>
        public FillAreaStyle FillArea { get; set; }
    }
}
