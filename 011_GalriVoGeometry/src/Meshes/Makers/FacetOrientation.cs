namespace GalriVo.Geometry.Meshes.Makers
{
   /// <summary>
   /// The values give the sign of the winding: CCW is +1, CW is -1, and Unknown is 0.
   /// </summary>
   public enum FacetOrientation
   {
      Unknown = 0,
      CCW = 1,
      CW = -1
   }
}
