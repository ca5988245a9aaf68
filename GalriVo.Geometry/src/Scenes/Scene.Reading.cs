/*
 * Rebuilds a scene's state from a reader when it is loaded: the base SceneObject part first, then
 * each of the scene's collections, its world anchor and two optional frames. Each collection is
 * read by reference into a fresh HashSet that uses a reference-based comparer. The first callback
 * builds the set from what the reader hands over, and the second adds each item the reader
 * resolves. Collections that came into the format later sit behind FileVersion checks in ascending
 * version order, so older files get empty sets instead of reads. A missing anchor is replaced by a
 * hidden default one, and that anchor is relied on further down.
 */
using GalriVo.Base.Comparers;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Readers;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Annotations;
using GalriVo.Geometry.Anchors;
using GalriVo.Geometry.Animations;
using GalriVo.Geometry.ArFeatures;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Axes;
using GalriVo.Geometry.Comparers;
using GalriVo.Geometry.Configurations;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Frames;
using GalriVo.Geometry.GatheringPlaces;
using GalriVo.Geometry.Kinematics;
using GalriVo.Geometry.Layers;
using GalriVo.Geometry.Lights;
using GalriVo.Geometry.Logos;
using GalriVo.Geometry.Materials;
using GalriVo.Geometry.Planes;
using GalriVo.Geometry.Points;
using GalriVo.Geometry.POI;
using GalriVo.Geometry.ReflectionProbes;
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.SpatialMappingResult;
using GalriVo.Geometry.Textures;
using System.Collections.Generic;

namespace GalriVo.Geometry.Scenes
{
    public partial class Scene : SceneObject, IScene
    {
        #region SAVE/LOAD

        /// <summary>
        /// Every version-gated collection is reassigned on both branches, so after loading an older
        /// file it holds an empty set rather than null or the contents from before the read.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            // Restores the inherited SceneObject state before any of the scene's own members are
            // read.
            base.ReadRaw(inReader);

            // Each ReadByReferences call passes a set-building callback and a per-item Add
            // callback, both writing the same field. Because the set is built with the comparer,
            // items the comparer treats as equal are kept only once.
            inReader.ReadByReferences("AssemblyList", this,
                d => assemblyList = new HashSet<IAssembly>(d, new SceneObjectReferenceEqualityComparer<IAssembly>()),
                (i, r) => assemblyList.Add(r), PropertyModifications.Value, new SceneObjectReferenceEqualityComparer<IAssembly>());

            // Shapes use the same pattern and PropertyModifications.Value. Materials, lights,
            // textures, annotations and reflection probes pass their own PropertyModifications
            // flags instead.
            inReader.ReadByReferences("ShapeList", this,
                d => shapeList = new HashSet<IShape>(d, new SceneObjectReferenceEqualityComparer<IShape>()),
                (i, r) => shapeList.Add(r), PropertyModifications.Value, new SceneObjectReferenceEqualityComparer<IShape>());

            inReader.ReadByReferences("MaterialList", this,
                d => materialList = new HashSet<IMaterial>(d, new SceneObjectReferenceEqualityComparer<IMaterial>()),
                (i, r) => materialList.Add(r), PropertyModifications.Materials, new SceneObjectReferenceEqualityComparer<IMaterial>());

            inReader.ReadByReferences("LightList", this,
                d => lightList = new HashSet<Light>(d, new SceneObjectReferenceEqualityComparer<Light>()),
                (i, r) => lightList.Add(r), PropertyModifications.Lights, new SceneObjectReferenceEqualityComparer<Light>());

            inReader.ReadByReferences("TextureList", this,
                d => textureList = new HashSet<ITexture>(d, new SceneObjectReferenceEqualityComparer<ITexture>()),
                (i, r) => textureList.Add(r), PropertyModifications.Textures, new SceneObjectReferenceEqualityComparer<ITexture>());

            inReader.ReadByReferences("SpatialMappingResultList", this,
                d => spatialMappingResultList = new HashSet<ISpatialMappingResult>(d, new SceneObjectReferenceEqualityComparer<ISpatialMappingResult>()),
                (i, r) => spatialMappingResultList.Add(r), PropertyModifications.Value, new SceneObjectReferenceEqualityComparer<ISpatialMappingResult>());

            // The anchor is a single reference rather than a collection, so the callback simply
            // stores whatever the reader resolves.
            inReader.ReadByReference<WorldAnchor>("Anchor", this, r => anchor = r, PropertyModifications.Value);
            // If the file yielded no anchor, a default is built so that the anchor field is never
            // null after this point; the later version check relies on this.
            if (anchor == null)
            {
                anchor = new WorldAnchor();
                // The fallback anchor starts hidden and is parented to this scene before
                // SetAnchorRaw registers it as the scene's anchor.
                anchor.SetIsVisibleRaw(false);
                anchor.SetParentRaw(this);
                SetAnchorRaw(anchor);
            }

