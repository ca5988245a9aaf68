/*
 * Base for makers that tessellate a faces container. Tesselate first asks CanTesselate, and only
 * then brackets the subclass's TesselateShape with the writer's BeforeWrite and AfterWrite calls,
 * returning TesselateShape's result. The cone and cylinder makers set Browsers while tessellating.
 * GetBrowsers hands back that array, which is null until it is set.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GalriVo.Core.Types;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Meshes.Browsers;
using GalriVo.Geometry.Meshes.Writers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Meshes.Makers
{
	public abstract class WithFacesShapeMeshMaker<TFacesContainer> : MeshMaker
		where TFacesContainer : class, IFacesContainer
	{
		/// <summary>
		/// Defaults to true in the constructor; the property setter ignores an unchanged value.
		/// </summary>
		protected bool fillTextureCoordinates;

		public TFacesContainer FacesContainer { get; protected set; }
		public MeshBrowser[] Browsers { get; protected set; }
		public bool FillTextureCoordinates  { get { return this.fillTextureCoordinates; } set { if (value == fillTextureCoordinates) return; fillTextureCoordinates = value; } }

		protected WithFacesShapeMeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner, TFacesContainer inFacesContainer)
			: base(inParameters, inOwner)
		{
			this.FacesContainer = inFacesContainer;
			this.Browsers = null;
			this.fillTextureCoordinates = true;
		}

		public override bool Tesselate(IMeshFWriter inWriter, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			// When CanTesselate refuses, the writer is never touched, not even by BeforeWrite.
			if(!this.CanTesselate()) return false;

			inWriter.BeforeWrite(this);
			bool tesselated = this.TesselateShape(this.FacesContainer, inWriter, inCancellationToken, inProgress);
			inWriter.AfterWrite(this);

			return tesselated;
		}

		public override MeshBrowser[] GetBrowsers()
		{
		    return this.Browsers;
		}

		protected abstract bool CanTesselate();

		protected abstract bool TesselateShape(
			TFacesContainer inFacesContainer, 
			IMeshFWriter inWriter, 
			CancellationToken inCancellationToken, 
			IProgress<ProgressValue> inProgress);

		/// <summary>
		/// The default builds no browsers; FacesContainerBrepMeshMaker overrides it to give one
		/// empty browser per MeshInfo.
		/// </summary>
		protected virtual MeshBrowser[] GenerateBrowsers(TFacesContainer inFacesContainer, List<MeshInfo> inMeshInfos)
		{
			return null;
		}

		/// <summary>
		/// Plain bag of face ranges, counts and split flags per output mesh;
		/// FacesContainerBrepMeshMaker.GenerateBrowsers uses only the list's length.
		/// </summary>
		protected class MeshInfo
		{
			public int StartingFaceIdInclusive;
			public int EndingFaceIdExclusive;
			public int PositionsCount;
			public int TrianglesCount;
			public bool StartingFaceSplited;
			public int StartingSplitedFaceStartingTriangleIdInclusive;
			public int StartingSplitedFaceEndingTriangleIdExclusive;
			public int StartingSplitedFacePositionsCount;
			public int StartingSplitedFaceTrianglesCount;
			public bool EndingFaceSplited;
			public int EndingSplitedFaceStartingTriangleIdInclusive;
			public int EndingSplitedFaceEndingTriangleIdExclusive;
			public int EndingSplitedFacePositionsCount;
			public int EndingSplitedFaceTrianglesCount;
		}
	}
}
