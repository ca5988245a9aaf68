/*
 * Brep mesh maker for a plain IFacesContainer. It tessellates only when the container holds at
 * least one face, and gives each output mesh listed in the MeshInfo list its own empty
 * MeshBrowser.
 */
using System.Collections.Generic;
using GalriVo.Base.Geometry;
using GalriVo.Core.Types;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Extensions;
using GalriVo.Geometry.Algos;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Meshes.Browsers;
using GalriVo.Geometry.Meshes.Writers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.Surfaces;

namespace GalriVo.Geometry.Meshes.Makers
{
	public class FacesContainerBrepMeshMaker : BrepMeshMaker<IFacesContainer>
	{
		public FacesContainerBrepMeshMaker(
			MeshMakerParameter inParameters, 
			ISceneObject inOwner, 
			IFacesContainer inFacesContainer)
			: base(inParameters, inOwner, inFacesContainer)
		{
		}

		protected override bool CanTesselate()
		{
			return FacesContainer.FacesCount > 0;
		}

		protected override MeshBrowser[] GenerateBrowsers(IFacesContainer inFacesContainer, List<MeshInfo> inMeshInfos)
		{
			// A null container gives null browsers; otherwise the array length follows the
			// MeshInfo count, one browser per mesh.
			if(inFacesContainer == null) return null;

			int nbMeshes = inMeshInfos.Count;
			var browsers = new MeshBrowser[nbMeshes];
			for(int i = 0; i < nbMeshes; i++) browsers[i] = new MeshBrowser();
			return browsers;
		}
	}
}