            // Example: for a file where IsBefore(1, 0, 15) is true, no "POIList" entry is read and
            // poiList becomes an empty set that still carries its comparer, so later adds behave
            // like those on a loaded set.
            if (inReader.FileVersion.IsBefore(1, 0, 15))
                poiList = new HashSet<IPOI>(new SceneObjectReferenceEqualityComparer<IPOI>());
            else
                inReader.ReadByReferences<IPOI>("POIList", this,
                    d => poiList = new HashSet<IPOI>(d, new SceneObjectReferenceEqualityComparer<IPOI>()),
                    (i, r) => poiList.Add(r), PropertyModifications.Value, new SceneObjectReferenceEqualityComparer<IPOI>());

            // Annotations pass PropertyModifications.FilePathList, unlike the other gated lists
            // that use Value.
            if (inReader.FileVersion.IsBefore(1, 0, 16))
                annotationList = new HashSet<IAnnotation>(new SceneObjectReferenceEqualityComparer<IAnnotation>());
            else
                inReader.ReadByReferences<IAnnotation>("AnnotationList", this,
                    d => annotationList = new HashSet<IAnnotation>(d, new SceneObjectReferenceEqualityComparer<IAnnotation>()),
                    (i, r) => annotationList.Add(r), PropertyModifications.FilePathList, new SceneObjectReferenceEqualityComparer<IAnnotation>());

            // Gathering places follow the same pattern, behind their own version check.
            if (inReader.FileVersion.IsBefore(1, 0, 19))
                gatheringPlaceList = new HashSet<IGatheringPlace>(new SceneObjectReferenceEqualityComparer<IGatheringPlace>());
            else
                inReader.ReadByReferences("GatheringPlaceList", this,
                    d => gatheringPlaceList = new HashSet<IGatheringPlace>(d, new SceneObjectReferenceEqualityComparer<IGatheringPlace>()),
                    (i, r) => gatheringPlaceList.Add(r), PropertyModifications.Value, new SceneObjectReferenceEqualityComparer<IGatheringPlace>());

            // Logos are stored under the key "LogoIds" but are still resolved to ILogo references
            // through the same callbacks.
            if (inReader.FileVersion.IsBefore(1, 0, 21))
                logoList = new HashSet<ILogo>(new SceneObjectReferenceEqualityComparer<ILogo>());
            else
                inReader.ReadByReferences("LogoIds", this,
                    d => logoList = new HashSet<ILogo>(d, new SceneObjectReferenceEqualityComparer<ILogo>()),
                    (i, r) => logoList.Add(r), PropertyModifications.Value, new SceneObjectReferenceEqualityComparer<ILogo>());

            // Kinematics follow the same gated pattern with their own version check.
            if (inReader.FileVersion.IsBefore(1, 0, 22))
                kinematicList = new HashSet<Kinematic>(new SceneObjectReferenceEqualityComparer<Kinematic>());
            else
                inReader.ReadByReferences("KinematicList", this,
                    d => kinematicList = new HashSet<Kinematic>(d, new SceneObjectReferenceEqualityComparer<Kinematic>()),
                    (i, r) => kinematicList.Add(r), PropertyModifications.Value, new SceneObjectReferenceEqualityComparer<Kinematic>());

            // Files before this version carry no camera or workspace frame, so both stay null to
            // mean that no frame is set.
            if (inReader.FileVersion.IsBefore(1, 0, 23))
            {
                mainCameraFrame = null;
                workspaceFrame = null;
            }
            else
            {
                // The frames are value types read as nullable structs, so a file can store either
                // one as absent.
                mainCameraFrame = inReader.ReadReadableNullableStruct<Frame>("MainCameraFrame");
                workspaceFrame = inReader.ReadReadableNullableStruct<Frame>("WorkspaceFrame");
            }

            // AR environments follow the same gated pattern with their own version check.
            if (inReader.FileVersion.IsBefore(1, 0, 27))
                arEnvironmentList = new HashSet<IArEnvironment>(new SceneObjectReferenceEqualityComparer<IArEnvironment>());
            else
                inReader.ReadByReferences<IArEnvironment>("ArEnvironmentList", this,
                    d => arEnvironmentList = new HashSet<IArEnvironment>(d, new SceneObjectReferenceEqualityComparer<IArEnvironment>()),
                    (i, r) => arEnvironmentList.Add(r), PropertyModifications.Value, new SceneObjectReferenceEqualityComparer<IArEnvironment>());

            // Planes and points share one version check, so they are either both read or both
            // empty.
            if (inReader.FileVersion.IsBefore(1, 0, 35))
            {
                planeList = new HashSet<IPlaneReferenceable>(new SceneObjectReferenceEqualityComparer<IPlaneReferenceable>());
                pointList = new HashSet<IPointReferenceable>(new SceneObjectReferenceEqualityComparer<IPointReferenceable>());
            }
            else
            {
                // Planes are read before points, and both only when the file is at least this
                // version.
                inReader.ReadByReferences("PlaneList", this,
                    d => planeList = new HashSet<IPlaneReferenceable>(d, new SceneObjectReferenceEqualityComparer<IPlaneReferenceable>()),
                    (i, r) => planeList.Add(r), PropertyModifications.Value, new SceneObjectReferenceEqualityComparer<IPlaneReferenceable>());

                inReader.ReadByReferences("PointList", this,
                    d => pointList = new HashSet<IPointReferenceable>(d, new SceneObjectReferenceEqualityComparer<IPointReferenceable>()),
                    (i, r) => pointList.Add(r), PropertyModifications.Value, new SceneObjectReferenceEqualityComparer<IPointReferenceable>());
            }

