namespace GalriVo.RW.CoreTech.Wrapper.Enums
{
  /// <summary>
  /// How the kernel handles bodies that hold several lumps.
  /// </summary>
  internal enum CT_BODY_POLICY
  {
    /// <summary> Don't modify the multi lumped body </summary>
    AS_IS = -1,
    /// <summary> The inifity of lumps is split in multi bodies </summary>
    SPLIT_MULTI_LUMP = 0,
    /// <summary> Find the true graph and split the multi lumps in multi bodies </summary>
    FIND_MULTI_LUMP = 1,
  };
}
