using System.Collections.Generic;

namespace GalriVo.RW.Stl
{
  /// <summary>
  /// A named solid built by the default StlMapper: the facets read between "solid" and
  /// "endsolid" (or all facets of a binary file).
  /// </summary>
  public class Solid
  {
    public string Name { get; set; }

    public List<Facet> Facets { get; set; }
  }
}