            // Axes follow the same gated pattern.
            if (inReader.FileVersion.IsBefore(1, 0, 36))
                axisList = new HashSet<IAxisReferenceable>(new SceneObjectReferenceEqualityComparer<IAxisReferenceable>());
            else
                inReader.ReadByReferences("AxisList", this,
                    d => axisList = new HashSet<IAxisReferenceable>(d, new SceneObjectReferenceEqualityComparer<IAxisReferenceable>()),
                    (i, r) => axisList.Add(r), PropertyModifications.Value, new SceneObjectReferenceEqualityComparer<IAxisReferenceable>());

            // Frames referenced as scene objects are gated separately from the two nullable frame
            // structs read above.
            if (inReader.FileVersion.IsBefore(1, 0, 39))
                frameList = new HashSet<IFrameReferenceable>(new SceneObjectReferenceEqualityComparer<IFrameReferenceable>());
            else
                inReader.ReadByReferences("FrameList", this,
                    d => frameList = new HashSet<IFrameReferenceable>(d, new SceneObjectReferenceEqualityComparer<IFrameReferenceable>()),
                    (i, r) => frameList.Add(r), PropertyModifications.Value, new SceneObjectReferenceEqualityComparer<IFrameReferenceable>());

            // Animations follow the same gated pattern.
            if (inReader.FileVersion.IsBefore(1, 0, 48))
                animationList = new HashSet<Animation>(new SceneObjectReferenceEqualityComparer<Animation>());
            else
                inReader.ReadByReferences("AnimationList", this,
                    d => animationList = new HashSet<Animation>(d, new SceneObjectReferenceEqualityComparer<Animation>()),
                    (i, r) => animationList.Add(r), PropertyModifications.Value, new SceneObjectReferenceEqualityComparer<Animation>());

            // The anchor is non-null here because of the fallback above. For files before this
            // version, its user name is cleared and it is hidden. This applies to an anchor read
            // from the file as well as to a freshly created one.
            if (inReader.FileVersion.IsBefore(1, 0, 52))
            {
                anchor.SetUserNameRaw(null);
                anchor.SetIsVisibleRaw(false);
            }

            // The old-file branch builds the set with the IReflectionProbe comparer, while the
            // read branch requests ReflectionProbe items and passes a ReflectionProbe comparer to
            // the reader.
            if (inReader.FileVersion.IsBefore(1, 0, 53))
                reflectionProbeList = new HashSet<IReflectionProbe>(new SceneObjectReferenceEqualityComparer<IReflectionProbe>());
            else
                inReader.ReadByReferences<ReflectionProbe>("ReflectionProbeList", this,
                    d => reflectionProbeList = new HashSet<IReflectionProbe>(d, new SceneObjectReferenceEqualityComparer<IReflectionProbe>()),
                    (i, r) => reflectionProbeList.Add(r), PropertyModifications.ReflectionProbes, new SceneObjectReferenceEqualityComparer<ReflectionProbe>());

            // Curves follow the same gated pattern.
            if (inReader.FileVersion.IsBefore(1, 0, 59))
                curveList = new HashSet<ICurveReferenceable>(new SceneObjectReferenceEqualityComparer<ICurveReferenceable>());
            else
                inReader.ReadByReferences("CurveList", this,
                    d => curveList = new HashSet<ICurveReferenceable>(d, new SceneObjectReferenceEqualityComparer<ICurveReferenceable>()),
                    (i, r) => curveList.Add(r), PropertyModifications.Value, new SceneObjectReferenceEqualityComparer<ICurveReferenceable>());

            // Configurations use ReferenceEqualityComparer instead of the scene-object comparer,
            // on both the empty branch and the read branch.
            if (inReader.FileVersion.IsBefore(1, 0, 64))
                configurationList = new HashSet<Configuration>(new ReferenceEqualityComparer<Configuration>());
            else
                inReader.ReadByReferences("ConfigurationList", this,
                    d => configurationList = new HashSet<Configuration>(d, new ReferenceEqualityComparer<Configuration>()),
                    (i, r) => configurationList.Add(r), PropertyModifications.Value, new ReferenceEqualityComparer<Configuration>());

            // Layers use IdentifiableReferenceEqualityComparer on both branches, so the empty set
            // and the loaded set compare items in the same way.
            if (inReader.FileVersion.IsBefore(1, 0, 67))
                layerList = new HashSet<Layer>(new IdentifiableReferenceEqualityComparer<Layer>());
            else
                inReader.ReadByReferences("LayerList", this,
                    d => layerList = new HashSet<Layer>(d, new IdentifiableReferenceEqualityComparer<Layer>()),
                    (i, r) => layerList.Add(r), PropertyModifications.Value, new IdentifiableReferenceEqualityComparer<Layer>());
        }

        #endregion
    }
}
