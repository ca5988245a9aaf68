/*
 * Implements the Scene operations that span its many object collections: gathering descendants,
 * similarity and equality tests, factory and copy hooks, reference replacement and serialization.
 * Each operation walks the per-kind collections (assemblies, shapes, materials, lights, textures,
 * annotations, planes, points, curves, axes, frames and others) and, where relevant, the anchor
 * and the two optional camera and workspace frames. Each then hands over to the SceneObject base
 * for its own state. GetChildren fills a caller-owned set through a recursive helper. IsSimilar
 * and Equals stop at the first collection that differs, ReplaceReference visits every collection
 * even after a hit, and WriteRaw writes the base fields first, then sums the sizes of the named
 * entries.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Comparers;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Annotations;
using GalriVo.Geometry.Animations;
using GalriVo.Geometry.Anchors;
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
using GalriVo.Geometry.POI;
using GalriVo.Geometry.Planes;
using GalriVo.Geometry.Points;
using GalriVo.Geometry.ReflectionProbes;
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.SpatialMappingResult;
using GalriVo.Geometry.Textures;
using System;
using System.Collections.Generic;

namespace GalriVo.Geometry.Scenes
{
    /// <summary>
    /// Represents a scene
    /// </summary>
    public partial class Scene : SceneObject, IScene, IEquatable<Scene>
    {
        /// <see cref="IIdentifiable.GetChildren"/>
        public void GetChildren(HashSet<IIdentifiable> inSet)
        {
            // textures
            if (textureList != null)
            {
                // Each collection is skipped when null, and every element is added together with
                // its whole subtree, so the caller's set ends up holding all objects reachable
                // from the scene; the set collapses objects reached through several collections
                // into one entry.
                foreach (ITexture texture in this.textureList)
                    GetChildrenRecursively(texture, inSet);
			}

			// kinematics
			if (this.kinematicList != null)
			{
				foreach (Kinematic kinematic in this.kinematicList)
					GetChildrenRecursively(kinematic, inSet);
			}

            // animations
            if (this.animationList != null)
			{
				foreach (Animation animation in this.animationList)
					GetChildrenRecursively(animation, inSet);
			}

            // Layers are added as they are, without recursing into children, so nothing below a
            // layer reaches the set through this loop.
            if (this.layerList != null)
            {
                foreach (Layer layer in this.layerList)
                {
                    inSet.Add(layer);
                }
            }

            if (this.materialList != null)
			{
				foreach (IMaterial material in this.materialList)
					GetChildrenRecursively(material, inSet);
			}

			if (this.assemblyList != null)
			{
				foreach (IAssembly assembly in this.assemblyList)
					GetChildrenRecursively(assembly, inSet);
			}

            if (this.shapeList != null)
            {
                foreach (IShape shape in this.shapeList)
                    GetChildrenRecursively(shape, inSet);
            }

            if (this.lightList != null)
            {
                foreach (Light light in this.lightList)
                    GetChildrenRecursively(light, inSet);
            }

            if (this.reflectionProbeList != null)
            {
                foreach (ReflectionProbe reflectionProbe in this.reflectionProbeList)
                    GetChildrenRecursively(reflectionProbe, inSet);
            }

            if (this.spatialMappingResultList != null)
            {
                foreach (ISpatialMappingResult spatialMappingResult in this.spatialMappingResultList)
                    GetChildrenRecursively(spatialMappingResult, inSet);
            }
            
            if (this.poiList != null)
            {
                foreach (IPOI poi in this.poiList)
                    GetChildrenRecursively(poi, inSet);
            }
            // The geometric reference collections below (planes, points, curves, axes, frames) go
            // through the same recursive helper as the scene objects above.
            if (this.arEnvironmentList != null)
            {
                foreach (IArEnvironment arEnvironment in this.arEnvironmentList)
                    GetChildrenRecursively(arEnvironment, inSet);
            }
            
            if (this.annotationList != null)
            {
				foreach (IAnnotation annotation in this.annotationList)
					GetChildrenRecursively(annotation, inSet);
			}

			if (this.gatheringPlaceList != null)
			{
				foreach (IGatheringPlace gatheringPlace in this.gatheringPlaceList)
					GetChildrenRecursively(gatheringPlace, inSet);
            }

			if (this.logoList != null)
			{
				foreach (ILogo logo in this.logoList)
					GetChildrenRecursively(logo, inSet);
            }

            if (this.planeList != null)
            {
                foreach (IPlaneReferenceable planeReferenceable in this.planeList)
                    GetChildrenRecursively(planeReferenceable, inSet);
			}

			if (this.pointList != null)
			{
				foreach (IPointReferenceable pointReferenceable in this.pointList)
					GetChildrenRecursively(pointReferenceable, inSet);
			}

			if (this.curveList != null)
			{
				foreach (ICurveReferenceable curveReferenceable in this.curveList)
					GetChildrenRecursively(curveReferenceable, inSet);
			}

			if (this.axisList != null)
			{
				foreach (IAxisReferenceable axisReferenceable in this.axisList)
					GetChildrenRecursively(axisReferenceable, inSet);
			}

			if (this.frameList != null)
			{
				foreach (IFrameReferenceable frameReferenceable in this.frameList)
					GetChildrenRecursively(frameReferenceable, inSet);
			}

            // The anchor is passed even when unset, because the helper returns at once on null.
            GetChildrenRecursively(this.anchor, inSet);
        }

        /// <summary>
        /// Adds one object and then descends depth-first through ChildrenCount and GetChild. For
        /// example, a shape with two children, one of which has a child of its own, adds four
        /// objects. The result of Add is not used to stop the descent, so a subtree shared by two
        /// parents is walked once for each parent while still appearing once in the set.
        /// </summary>
        private static void GetChildrenRecursively(ISceneObject inSceneObject, HashSet<IIdentifiable> inSet)
		{
			if (inSceneObject == null)
				return;

			inSet.Add(inSceneObject);
			// Children are reached by index from 0 to ChildrenCount - 1, so the count must match
			// what GetChild accepts.
			for (int i = 0; i < inSceneObject.ChildrenCount; i++)
				Scene.GetChildrenRecursively(inSceneObject.GetChild(i), inSet);
		}

        /// <summary>
        /// Same depth-first walk as the overload above, but it fills a set typed to scene objects;
        /// the set's element type decides which overload a call binds to.
        /// </summary>
        private static void GetChildrenRecursively(ISceneObject inSceneObject, HashSet<ISceneObject> inSet)
        {
            if (inSceneObject == null)
                return;

            inSet.Add(inSceneObject);
            for (int i = 0; i < inSceneObject.ChildrenCount; i++)
                Scene.GetChildrenRecursively(inSceneObject.GetChild(i), inSet);
        }

        /// <see cref="IEditable.IsSimilar(object)"/>
        public override bool IsSimilar(object inOther)
        {
            // A null argument or an object of any other type fails the cast and counts as not
            // similar.
            Scene scene = inOther as Scene;
			if (scene == null)
				return false;
			
            // Each collection pair is compared with Editable.AreSimilar in a fixed order, and the
            // method returns at the first mismatch, so later collections are not examined once one
            // differs.
            if (!Editable.AreSimilar(this.assemblyList, scene.assemblyList))
                return false;
            if (!Editable.AreSimilar(this.shapeList, scene.shapeList))
                return false;
            if (!Editable.AreSimilar(this.kinematicList, scene.kinematicList))
                return false;
            if (!Editable.AreSimilar(this.animationList, scene.animationList))
                return false;
            if (!Editable.AreSimilar(this.configurationList, scene.configurationList))
                return false;
            if (!Editable.AreSimilar(this.layerList, scene.layerList))
                return false;
            if (!Editable.AreSimilar(this.materialList, scene.materialList))
				return false;
            if (!Editable.AreSimilar(this.lightList, scene.lightList))
                return false;
            if (!Editable.AreSimilar(this.reflectionProbeList, scene.reflectionProbeList))
                return false;
            if (!Editable.AreSimilar(this.textureList, scene.textureList))
				return false;
			if (!Editable.AreSimilar(this.spatialMappingResultList, scene.spatialMappingResultList))
                return false;
            if (!Editable.AreSimilar(this.poiList, scene.poiList))
                return false;
            if (!Editable.AreSimilar(this.arEnvironmentList, scene.arEnvironmentList))
                return false;
            if (!Editable.AreSimilar(this.annotationList, scene.annotationList))
				return false;
            if (!Editable.AreSimilar(this.gatheringPlaceList, scene.gatheringPlaceList))
                return false;
            if (!Editable.AreSimilar(this.logoList, scene.logoList))
                return false;
            if (!Editable.AreSimilar(this.planeList, scene.planeList))
				return false;
			if (!Editable.AreSimilar(this.pointList, scene.pointList))
				return false;
			if (!Editable.AreSimilar(this.curveList, scene.curveList))
				return false;
			if (!Editable.AreSimilar(this.axisList, scene.axisList))
				return false;
            if (!Editable.AreSimilar(this.frameList, scene.frameList))
                return false;
            // The main camera and workspace frames are optional values, so a comparer that handles
            // absent values is used. Two absent frames are compared through it the same way as two
            // present ones.
            if (!NullableFrameEqualityComparer.Instance.Equals(this.mainCameraFrame, scene.mainCameraFrame))
                return false;
            if (!NullableFrameEqualityComparer.Instance.Equals(this.workspaceFrame, scene.workspaceFrame))
                return false;

            // Only after every scene-level collection and both frames match does the base class
            // compare its own fields.
            return base.IsSimilar(scene);
        }

		/// <see cref="IEquatable{Scene}.Equals(Scene)"/>
		public bool Equals(Scene other)
        {
            // After the null check, every collection is compared with SetEquals on this scene's
            // instance, in the same order used by IsSimilar, and the method returns false at the
            // first collection that differs.
            if (other == null)
                return false;
            // assemblies
            if (!this.assemblyList.SetEquals(other.assemblyList))
                return false;
            // shapes
            if (!this.shapeList.SetEquals(other.shapeList))
                return false;
            // kinematics
            if (!this.kinematicList.SetEquals(other.kinematicList))
				return false;
			// animations
            if (!this.animationList.SetEquals(other.animationList))
                return false;
            // configurations
            if (!this.configurationList.SetEquals(other.configurationList))
                return false;
            // layers
            if (!this.layerList.SetEquals(other.layerList))
                return false;
            // materials
            if (!this.materialList.SetEquals(other.materialList))
				return false;
            // lights
            if (!this.lightList.SetEquals(other.lightList))
                return false;
            // reflection probes
            if (!this.reflectionProbeList.SetEquals(other.reflectionProbeList))
                return false;
            // textures
            if (!this.textureList.SetEquals(other.textureList))
				return false;
			// spatial mapping results
			if (!this.spatialMappingResultList.SetEquals(other.spatialMappingResultList))
                return false;
            // POIs
            if (!this.poiList.SetEquals(other.poiList))
                return false;
            // Ar environment
            if (!this.arEnvironmentList.SetEquals(other.arEnvironmentList))
                return false;
            // annotations
            if (!this.annotationList.SetEquals(other.annotationList))
				return false;
            // gathering places
            if (!this.gatheringPlaceList.SetEquals(other.gatheringPlaceList))
                return false;
            // logos
            if (!this.logoList.SetEquals(other.logoList))
                return false;
			// planes
			if (!this.planeList.SetEquals(other.planeList))
				return false;
			// points
			if (!this.pointList.SetEquals(other.pointList))
				return false;
			// curves
			if (!this.curveList.SetEquals(other.curveList))
				return false;
			// axes
			if (!this.axisList.SetEquals(other.axisList))
				return false;
			// frames
			if (!this.frameList.SetEquals(other.frameList))
				return false;

            // Main camera frame
            if (!NullableFrameEqualityComparer.Instance.Equals(this.mainCameraFrame, other.mainCameraFrame))
                return false;

            // Workspace frame
            if (!NullableFrameEqualityComparer.Instance.Equals(this.workspaceFrame, other.workspaceFrame))
                return false;
            
            // Scene-specific state must match before the base equality is consulted, so a mismatch
            // in any collection or frame decides the result without reaching the base.
            return base.Equals(other);
        }

		/// <see cref="IKnownObject.GetKnownType"/>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// Returns every type registered with the current application context's known-object
			// factory, not only Scene. The result therefore depends on what has been registered
			// before the call.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		/// <see cref="IKnownObject.GetTypeIdentifier"/>
		public override Guid GetTypeIdentifier()
		{
			// Returns the Scene's TypeIdentifier rather than a base value, so serialized objects
			// can be matched back to this type.
			return TypeIdentifier;
		}

		/// <see cref="IKnownObject.GetInstanciateKnownObjectDelegate"/>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
            // Factory for an empty scene built with the parameterless constructor.
            return () => new Scene();
        }

		/// <see cref="IKnownObject.GetInstanciateWithReaderKnownObjectDelegate"/>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
            // Factory that builds a scene from a reader through the reading constructor, so the
            // instance is filled from serialized data rather than created empty.
            return (reader) => new Scene(reader);
        }

        /// <see cref="IKnownObject.GetKnownTypes"/>
        public override Type[] GetKnownTypes()
		{
            // Only the Scene type itself is reported here, unlike the static GetKnownType above,
            // which returns the factory's full registry.
            return new[] { typeof(Scene) };
        }

		/// <see cref="ICloneable.Clone"/>
		public override object Clone()
		{
			// Cloning goes through the copy constructor that takes a source scene, with no
			// CopyingInfos.
			return new Scene(this);
		}

		/// <see cref="ICopyable.Copy(CopyingInfos)"/>
		public override object Copy(CopyingInfos inInfos)
		{
			// Same as Clone, but the copying infos are passed to the constructor that accepts
			// them.
			return new Scene(this, inInfos);
		}

		/// <see cref="IReplaceable.Replace(object, ReplacingInfos)"/>
		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			// Replacement is only accepted from another Scene; any other object, or null, returns
			// false without touching this scene.
			Scene scene = inOther as Scene;
			if (scene == null)
				return false;
			return base.Replace(scene, inInfos);
		}

		/// <see cref="IReplaceable.ReplaceReference(IReferenceable, IReferenceable, ReplacingInfos)"/>
		public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
		{
            // Accumulates whether any collection held the old reference. For example, if
            // assemblies report true and shapes report false, the flag stays true.
            bool isReplaced = false;

            // Each call receives the current collection and a setter lambda so that inInfos can
            // write an updated collection back through the matching Set method. Because |= does
            // not short-circuit, every later collection is still processed after an earlier one
            // reports a replacement.
            isReplaced |= inInfos.Replace(this, this.assemblyList, inOld, inNew, (v, b) => { this.SetAssemblyList(v, b); });
            isReplaced |= inInfos.Replace(this, this.shapeList, inOld, inNew, (v, b) => { this.SetShapeList(v, b); });
            isReplaced |= inInfos.Replace(this, this.kinematicList, inOld, inNew, (v, b) => { this.SetKinematicList(v, b); });
			isReplaced |= inInfos.Replace(this, this.animationList, inOld, inNew, (v, b) => { this.SetAnimationList(v, b); });
            isReplaced |= inInfos.Replace(this, this.configurationList, inOld, inNew, (v, b) => { this.SetConfigurationList(v, b); });
            isReplaced |= inInfos.Replace(this, this.layerList, inOld, inNew, (v, b) => { this.SetLayerList(v, b); });
            isReplaced |= inInfos.Replace(this, this.materialList, inOld, inNew, (v, b) => { this.SetMaterialList(v, b); });
            isReplaced |= inInfos.Replace(this, this.lightList, inOld, inNew, (v, b) => { this.SetLightList(v, b); });
            isReplaced |= inInfos.Replace(this, this.reflectionProbeList, inOld, inNew, (v, b) => { this.SetReflectionProbeList(v, b); });
            isReplaced |= inInfos.Replace(this, this.textureList, inOld, inNew, (v, b) => { this.SetTextureList(v, b); });
            isReplaced |= inInfos.Replace(this, this.spatialMappingResultList, inOld, inNew, (v, b) => { this.SetSpatialMappingResultList(v, b); });
            isReplaced |= inInfos.Replace(this, this.poiList, inOld, inNew, (v, b) => { this.SetPOIList(v, b); });
            isReplaced |= inInfos.Replace(this, this.annotationList, inOld, inNew, (v, b) => { this.SetAnnotationList(v, b); });
            isReplaced |= inInfos.Replace(this, this.gatheringPlaceList, inOld, inNew, (v, b) => { this.SetGatheringPlaceList(v, b); });
            isReplaced |= inInfos.Replace(this, this.logoList, inOld, inNew, (v, b) => { this.SetLogoList(v, b); });
            isReplaced |= inInfos.Replace(this, this.planeList, inOld, inNew, (v, b) => { this.SetPlaneList(v, b); });
			isReplaced |= inInfos.Replace(this, this.pointList, inOld, inNew, (v, b) => { this.SetPointList(v, b); });
			isReplaced |= inInfos.Replace(this, this.curveList, inOld, inNew, (v, b) => { this.SetCurveList(v, b); });
			isReplaced |= inInfos.Replace(this, this.axisList, inOld, inNew, (v, b) => { this.SetAxisList(v, b); });
			isReplaced |= inInfos.Replace(this, this.frameList, inOld, inNew, (v, b) => { this.SetFrameList(v, b); });
            isReplaced |= inInfos.Replace(this, this.arEnvironmentList, inOld, inNew, (v, b) => { this.SetArEnvironmentList(v, b); });

            // The non-short-circuit | makes sure the base class also replaces its references, even
            // when a scene collection already reported a change.
            return isReplaced | base.ReplaceReference(inOld, inNew, inInfos);
		}
		
		/// <see cref="Base.RW.Serializers.Writable.WriteRaw(IWriter)"/>
		protected override long WriteRaw(IWriter inWriter)
		{
			// The base fields are written first, and their size starts the running total.
			long valueSize = base.WriteRaw(inWriter);

            // serialize assemblies
            valueSize += inWriter.WriteByReferences("AssemblyList", this.assemblyList);

            // serialize shapes
            valueSize += inWriter.WriteByReferences("ShapeList", this.shapeList);

            // serialize materials
            valueSize += inWriter.WriteByReferences("MaterialList", this.materialList);

            // serialize lights
            valueSize += inWriter.WriteByReferences("LightList", this.lightList);

            // serialize textures
            valueSize += inWriter.WriteByReferences("TextureList", this.textureList);

            // serialize spatial mapping results
            valueSize += inWriter.WriteByReferences("SpatialMappingResultList", this.spatialMappingResultList);

			// serialize the anchor
            valueSize += inWriter.WriteByReference("Anchor", anchor);

            // serialize POIs
            valueSize += inWriter.WriteByReferences("POIList", this.poiList);

            // serialize annotations
            valueSize += inWriter.WriteByReferences("AnnotationList", this.annotationList);

            // serialize gatheringPlaces
            valueSize += inWriter.WriteByReferences("GatheringPlaceList", this.gatheringPlaceList);

            // serialize logos
            valueSize += inWriter.WriteByReferences("LogoList", this.logoList);

            // serialize kinematics
            valueSize += inWriter.WriteByReferences("KinematicList", this.kinematicList);

            // serialize main camera frame
            valueSize += inWriter.WriteWritableNullableStruct("MainCameraFrame", mainCameraFrame);

            // serialize workspace frame
            valueSize += inWriter.WriteWritableNullableStruct("WorkspaceFrame", workspaceFrame);

            // serialize ArEnvironmentList
            valueSize += inWriter.WriteByReferences("ArEnvironmentList", this.arEnvironmentList);

            // serialize planes
            valueSize += inWriter.WriteByReferences("PlaneList", this.planeList);

            // serialize points
            valueSize += inWriter.WriteByReferences("PointList", this.pointList);

            // serialize axes
            valueSize += inWriter.WriteByReferences("AxisList", this.axisList);

            // serialize frames
            valueSize += inWriter.WriteByReferences("FrameList", this.frameList);

            // serialize animations
            valueSize += inWriter.WriteByReferences("AnimationList", this.animationList);

            // serialize reflection probes
            valueSize += inWriter.WriteByReferences("ReflectionProbeList", this.reflectionProbeList);

            // serialize curves
            valueSize += inWriter.WriteByReferences("CurveList", this.curveList);

            // serialize configurations
            valueSize += inWriter.WriteByReferences("ConfigurationList", this.configurationList);

            // serialize layers
            valueSize += inWriter.WriteByReferences("LayerList", this.layerList);

            // The returned size is the base size plus the size reported by each named entry. For
            // example, a base of 40 plus 12 for AssemblyList and 0 for every other entry gives 52.
            // Entries are written under fixed names in a fixed order, so renaming or reordering
            // them changes the serialized output.
            return valueSize;
		}

    }
}
