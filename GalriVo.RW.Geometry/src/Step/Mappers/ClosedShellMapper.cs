/*
 * Maps STEP closed shells onto ClosedShape objects, storing the name and the face list either
 * whole or one face at a time by index. After the file is read, the shape removes any faces that
 * are null. If the binder's simplifier requests shapes as surfaces, the shape is also flagged as a
 * surface.
 */
using GalriVo.Base.Editables;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Shapes;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.ItemMappers;
using System.Collections.Generic;

namespace GalriVo.RW.Geometry.Step.Mappers
{
	internal class ClosedShellMapper : ClosedShellBaseMapper<ClosedShape, Face>
	{
		protected override void SetName(ClosedShape inItem, string inName) => inItem.SetUserNameRaw(inName);

		protected override void SetFaceList(ClosedShape inItem, List<Face> inFaceList)
		{
			inItem.SetFaceListRaw(inFaceList);
		}

		protected override void SetFace(ClosedShape inItem, int inIndix, Face inFace)
		{
			inItem.SetFaceRaw(inIndix, inFace);
		}

		protected override void AfterReadingFileTyped(int inId, ClosedShape inItem, IBinder inBinder, Express.ExpressFile inFile)
		{
			base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);

			inItem.RemoveFacesWithNullPointer();

			if (inBinder.GeometrySimplifier.ShapesAsSurfaces)
			{
				inItem.SetIsSurfaceRaw(true);
			}
		}

		protected override string GetName(ClosedShape inItem) => inItem.UserName;

		protected override List<Face> GetFaceList(ClosedShape inItem) => inItem.FaceList;
	}
}
