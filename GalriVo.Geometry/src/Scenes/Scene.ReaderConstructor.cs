/*
 * Rebuilds a Scene from a reader by loading each of its member collections through reference reads
 * into HashSets, then filling in defaults for anything the file's version predates. Every
 * collection read uses the same pattern: one callback replaces the field with a new set built from
 * the supplied items, and the other adds a single resolved item to that field, so the add callback
 * depends on the set already existing. Each set is built with the same comparer that is passed to
 * the reader. The anchor is read before the version gates, and a hidden default is created when
 * none comes back, so later steps can always touch it.
 */
using System.Collections.Generic;
using GalriVo.Base;
using GalriVo.Base.Comparers;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Readers;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Anchors;
using GalriVo.Geometry.Annotations;
using GalriVo.Geometry.ArFeatures;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Comparers;
using GalriVo.Geometry.Configurations;
using GalriVo.Geometry.GatheringPlaces;
using GalriVo.Geometry.Layers;
using GalriVo.Geometry.Lights;
using GalriVo.Geometry.Logos;
using GalriVo.Geometry.Materials;
using GalriVo.Geometry.POI;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.ReflectionProbes;
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.SpatialMappingResult;
using GalriVo.Geometry.Textures;

namespace GalriVo.Geometry.Scenes
{
  /// <summary>
  /// Implements a Scene
  /// </summary>
  public partial class Scene : SceneObject, IScene
  {
    #region Constructors
    /// <summary>
    /// Deserialization constructor
    /// </summary>
    /// <param name="inReader"></param>
    protected Scene(IReader inReader) :
      base(inReader)
    {
      // The key strings passed here must match the stored names exactly. They are not uniform
      // ("GatheringPlaceIds" and "LogoIds" break the "...List" pattern), so they should not be
      // renamed to look consistent.
      inReader.ReadByReferences("AssemblyList",
        this,
        l => assemblyList = new HashSet<IAssembly>(l, new SceneObjectReferenceEqualityComparer<IAssembly>()),
        (i, r) => assemblyList.Add(r),
        PropertyModifications.IntegrityChecks, new SceneObjectReferenceEqualityComparer<IAssembly>());

      inReader.ReadByReferences("ShapeList",
        this,
        l => shapeList = new HashSet<IShape>(l, new SceneObjectReferenceEqualityComparer<IShape>()),
        (i, r) => shapeList.Add(r),
        PropertyModifications.IntegrityChecks, new SceneObjectReferenceEqualityComparer<IShape>());

      // Each collection passes its own PropertyModifications category (References here, Options
      // for lights, Material for textures, Text for annotations) instead of the IntegrityChecks
      // value most lists use, so changing one alters only how that list's reads are tagged.
      inReader.ReadByReferences("MaterialList",
        this,
        l => materialList = new HashSet<IMaterial>(l, new SceneObjectReferenceEqualityComparer<IMaterial>()),
        (i, r) => materialList.Add(r),
        PropertyModifications.References, new SceneObjectReferenceEqualityComparer<IMaterial>());

      inReader.ReadByReferences("LightList",
        this,
        l => lightList = new HashSet<Light>(l, new SceneObjectReferenceEqualityComparer<Light>()),
        (i, r) => lightList.Add(r),
        PropertyModifications.Options, new SceneObjectReferenceEqualityComparer<Light>());

      inReader.ReadByReferences("TextureList",
        this,
        l => textureList = new HashSet<ITexture>(l, new SceneObjectReferenceEqualityComparer<ITexture>()),
        (i, r) => textureList.Add(r),
        PropertyModifications.Material, new SceneObjectReferenceEqualityComparer<ITexture>());

      inReader.ReadByReferences("SpatialMappingResultList",
        this,
        l => spatialMappingResultList = new HashSet<ISpatialMappingResult>(l, new SceneObjectReferenceEqualityComparer<ISpatialMappingResult>()),
        (i, r) => spatialMappingResultList.Add(r),
        PropertyModifications.IntegrityChecks, new SceneObjectReferenceEqualityComparer<ISpatialMappingResult>());

      // The anchor is a single reference, not a set, so it uses ReadByReference. The setter only
      // assigns the field, and the field stays null if nothing is supplied.
      inReader.ReadByReference<WorldAnchor>("Anchor",
        this,
        r => anchor = r,
        PropertyModifications.IntegrityChecks);

      // If no anchor came back, a hidden WorldAnchor is created so that the version fix-up near
      // the end and any later code can rely on anchor being non-null.
      if (anchor == null)
      {
        anchor = new WorldAnchor();
        anchor.SetIsVisibleRaw(false);
        // Make sure the parent reference is always set
        anchor.SetParentRaw(this);
        // SetAnchorRaw is called after the parent is set, so the scene registers an anchor that
        // already points back to it.
        SetAnchorRaw(anchor);
      }

      // From here on, each block covers a collection that only exists in newer file formats. Older
      // files get an empty set with the same comparer, so the field is never null after
      // construction. For example, a 1.0.20 file reads gathering places (its 1.0.19 gate is false)
      // but gets an empty logo set (its 1.0.21 gate is true).
      if (inReader.FileVersion.IsBefore(1, 0, 15))
      {
        this.poiList = new HashSet<IPOI>(new SceneObjectReferenceEqualityComparer<IPOI>());
      }
      else
      {
        inReader.ReadByReferences("POIList",
        this,
        l => poiList = new HashSet<IPOI>(l, new SceneObjectReferenceEqualityComparer<IPOI>()),
        (i, r) => poiList.Add(r),
        PropertyModifications.IntegrityChecks, new SceneObjectReferenceEqualityComparer<IPOI>());
      }
      if (inReader.FileVersion.IsBefore(1, 0, 16))
      {
        this.annotationList = new HashSet<IAnnotation>(new SceneObjectReferenceEqualityComparer<IAnnotation>());
      }
      else
      {
        inReader.ReadByReferences("AnnotationList",
        this,
        l => annotationList = new HashSet<IAnnotation>(l, new SceneObjectReferenceEqualityComparer<IAnnotation>()),
        (i, r) => annotationList.Add(r),
        PropertyModifications.Text, new SceneObjectReferenceEqualityComparer<IAnnotation>());
      }
      if (inReader.FileVersion.IsBefore(1, 0, 19))
      {
        this.gatheringPlaceList = new HashSet<IGatheringPlace>(new SceneObjectReferenceEqualityComparer<IGatheringPlace>());
      }
      else
      {
        // The explicit type argument fixes the element type the reader resolves to
        // IGatheringPlace, matching the set being built.
        inReader.ReadByReferences<IGatheringPlace>("GatheringPlaceIds",
        this,
        l => gatheringPlaceList = new HashSet<IGatheringPlace>(l, new SceneObjectReferenceEqualityComparer<IGatheringPlace>()),
        (i, r) => gatheringPlaceList.Add(r),
        PropertyModifications.IntegrityChecks, new SceneObjectReferenceEqualityComparer<IGatheringPlace>());
      }
      if (inReader.FileVersion.IsBefore(1, 0, 21))
      {
        this.logoList = new HashSet<ILogo>(new SceneObjectReferenceEqualityComparer<ILogo>());
      }
      else
      {
        inReader.ReadByReferences("LogoIds",
        this,
        l => logoList = new HashSet<ILogo>(l, new SceneObjectReferenceEqualityComparer<ILogo>()),
        (i, r) => logoList.Add(r),
        PropertyModifications.IntegrityChecks, new SceneObjectReferenceEqualityComparer<ILogo>());
      }
      if (inReader.FileVersion.IsBefore(1, 0, 22))
      {
        this.kinematicList = new HashSet<Kinematics.Kinematic>(new SceneObjectReferenceEqualityComparer<Kinematics.Kinematic>());
      }
      else
      {
        inReader.ReadByReferences("KinematicList",
        this,
        l => kinematicList = new HashSet<Kinematics.Kinematic>(l, new SceneObjectReferenceEqualityComparer<Kinematics.Kinematic>()),
        (i, r) => kinematicList.Add(r),
        PropertyModifications.IntegrityChecks, new SceneObjectReferenceEqualityComparer<Kinematics.Kinematic>());
      }
      // Camera and workspace frames are nullable structs. Files before 1.0.23 leave both null, and
      // newer files may still yield null when no frame was stored.
      if (inReader.FileVersion.IsBefore(1, 0, 23))
      {
        this.mainCameraFrame = null;
        this.workspaceFrame = null;
      }
      else
      {
        // MainCameraFrame is read before WorkspaceFrame. These are plain reads, not reference
        // callbacks, so the values are assigned directly.
        this.mainCameraFrame = inReader.ReadReadableNullableStruct<Frame>("MainCameraFrame");
        this.workspaceFrame = inReader.ReadReadableNullableStruct<Frame>("WorkspaceFrame");
      }
      if (inReader.FileVersion.IsBefore(1, 0, 27))
      {
        this.arEnvironmentList = new HashSet<ArFeatures.IArEnvironment>(new SceneObjectReferenceEqualityComparer<IArEnvironment>());
      }
      else
      {
        inReader.ReadByReferences("ArEnvironmentList",
        this,
        l => arEnvironmentList = new HashSet<IArEnvironment>(l, new SceneObjectReferenceEqualityComparer<IArEnvironment>()),
        (i, r) => arEnvironmentList.Add(r),
        PropertyModifications.IntegrityChecks, new SceneObjectReferenceEqualityComparer<IArEnvironment>());
      }
      // A single version gate covers both planes and points. A file is either missing both sets or
      // reads them back to back, plane list first.
      if (inReader.FileVersion.IsBefore(1, 0, 35))
      {
        this.planeList = new HashSet<Planes.IPlaneReferenceable>(new SceneObjectReferenceEqualityComparer<Planes.IPlaneReferenceable>());
        this.pointList = new HashSet<Points.IPointReferenceable>(new SceneObjectReferenceEqualityComparer<Points.IPointReferenceable>());
      }
      else
      {
        inReader.ReadByReferences("PlaneList",
        this,
        l => planeList = new HashSet<Planes.IPlaneReferenceable>(l, new SceneObjectReferenceEqualityComparer<Planes.IPlaneReferenceable>()),
        (i, r) => planeList.Add(r),
        PropertyModifications.IntegrityChecks, new SceneObjectReferenceEqualityComparer<Planes.IPlaneReferenceable>());
        inReader.ReadByReferences("PointList",
        this,
        l => pointList = new HashSet<Points.IPointReferenceable>(l, new SceneObjectReferenceEqualityComparer<Points.IPointReferenceable>()),
        (i, r) => pointList.Add(r),
        PropertyModifications.IntegrityChecks, new SceneObjectReferenceEqualityComparer<Points.IPointReferenceable>());
      }

      // Axes get their own later gate (1.0.36), so a 1.0.35 file reads planes and points but
      // starts with an empty axis set.
      if (inReader.FileVersion.IsBefore(1, 0, 36))
      {
        this.axisList = new HashSet<Axes.IAxisReferenceable>(new SceneObjectReferenceEqualityComparer<Axes.IAxisReferenceable>());
      }
      else
      {
        inReader.ReadByReferences("AxisList",
        this,
        l => axisList = new HashSet<Axes.IAxisReferenceable>(l, new SceneObjectReferenceEqualityComparer<Axes.IAxisReferenceable>()),
        (i, r) => axisList.Add(r),
        PropertyModifications.IntegrityChecks, new SceneObjectReferenceEqualityComparer<Axes.IAxisReferenceable>());
      }

      if (inReader.FileVersion.IsBefore(1, 0, 39))
      {
        this.frameList = new HashSet<Frames.IFrameReferenceable>(new SceneObjectReferenceEqualityComparer<Frames.IFrameReferenceable>());
      }
      else
      {
        inReader.ReadByReferences("FrameList",
        this,
        l => frameList = new HashSet<Frames.IFrameReferenceable>(l, new SceneObjectReferenceEqualityComparer<Frames.IFrameReferenceable>()),
        (i, r) => frameList.Add(r),
        PropertyModifications.IntegrityChecks, new SceneObjectReferenceEqualityComparer<Frames.IFrameReferenceable>());
      }
      if (inReader.FileVersion.IsBefore(1, 0, 48))
      {
        this.animationList = new HashSet<Animations.Animation>(new SceneObjectReferenceEqualityComparer<Animations.Animation>());
      }
      else
      {
        inReader.ReadByReferences("AnimationList",
        this,
        l => animationList = new HashSet<Animations.Animation>(l, new SceneObjectReferenceEqualityComparer<Animations.Animation>()),
        (i, r) => animationList.Add(r),
        PropertyModifications.IntegrityChecks, new SceneObjectReferenceEqualityComparer<Animations.Animation>());
      }
      // For files before 1.0.52, the anchor's user name is cleared and it is hidden even if it was
      // read from the file. This block must stay after the anchor read and the null fallback,
      // since it dereferences anchor unconditionally.
      if (inReader.FileVersion.IsBefore(1, 0, 52))
      {
        anchor.SetUserNameRaw(null);
        anchor.SetIsVisibleRaw(false);
      }
      if (inReader.FileVersion.IsBefore(1, 0, 53))
      {
        this.reflectionProbeList = new HashSet<IReflectionProbe>(new SceneObjectReferenceEqualityComparer<IReflectionProbe>());
      }
      else
      {
        // The reader resolves concrete ReflectionProbe items and is given a ReflectionProbe
        // comparer, while the stored set is typed and compared as IReflectionProbe. Changing
        // either type argument changes which items the reader will accept.
        inReader.ReadByReferences<ReflectionProbe>("ReflectionProbeList",
        this,
        l => reflectionProbeList = new HashSet<IReflectionProbe>(l, new SceneObjectReferenceEqualityComparer<IReflectionProbe>()),
        (i, r) => reflectionProbeList.Add(r),
        PropertyModifications.ReflectionProbe, new SceneObjectReferenceEqualityComparer<ReflectionProbe>());
      }
      if (inReader.FileVersion.IsBefore(1, 0, 59))
      {
        this.curveList = new HashSet<Curves.ICurveReferenceable>(new SceneObjectReferenceEqualityComparer<Curves.ICurveReferenceable>());
      }
      else
      {
        inReader.ReadByReferences("CurveList",
        this,
        l => curveList = new HashSet<Curves.ICurveReferenceable>(l, new SceneObjectReferenceEqualityComparer<Curves.ICurveReferenceable>()),
        (i, r) => curveList.Add(r),
        PropertyModifications.IntegrityChecks, new SceneObjectReferenceEqualityComparer<Curves.ICurveReferenceable>());
      }
      // Configurations use ReferenceEqualityComparer rather than the SceneObject comparer used by
      // most other sets, so their duplicate detection follows a different rule.
      if (inReader.FileVersion.IsBefore(1, 0, 64))
      {
        this.configurationList = new HashSet<Configuration>(new ReferenceEqualityComparer<Configuration>());
      }
      else
      {
        inReader.ReadByReferences("ConfigurationList",
        this,
        l => configurationList = new HashSet<Configuration>(l, new ReferenceEqualityComparer<Configuration>()),
        (i, r) => configurationList.Add(r),
        PropertyModifications.IntegrityChecks, new ReferenceEqualityComparer<Configuration>());
      }
      // Layers are the last collection read and use IdentifiableReferenceEqualityComparer. Files
      // before 1.0.67 start with an empty layer set, so code that looks up layers must handle an
      // empty set.
      if (inReader.FileVersion.IsBefore(1, 0, 67))
      {
        this.layerList = new HashSet<Layer>(new IdentifiableReferenceEqualityComparer<Layer>());
      }
      else
      {
        inReader.ReadByReferences("LayerList",
        this,
        l => layerList = new HashSet<Layer>(l, new IdentifiableReferenceEqualityComparer<Layer>()),
        (i, r) => layerList.Add(r),
        PropertyModifications.IntegrityChecks, new IdentifiableReferenceEqualityComparer<Layer>());
      }
    }
    #endregion
  }
}
