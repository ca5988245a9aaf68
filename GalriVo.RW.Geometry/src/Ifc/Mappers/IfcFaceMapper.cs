/*
 * Maps IFC faces onto Face and stores their bound lists. After reading, it attaches a color taken
 * from styling and drops bounds whose reference is null.
 */
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Loops;
using GalriVo.Geometry.Surfaces;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Geometry.Step.Extensions;
using GalriVo.RW.Ifc.ItemMappers;
using Geometry = GalriVo.Geometry;

namespace GalriVo.RW.Geometry.Ifc.Mappers
{
  internal class IfcFaceMapper : IfcFaceBaseMapper<Face, FaceBound>
  {
    protected override void SetBounds(Face inItem, System.Collections.Generic.List<FaceBound> inBounds)
    {
      inItem.SetBoundList(inBounds, false);
    }

    protected override void SetBound(Face inItem, int inIndix, FaceBound inBound)
    {
      inItem.SetBound(inIndix, inBound, false);
    }

    protected override void AfterReadingFileTyped(int inId, Face inItem, IBinder inBinder, Express.ExpressFile inFile)
    {
      base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);

      // Uses the entity id and the binder to look up styling for this face.
      inItem.SetColorFromStyledItem(inId, inBinder);

      // Runs after the base step, so the face keeps only the bounds that actually resolved to an
      // object.
      inItem.RemoveBoundsWithNullPointer();


    }

    protected override System.Collections.Generic.List<FaceBound> GetBounds(Face inItem)
    {
      return inItem.BoundList;
    }
  }
}
