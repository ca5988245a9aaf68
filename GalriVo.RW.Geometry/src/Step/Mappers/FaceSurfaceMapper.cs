namespace GalriVo.RW.Geometry.Step.Mappers
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using GalriVo.Geometry.Faces;
    using GalriVo.Geometry.Surfaces;
    using GalriVo.RW.Express;
    using GalriVo.RW.Express.Syntaxes;
    using GalriVo.RW.Geometry.Step.Extensions;
    using GalriVo.RW.Step.ItemMappers;

    /// <summary>
    /// Represents a face surface mapper.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleType", Justification = "Type encapsulated in namespace")]
    internal class FaceSurfaceMapper : FaceSurfaceBaseMapper<SurfaceFace, FaceBound, Surface>
    {
        /// <summary>
        /// The order matters: index 1 marks an advanced face in GetSyntax and Instanciate, so
        /// "ADVANCED_FACE" must stay at index 1.
        /// </summary>
        private static readonly string[] syntaxes = { "FACE_SURFACE", "ADVANCED_FACE" };

        /// <inheritdoc />
        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        /// <inheritdoc />
        protected override string GetSyntax(SurfaceFace inItem)
        {
            // A face is written as ADVANCED_FACE only when IsAdvanced is set; otherwise as
            // FACE_SURFACE.
            return inItem.IsAdvanced ? syntaxes[1] : syntaxes[0];
        }

        /// <inheritdoc />
        protected override SurfaceFace Instanciate(string inSyntax)
        {
            SurfaceFace face = base.Instanciate(inSyntax);
            // IsAdvanced is set from the keyword read, so a face written back keeps its original
            // keyword.
            face.SetIsAdvancedRaw(inSyntax == syntaxes[1]);
            return face;
        }

        /// <inheritdoc />
        protected override void SetName(SurfaceFace inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        /// <inheritdoc />
        protected override void SetBounds(SurfaceFace inItem, List<FaceBound> inBounds)
        {
            // False skips reference checks because the bounds may still be unresolved while the
            // file is read.
            inItem.SetBoundList(inBounds, false);
        }

        /// <inheritdoc />
        protected override void SetBound(SurfaceFace inItem, int inIndix, FaceBound inBound)
        {
            // Same deferral as SetBounds, for a bound replaced by index once it is resolved.
            inItem.SetBound(inIndix, inBound, false);
        }

        /// <inheritdoc />
        protected override void SetFaceGeometry(SurfaceFace inItem, Surface inFaceGeometry)
        {
            // Warning: dont' check for surface references in this set method, it'll be done after all the items
            // have been loaded (connect of references)
            inItem.SetSurface(inFaceGeometry, false);
        }

        /// <inheritdoc />
        protected override void SetSameSense(SurfaceFace inItem, bool inSameSense)
        {
            // same_sense is stored inverted as IsReversed and must stay in step with GetSameSense.
            inItem.SetIsReversedRaw(!inSameSense);
        }

        /// <inheritdoc />
        protected override void AfterReadingFileTyped(int inId, SurfaceFace inItem, IBinder inBinder, ExpressFile inFile)
        {
            // The base runs first so that references are resolved before the colour lookup and
            // bound cleanup.
            base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);

            // Step : "The optional surface_style_usage or styled_item select_type is used to select those styled
            // items that are to be displayed."
            inItem.SetColorFromStyledItem(inId, inBinder);

            // It could read unreferenced bounds since each face bound should have an oriented edge list that hasn't
            // been resolved yet. So this method removes the bounds with a null loop.
            inItem.RemoveBoundsWithNullPointer();
        }

        /// <inheritdoc />
        protected override string GetName(SurfaceFace inItem)
        {
            return inItem.UserName;
        }

        /// <inheritdoc />
        protected override List<FaceBound> GetBounds(SurfaceFace inItem)
        {
            return inItem.BoundList;
        }

        /// <inheritdoc />
        protected override Surface GetFaceGeometry(SurfaceFace inItem)
        {
            return inItem.Surface;
        }

        /// <inheritdoc />
        protected override bool GetSameSense(SurfaceFace inItem)
        {
            /*
             * Step : "This Boolean flag is true if the face and its underlying surface have the same
             * OrientationValue."
             * 
             * In GalriVo, we could think in the same way, but we prefer to use the opposite logic.
             */
            return !inItem.IsReversed;
        }
    }
}
