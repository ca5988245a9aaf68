/*
 * Turns change callbacks from the scene's shape, material, texture, assembly, AR environment, POI
 * and logo sets into property-change notifications, each naming a list property and a modification
 * category. Most handlers ignore the set and modification type they receive; the assembly-list
 * handler also passes them to OnAssemblyChanged. A nested helper holds a callback until every
 * scene object it waits for has been reported through TryNotify, then runs it with the values
 * captured when it was built.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Editables;
using GalriVo.Geometry.ArFeatures;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Comparers;
using GalriVo.Geometry.Logos;
using GalriVo.Geometry.Materials;
using GalriVo.Geometry.POI;
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.Textures;
using System;
using System.Collections.Generic;

namespace GalriVo.Geometry.Scenes
{
    public partial class Scene : SceneObject, IScene
    {
        /// <summary>
        /// Static readonly, so every Scene instance shares this single fixed Guid.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("B6CB08AA-BF04-494B-BA30-73453CC694E8");

        /// <summary>
        /// Any kind of modification raises the same ShapeList notification, because neither
        /// argument is read.
        /// </summary>
        private void OnShapeSetChanged(HashSet<IShape> inSet, SetModificationType inModification)
        {
            OnPropertyChanged(nameof(ShapeList), PropertyModifications.AddRemove);
        }

        /// <summary>
        /// Material changes use the Material category rather than AddRemove, so listeners can tell
        /// them apart from plain additions or removals.
        /// </summary>
        private void OnMaterialSetChanged(HashSet<IMaterial> inSet, SetModificationType inModification)
        {
            OnPropertyChanged(nameof(MaterialList), PropertyModifications.Material);
        }

        /// <summary>
        /// Texture changes likewise get their own Texture category.
        /// </summary>
        private void OnTextureSetChanged(HashSet<ITexture> inSet, SetModificationType inModification)
        {
            OnPropertyChanged(nameof(TextureList), PropertyModifications.Texture);
        }

        private void OnAssemblySetChanged(HashSet<IAssembly> inSet, SetModificationType inModification)
        {
            OnPropertyChanged(nameof(AssemblyList), PropertyModifications.AddRemove);
        }

        /// <summary>
        /// OnAssemblyChanged runs first with the original arguments, so its work is finished before
        /// AssemblyList listeners are notified.
        /// </summary>
        private void OnAssemblyListChanged(HashSet<IAssembly> inSet, SetModificationType inModification)
        {
            OnAssemblyChanged(inSet, inModification);
            OnPropertyChanged(nameof(AssemblyList), PropertyModifications.AddRemove);
        }

        private void OnMaterialListChanged(HashSet<IMaterial> inSet, SetModificationType inModification)
        {
            OnPropertyChanged(nameof(MaterialList), PropertyModifications.Material);
        }

        private void OnTextureListChanged(HashSet<ITexture> inSet, SetModificationType inModification)
        {
            OnPropertyChanged(nameof(TextureList), PropertyModifications.Texture);
        }

        private void OnArEnvironmentListChanged(HashSet<IArEnvironment> inSet, SetModificationType inModification)
        {
            OnPropertyChanged(nameof(ArEnvironmentList), PropertyModifications.AddRemove);
        }

        private void OnShapeListChanged(HashSet<IShape> inSet, SetModificationType inModification)
        {
            OnPropertyChanged(nameof(ShapeList), PropertyModifications.AddRemove);
        }

        private void OnMaterialCollectionChanged(HashSet<IMaterial> inSet, SetModificationType inModification)
        {
            OnPropertyChanged(nameof(MaterialList), PropertyModifications.Material);
        }

        private void OnTextureCollectionChanged(HashSet<ITexture> inSet, SetModificationType inModification)
        {
            OnPropertyChanged(nameof(TextureList), PropertyModifications.Texture);
        }

        private void OnAssemblyCollectionChanged(HashSet<IAssembly> inSet, SetModificationType inModification)
        {
            OnPropertyChanged(nameof(AssemblyList), PropertyModifications.AddRemove);
        }

        private void OnPOIListChanged(HashSet<IPOI> inSet, SetModificationType inModification)
        {
            OnPropertyChanged(nameof(POIList), PropertyModifications.AddRemove);
        }

        private void OnShapeItemsChanged(HashSet<IShape> inSet, SetModificationType inModification)
        {
            OnPropertyChanged(nameof(ShapeList), PropertyModifications.AddRemove);
        }

        private void OnMaterialItemsChanged(HashSet<IMaterial> inSet, SetModificationType inModification)
        {
            OnPropertyChanged(nameof(MaterialList), PropertyModifications.Material);
        }

        private void OnTextureItemsChanged(HashSet<ITexture> inSet, SetModificationType inModification)
        {
            OnPropertyChanged(nameof(TextureList), PropertyModifications.Texture);
        }

        private void OnAssemblyItemsChanged(HashSet<IAssembly> inSet, SetModificationType inModification)
        {
            OnPropertyChanged(nameof(AssemblyList), PropertyModifications.AddRemove);
        }

        private void OnLogoListChanged(HashSet<ILogo> inSet, SetModificationType inModification)
        {
            OnPropertyChanged(nameof(LogoList), PropertyModifications.AddRemove);
        }

        /// <summary>
        /// TryNotify returns true only when the deferred action has just run.
        /// </summary>
        private interface IAfterRegisteredAction
        {
            bool TryNotify(ISceneObject inSceneObject);
        }

        /// <summary>
        /// Records a scene, a caller and a callback, and defers the callback until all awaited
        /// scene objects have been reported.
        /// </summary>
        private class AfterRegisteredAction<TCaller> : IAfterRegisteredAction
        {
            private readonly IScene scene;
            private readonly TCaller caller;
            private readonly ISceneObject sceneObject;
            /// <summary>
            /// Objects still awaited; membership uses SceneObjectReferenceEqualityComparer instead
            /// of the default equality.
            /// </summary>
            private readonly HashSet<ISceneObject> sceneObjects;
            private readonly Action<IScene, TCaller, ISceneObject> action;

            public AfterRegisteredAction(IScene inScene, TCaller inCaller, ISceneObject inSceneObject, bool inChildren, Action<IScene, TCaller, ISceneObject> inAction)
            {
                scene = inScene;
                caller = inCaller;
                sceneObject = inSceneObject;
                sceneObjects = new HashSet<ISceneObject>(new SceneObjectReferenceEqualityComparer<ISceneObject>());
                // With inChildren, IsRegisteredRecursively fills the pending set from
                // inSceneObject; without it only the object itself is awaited.
                if (inChildren)
                {
                    Scene.IsRegisteredRecursively(inSceneObject, sceneObjects);
                }
                else
                {
                    sceneObjects.Add(inSceneObject);
                }
                action = inAction;
            }

            public bool TryNotify(ISceneObject inSceneObject)
            {
                // An empty pending set runs the action immediately, whatever object is passed, and
                // it runs again on every later call.
                if (sceneObjects.Count == 0)
                {
                    action(scene, caller, sceneObject);
                    return true;
                }

                // An object that is not pending, including one already reported, leaves the state
                // unchanged and returns false.
                if (!sceneObjects.Remove(inSceneObject))
                {
                    return false;
                }

                // Reporting a ManifoldSolidBrep also clears its Outer. For example, with pending
                // {brep, outer}, notifying brep removes both, the count drops to zero, and the
                // action runs.
                if (inSceneObject is ManifoldSolidBrep msb)
                {
                    sceneObjects.Remove(msb.Outer);
                }

                // Other objects are still outstanding, so the action waits.
                if (sceneObjects.Count > 0)
                {
                    return false;
                }

                // The action receives the object given to the constructor, not the one just
                // reported.
                action(scene, caller, sceneObject);
                return true;
            }
        }
    }
}
