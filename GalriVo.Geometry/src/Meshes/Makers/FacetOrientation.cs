namespace GalriVo.Geometry.Meshes.Makers
{
   /// <summary>
   /// The values give the sign of the winding: CCW is +1, CW is -1, and Unknown is 0.
   /// </summary>
   public enum FacetOrientation
   {
      Unknown = 0,
      CCW = 1,
      CW = -1,
      /// <summary>Same as Unknown: the three points are aligned.</summary>
      Aligned = Unknown,
      /// <summary>Same as Unknown.</summary>
      Undefined = Unknown,
      /// <summary>Same as CCW.</summary>
      CounterClockwise = CCW,
      /// <summary>Same as CCW.</summary>
      Direct = CCW,
      /// <summary>Same as CW.</summary>
      Indirect = CW
   }
}
