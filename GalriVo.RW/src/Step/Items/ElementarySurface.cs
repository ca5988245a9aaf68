/*
 * Abstract surface adding a 3D axis placement; Plane, CylindricalSurface and ConicalSurface derive
 * from it.
 */
namespace GalriVo.RW.Step.Items
{
  internal abstract class ElementarySurface :
      Surface
  {
    public Axis2Placement3D Position { get; set; }

    protected ElementarySurface() : base()
    {
    }
  }
}
