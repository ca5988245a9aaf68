/*
 * Adds points of interest and logos to the scene, and removes them, together with everything
 * beneath them. GetRecursively collects each root's assemblies and shapes, and the shapes'
 * materials and textures are pulled in with them. An add runs in a fixed sequence: put the root in
 * its set, parent orphaned children to it, add dependents to the scene sets, push undo entries,
 * then call Register on the root, assemblies, textures, materials and shapes. A removal walks the
 * same graph in reverse, keeping materials still used outside the removed shapes. Each call's undo
 * entries are grouped between OpenListAction and CloseListAction.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Editables;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Actions;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Comparers;
using GalriVo.Geometry.Handles;
using GalriVo.Geometry.Logos;
using GalriVo.Geometry.Materials;
using GalriVo.Geometry.POI;
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.Textures;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalriVo.Geometry.Scenes
{
    public partial class Scene : SceneObject, IScene
    {
        /// <summary>
        /// Returns true whenever it completes. Undo is recorded only if inRegister is set,
        /// recording is on, a manager exists and it accepts actions. A shape whose material matches
        /// one already in the scene through TryFindSimilar is switched to that existing material
        /// instead of adding a second copy.
        /// </summary>
        public async Task<bool> AddPOIAsync(IPOI inPOI, bool inRegister, HandleContext inContext)
        {
            // Task.Yield makes the call return an incomplete task at once, and everything below
            // runs as a continuation, so a caller must await the task before relying on the scene
            // sets.
            await Task.Yield();
            // Records whether the POI set is created by this call, so that one extra POIList
            // notification can be raised at the very end.
            bool lFireNotify = poiList == null;
            if (poiList == null)
            {
                poiList = new HashSet<IPOI>(new SceneObjectReferenceEqualityComparer<IPOI>());
            }
            IUndoRedoManager lUndoRedoManager = UndoRedoManager;
            // With inRegister false nothing is pushed, and SetParent and AddByReference are also
            // told not to record, so an unregistered add leaves no undo trace.
            bool lManageUndoRedo = inRegister && UndoRedoRecording && lUndoRedoManager != null && lUndoRedoManager.CanPushAction();
            bool lOldOpenAction = false;
            if (lManageUndoRedo)
            {
                // Opens a grouping list action for the entries below; the returned flag decides
                // later whether this call closes it.
                lOldOpenAction = lUndoRedoManager.OpenListAction();
            }
            // The POI is parented to the scene before its children are collected, and the parent
            // change joins the same undo group.
            inPOI.SetParent(this, lManageUndoRedo);
            AddByReference(poiList, inPOI, delegate (HashSet<IPOI> a, SetModificationType b) { OnPropertyChanged(nameof(POIList), PropertyModifications.Content); OnPropertyChanged(nameof(POIList), PropertyModifications.Content); }, nameof(POIList), PropertyModifications.Content, inManageUndoRedo: lManageUndoRedo);

            // Temporary sets filled by GetRecursively with the assemblies and shapes reachable
            // from the POI; every later step iterates them, and they are not stored on the scene.
            HashSet<IAssembly> lAssemblies = new HashSet<IAssembly>(new SceneObjectReferenceEqualityComparer<IAssembly>());
            HashSet<IShape> lShapes = new HashSet<IShape>(new SceneObjectReferenceEqualityComparer<IShape>());
            inPOI.GetRecursively(lAssemblies, lShapes);

            // Only orphaned shapes and assemblies are parented to the POI; any that already have a
            // parent keep it.
            foreach (IShape lShape in lShapes)
            {
                if (lShape.Parent == null)
                {
                    lShape.SetParent(inPOI, lManageUndoRedo);
                }
            }
            foreach (IAssembly lAssembly in lAssemblies)
            {
                if (lAssembly.Parent == null)
                {
                    lAssembly.SetParent(inPOI, lManageUndoRedo);
                }
            }

            // Each collected assembly is added to the scene's assembly set, so it can be reached
            // through AssemblyList as well as through the POI.
            if (lAssemblies.Count > 0)
            {
                foreach (IAssembly lAssembly in lAssemblies)
                {
                    AddByReference(
                        assemblyList,
                        lAssembly,
                        delegate (HashSet<IAssembly> a, SetModificationType b) { OnPropertyChanged(nameof(AssemblyList), PropertyModifications.Content); },
                        nameof(AssemblyList),
                        PropertyModifications.Content,
                        inManageUndoRedo: lManageUndoRedo);
                }
            }
            if (lShapes.Count > 0)
            {
                foreach (IShape lShape in lShapes)
                {
                    // Shapes without a material skip the material and texture handling but are
                    // still added to shapeList at the end of the loop.
                    IMaterial lShapeMaterial = lShape.Material;
                    if (lShapeMaterial != null)
                    {
                        IMaterial lMaterial;
                        // When TryFindSimilar finds a match, neither this material nor its texture
                        // is added to the scene sets; the shape may only be re-pointed. When no
                        // match is found, the texture (if any) is added first, then the material.
                        if (TryFindSimilar(lShapeMaterial, out lMaterial))
                        {
                            // != compares the two interface references, so a shape already using
                            // the matched material is left as it is; default materials are never
                            // swapped in or out.
                            if (!lMaterial.IsDefault && !lShapeMaterial.IsDefault && lMaterial != lShapeMaterial)
                            {
                                lShape.SetMaterial(lMaterial, lManageUndoRedo);
                            }
                        }
                        else
                        {
                            // The texture goes in before the material that references it, matching
                            // the registration sequence used further down.
                            ITexture lTexture = lShapeMaterial.Texture;
                            if (lTexture != null)
                            {
                                AddByReference(
                                    textureList,
                                    lTexture,
                                    delegate (HashSet<ITexture> a, SetModificationType b) { OnPropertyChanged(nameof(TextureList), PropertyModifications.Common); },
                                    nameof(TextureList),
                                    PropertyModifications.Common,
                                    inManageUndoRedo: lManageUndoRedo);
                            }
                            AddByReference(
                                materialList,
                                lShapeMaterial,
                                delegate (HashSet<IMaterial> a, SetModificationType b) { OnPropertyChanged(nameof(MaterialList), PropertyModifications.Appearance); },
                                nameof(MaterialList),
                                PropertyModifications.Appearance,
                                inManageUndoRedo: lManageUndoRedo);
                        }
                    }
                    AddByReference(
                        shapeList,
                        lShape,
                        delegate (HashSet<IShape> a, SetModificationType b) { OnPropertyChanged(nameof(ShapeList), PropertyModifications.Content); },
                        nameof(ShapeList),
                        PropertyModifications.Content,
                        inManageUndoRedo: lManageUndoRedo);
                }
            }
            // Undo entries are pushed in dependency order: POI, assemblies, textures, materials,
            // shapes. Materials are read again from lShape.Material, after any SetMaterial call
            // above.
            if (lManageUndoRedo)
            {
                lUndoRedoManager.PushAction(new RegistrationAction(inPOI, this, true));
                foreach (IAssembly lAssembly in lAssemblies)
                {
                    lUndoRedoManager.PushAction(new RegistrationAction(lAssembly, this, true));
                }
                if (lShapes.Count > 0)
                {
                    foreach (IShape lShape in lShapes)
                    {
                        IMaterial lShapeMaterial = lShape.Material;
                        if (lShapeMaterial != null)
                        {
                            ITexture lTexture = lShapeMaterial.Texture;
                            if (lTexture != null)
                            {
                                lUndoRedoManager.PushAction(new RegistrationAction(lTexture, this, true));
                            }
                        }
                    }
                    foreach (IShape lShape in lShapes)
                    {
                        IMaterial lShapeMaterial = lShape.Material;
                        if (lShapeMaterial != null)
                        {
                            lUndoRedoManager.PushAction(new RegistrationAction(lShapeMaterial, this, true));
                        }
                    }
                    foreach (IShape lShape in lShapes)
                    {
                        lUndoRedoManager.PushAction(new RegistrationAction(lShape, this, true));
                    }
                }

                // The group is closed only when this call's OpenListAction returned true, and it
                // closes before the Register calls below run.
                if (lOldOpenAction)
                {
                    lUndoRedoManager.CloseListAction();
                }
            }

            // Register runs in the same sequence as the undo entries, so a texture is registered
            // before the material that references it, and a material before the shapes that use
            // it.
            if (inRegister)
            {
                inPOI.Register(this, inContext);
                foreach (IAssembly lAssembly in lAssemblies)
                {
                    lAssembly.Register(this, inContext);
                }
                if (lShapes.Count > 0)
                {
                    foreach (IShape lShape in lShapes)
                    {
                        IMaterial lShapeMaterial = lShape.Material;
                        if (lShapeMaterial != null)
                        {
                            ITexture lTexture = lShapeMaterial.Texture;
                            if (lTexture != null)
                            {
                                lTexture.Register(this, inContext);
                            }
                        }
                    }
                    foreach (IShape lShape in lShapes)
                    {
                        IMaterial lShapeMaterial = lShape.Material;
                        if (lShapeMaterial != null)
                        {
                            lShapeMaterial.Register(this, inContext);
                        }
                    }
                    foreach (IShape lShape in lShapes)
                    {
                        lShape.Register(this, inContext);
                    }
                }
            }
            // Raised only when the POI set was created in this call, after all registration has
            // finished.
            if (lFireNotify)
            { OnPropertyChanged(nameof(POIList), PropertyModifications.Content); }
            return true;
        }

        /// <summary>
        /// Synchronous variant: it hands the work to the generic Add helper with the caller's own
        /// undo flag and does none of the child collection, parenting or material matching done in
        /// AddPOIAsync.
        /// </summary>
        public void AddPOI(IPOI inPOI, bool inRegister, HandleContext inContext, bool inManageUndoRedo)
        {
            bool lFireNotify = poiList == null;
            if (poiList == null)
            {
                poiList = new HashSet<IPOI>(new SceneObjectReferenceEqualityComparer<IPOI>());
            }
            // Add receives the set, the POI, the registration context and the property name that
            // its notifications should report.
            Add(poiList, inPOI, inRegister, inContext, nameof(POIList), PropertyModifications.Content, inManageUndoRedo);
            if (lFireNotify)
            { OnPropertyChanged(nameof(POIList), PropertyModifications.Content); }
        }
        /// <summary>
        /// Returns false without any change when no POI set exists or the POI is not in it;
        /// otherwise unregisters and removes the POI and its subtree and returns true. Undo is
        /// recorded only if the POI currently has a Handle, in addition to the caller flag and the
        /// manager checks.
        /// </summary>
        public bool RemovePOI(IPOI inPOI, bool inManageUndoRedo)
        {
            if (poiList == null)
            {
                return false;
            }
            if (!poiList.Contains(inPOI))
            {
                return false;
            }
            IUndoRedoManager lUndoRedoManager = UndoRedoManager;
            bool lManageUndoRedo = inManageUndoRedo && inPOI.Handle != null && UndoRedoRecording && lUndoRedoManager != null && lUndoRedoManager.CanPushAction();
            bool lOldOpenAction = false;
            HashSet<IAssembly> lAssemblies = new HashSet<IAssembly>(new SceneObjectReferenceEqualityComparer<IAssembly>());
            HashSet<IShape> lShapes = new HashSet<IShape>(new SceneObjectReferenceEqualityComparer<IShape>());
            // The subtree is collected once, up front; every unregister and removal step below
            // works from these two sets.
            inPOI.GetRecursively(lAssemblies, lShapes);

            // Unregistration entries are pushed in the reverse of AddPOIAsync's sequence: shapes,
            // materials, textures, assemblies, and finally the POI.
            if (lManageUndoRedo)
            {
                lOldOpenAction = lUndoRedoManager.OpenListAction();
                if (lShapes.Count > 0)
                {
                    foreach (IShape lShape in lShapes)
                    {
                        lUndoRedoManager.PushAction(new RegistrationAction(lShape, this, false));
                    }
                    foreach (IShape lShape in lShapes)
                    {
                        IMaterial lShapeMaterial = lShape.Material;
                        // A material is left alone when IsMaterialUsedElsewhere reports it in use
                        // beyond lShapes; its texture is tested through the same material check,
                        // so the texture is kept whenever its material is kept.
                        if (lShapeMaterial != null && !IsMaterialUsedElsewhere(lShapeMaterial, lShapes))
                        {
                            lUndoRedoManager.PushAction(new RegistrationAction(lShapeMaterial, this, false));
                        }
                    }
                    foreach (IShape lShape in lShapes)
                    {
                        IMaterial lShapeMaterial = lShape.Material;
                        if (lShapeMaterial != null && !IsMaterialUsedElsewhere(lShapeMaterial, lShapes))
                        {
                            ITexture lTexture = lShapeMaterial.Texture;
                            if (lTexture != null)
                            {
                                lUndoRedoManager.PushAction(new RegistrationAction(lTexture, this, false));
                            }
                        }
                    }
                }
                foreach (IAssembly lAssembly in lAssemblies)
                {
                    lUndoRedoManager.PushAction(new RegistrationAction(lAssembly, this, false));
                }
                lUndoRedoManager.PushAction(new RegistrationAction(inPOI, this, false));
            }
            // Unregister follows the same sequence as the undo entries. Each call is guarded by
            // Handle != null, so a part without a handle is skipped instead of being unregistered.
            if (lShapes.Count > 0)
            {
                foreach (IShape lShape in lShapes)
                {
                    if (lShape.Handle != null) { lShape.Unregister(this); }
                }
                foreach (IShape lShape in lShapes)
                {
                    IMaterial lShapeMaterial = lShape.Material;
                    if (lShapeMaterial != null && lShapeMaterial.Handle != null && !IsMaterialUsedElsewhere(lShapeMaterial, lShapes)) { lShapeMaterial.Unregister(this); }
                }
                foreach (IShape lShape in lShapes)
                {
                    IMaterial lShapeMaterial = lShape.Material;
                    if (lShapeMaterial != null && !IsMaterialUsedElsewhere(lShapeMaterial, lShapes))
                    {
                        ITexture lTexture = lShapeMaterial.Texture;
                        if (lTexture != null && lTexture.Handle != null) { lTexture.Unregister(this); }
                    }
                }
            }
            // Assemblies are unregistered only after all shapes, materials and textures beneath
            // them.
            foreach (IAssembly lAssembly in lAssemblies)
            {
                if (lAssembly.Handle != null) { lAssembly.Unregister(this); }
            }
            // The POI itself is unregistered last.
            if (inPOI.Handle != null) { inPOI.Unregister(this); }

            // Set removals happen only after all unregistration. A shape missing from shapeList is
            // skipped entirely, and its material and texture stay in their sets, because those
            // removals exist only inside this branch.
            if (lShapes.Count > 0)
            {
                foreach (IShape lShape in lShapes)
                {
                    if (shapeList.Contains(lShape))
                    {
                        Remove(shapeList, lShape, delegate (HashSet<IShape> a, SetModificationType b) { OnPropertyChanged(nameof(ShapeList), PropertyModifications.Content); }, nameof(ShapeList), inManageUndoRedo: inManageUndoRedo);
                        IMaterial lShapeMaterial = lShape.Material;
                        // Example: shapes S1 and S2 both use material M with texture T, and no
                        // shape outside lShapes uses M. On S1, M and then T are removed; on S2,
                        // once Remove has taken M out of materialList, the Contains check fails
                        // and nothing is removed a second time.
                        if (lShapeMaterial != null && materialList.Contains(lShapeMaterial) && !IsMaterialUsedElsewhere(lShapeMaterial, lShapes))
                        {
                            Remove(materialList, lShapeMaterial, delegate (HashSet<IMaterial> a, SetModificationType b) { OnPropertyChanged(nameof(MaterialList), PropertyModifications.Appearance); }, nameof(MaterialList), inManageUndoRedo: inManageUndoRedo);
                            ITexture lTexture = lShapeMaterial.Texture;
                            if (lTexture != null && textureList.Contains(lTexture))
                            {
                                Remove(textureList, lTexture, delegate (HashSet<ITexture> a, SetModificationType b) { OnPropertyChanged(nameof(TextureList), PropertyModifications.Common); }, nameof(TextureList), inManageUndoRedo: inManageUndoRedo);
                            }
                        }
                    }
                }
            }


            // IPOI converts to IAssembly, so GetRecursively may have put the POI itself into this
            // set; dropping it here means only its descendants are taken out of assemblyList.
            lAssemblies.Remove(inPOI);
            if (lAssemblies.Count > 0)
            {
                foreach (IAssembly lAssembly in lAssemblies)
                {
                    if (assemblyList.Contains(lAssembly))
                    {
                        Remove(assemblyList, lAssembly, delegate (HashSet<IAssembly> a, SetModificationType b) { OnPropertyChanged(nameof(AssemblyList), PropertyModifications.Content); }, nameof(AssemblyList), inManageUndoRedo: inManageUndoRedo);
                    }
                }
            }
            // The POI leaves poiList after its whole subtree has been removed.
            Remove(poiList, inPOI, delegate (HashSet<IPOI> a, SetModificationType b) { OnPropertyChanged(nameof(POIList), PropertyModifications.Content); }, nameof(POIList), inManageUndoRedo: inManageUndoRedo);

            // Unlike the add path, the group closes only after the set removals, so any entries
            // those removals record fall inside it.
            if (lOldOpenAction)
            {
                lUndoRedoManager.CloseListAction();
            }
            return true;
        }

        /// <summary>
        /// Returns false without changes when the logo is already in the set. Otherwise it follows
        /// AddPOIAsync synchronously, with three differences: the logo itself gets no parent here,
        /// materials are added without a similarity search, and shapes and assemblies are
        /// re-parented but not added to shapeList or assemblyList.
        /// </summary>
        public bool AddLogo(ILogo inLogo, bool inRegister, HandleContext inContext, bool inManageUndoRedo)
        {
            bool lFireNotify = logoList == null;
            if (logoList == null)
            {
                logoList = new HashSet<ILogo>(new SceneObjectReferenceEqualityComparer<ILogo>());
            }
            if (logoList.Contains(inLogo))
            {
                return false;
            }
            
            IUndoRedoManager lUndoRedoManager = UndoRedoManager;
            // & on two bools evaluates both sides but yields the same value as &&. Undo needs both
            // caller flags, recording switched on and a manager that accepts actions.
            bool lManageUndoRedo = inManageUndoRedo & inRegister && UndoRedoRecording && lUndoRedoManager != null && lUndoRedoManager.CanPushAction();
            bool lOldOpenAction = false;
            if (lManageUndoRedo)
            {
                lOldOpenAction = lUndoRedoManager.OpenListAction();
            }
            // The logo goes into logoList first, inside the undo group when one was opened.
            AddByReference(logoList, inLogo, delegate (HashSet<ILogo> a, SetModificationType b) { OnPropertyChanged(nameof(LogoList), PropertyModifications.Content); OnPropertyChanged(nameof(LogoList), PropertyModifications.Content); }, nameof(LogoList), PropertyModifications.Content, inManageUndoRedo: lManageUndoRedo);

            HashSet<IAssembly> lAssemblies = new HashSet<IAssembly>(new SceneObjectReferenceEqualityComparer<IAssembly>());
            HashSet<IShape> lShapes = new HashSet<IShape>(new SceneObjectReferenceEqualityComparer<IShape>());
            // Collects the logo's assemblies and shapes; as in AddPOIAsync, only those without a
            // parent are parented to the logo.
            inLogo.GetRecursively(lAssemblies, lShapes);

            foreach (IShape lShape in lShapes)
            {
                if (lShape.Parent == null)
                {
                    lShape.SetParent(inLogo, lManageUndoRedo);
                }
            }
            foreach (IAssembly lAssembly in lAssemblies)
            {
                if (lAssembly.Parent == null)
                {
                    lAssembly.SetParent(inLogo, lManageUndoRedo);
                }
            }

            // For each shape that has a material, the texture (if any) and then the material are
            // added to the scene sets, even when a similar material already exists.
            if (lShapes.Count > 0)
            {
                foreach (IShape lShape in lShapes)
                {
                    IMaterial lShapeMaterial = lShape.Material;
                    if (lShapeMaterial != null)
                    {
                        ITexture lTexture = lShapeMaterial.Texture;
                        if (lTexture != null)
                        {
                            AddByReference(
                                textureList,
                                lTexture,
                                delegate (HashSet<ITexture> a, SetModificationType b) { OnPropertyChanged(nameof(TextureList), PropertyModifications.Common); },
                                nameof(TextureList),
                                PropertyModifications.Common,
                                inManageUndoRedo: lManageUndoRedo);
                        }
                        AddByReference(
                            materialList,
                            lShapeMaterial,
                            delegate (HashSet<IMaterial> a, SetModificationType b) { OnPropertyChanged(nameof(MaterialList), PropertyModifications.Appearance); },
                            nameof(MaterialList),
                            PropertyModifications.Appearance,
                            inManageUndoRedo: lManageUndoRedo);
                    }
                }
            }
            // Same push sequence as AddPOIAsync: logo, assemblies, textures, materials, shapes.
            if (lManageUndoRedo)
            {
                lUndoRedoManager.PushAction(new RegistrationAction(inLogo, this, true));
                foreach (IAssembly lAssembly in lAssemblies)
                {
                    lUndoRedoManager.PushAction(new RegistrationAction(lAssembly, this, true));
                }
                if (lShapes.Count > 0)
                {
                    foreach (IShape lShape in lShapes)
                    {
                        IMaterial lShapeMaterial = lShape.Material;
                        if (lShapeMaterial != null)
                        {
                            ITexture lTexture = lShapeMaterial.Texture;
                            if (lTexture != null)
                            {
                                lUndoRedoManager.PushAction(new RegistrationAction(lTexture, this, true));
                            }
                        }
                    }
                    foreach (IShape lShape in lShapes)
                    {
                        IMaterial lShapeMaterial = lShape.Material;
                        if (lShapeMaterial != null)
                        {
                            lUndoRedoManager.PushAction(new RegistrationAction(lShapeMaterial, this, true));
                        }
                    }
                    foreach (IShape lShape in lShapes)
                    {
                        lUndoRedoManager.PushAction(new RegistrationAction(lShape, this, true));
                    }
                }

                // The group is closed only if this call opened it, before Register runs.
                if (lOldOpenAction)
                {
                    lUndoRedoManager.CloseListAction();
                }
            }

            // Register runs only when inRegister is set, in dependency order: logo, assemblies,
            // textures, materials, shapes.
            if (inRegister)
            {
                inLogo.Register(this, inContext);
                foreach (IAssembly lAssembly in lAssemblies)
                {
                    lAssembly.Register(this, inContext);
                }
                if (lShapes.Count > 0)
                {
                    foreach (IShape lShape in lShapes)
                    {
                        IMaterial lShapeMaterial = lShape.Material;
                        if (lShapeMaterial != null)
                        {
                            ITexture lTexture = lShapeMaterial.Texture;
                            if (lTexture != null)
                            {
                                lTexture.Register(this, inContext);
                            }
                        }
                    }
                    foreach (IShape lShape in lShapes)
                    {
                        IMaterial lShapeMaterial = lShape.Material;
                        if (lShapeMaterial != null)
                        {
                            lShapeMaterial.Register(this, inContext);
                        }
                    }
                    foreach (IShape lShape in lShapes)
                    {
                        lShape.Register(this, inContext);
                    }
                }
            }
            // Raised only when logoList was created by this call.
            if (lFireNotify)
            { OnPropertyChanged(nameof(LogoList), PropertyModifications.Content); }
            return true;
        }
        /// <summary>
        /// Applies the steps of RemovePOI to a logo. Returns false when no logo set exists or the
        /// logo is not in it, and true after the subtree is unregistered and removed. The Contains
        /// guards below skip shapes and assemblies that are not in the scene sets, such as those
        /// AddLogo never put there.
        /// </summary>
        public bool RemoveLogo(ILogo inLogo, bool inManageUndoRedo)
        {
            if (logoList == null)
            {
                return false;
            }
            if (!logoList.Contains(inLogo))
            {
                return false;
            }
            IUndoRedoManager lUndoRedoManager = UndoRedoManager;
            // Undo is recorded only if the logo has a Handle, the caller asked for it, recording
            // is on and the manager accepts actions.
            bool lManageUndoRedo = inManageUndoRedo && inLogo.Handle != null && UndoRedoRecording && lUndoRedoManager != null && lUndoRedoManager.CanPushAction();
            bool lOldOpenAction = false;
            HashSet<IAssembly> lAssemblies = new HashSet<IAssembly>(new SceneObjectReferenceEqualityComparer<IAssembly>());
            HashSet<IShape> lShapes = new HashSet<IShape>(new SceneObjectReferenceEqualityComparer<IShape>());
            inLogo.GetRecursively(lAssemblies, lShapes);

            // Pushes unregistration entries shapes first, logo last: the reverse of AddLogo's push
            // sequence.
            if (lManageUndoRedo)
            {
                lOldOpenAction = lUndoRedoManager.OpenListAction();
                if (lShapes.Count > 0)
                {
                    foreach (IShape lShape in lShapes)
                    {
                        lUndoRedoManager.PushAction(new RegistrationAction(lShape, this, false));
                    }
                    foreach (IShape lShape in lShapes)
                    {
                        IMaterial lShapeMaterial = lShape.Material;
                        // Materials still reported in use outside lShapes by
                        // IsMaterialUsedElsewhere get no unregistration entry, and neither do
                        // their textures.
                        if (lShapeMaterial != null && !IsMaterialUsedElsewhere(lShapeMaterial, lShapes))
                        {
                            lUndoRedoManager.PushAction(new RegistrationAction(lShapeMaterial, this, false));
                        }
                    }
                    foreach (IShape lShape in lShapes)
                    {
                        IMaterial lShapeMaterial = lShape.Material;
                        if (lShapeMaterial != null && !IsMaterialUsedElsewhere(lShapeMaterial, lShapes))
                        {
                            ITexture lTexture = lShapeMaterial.Texture;
                            if (lTexture != null)
                            {
                                lUndoRedoManager.PushAction(new RegistrationAction(lTexture, this, false));
                            }
                        }
                    }
                }
                foreach (IAssembly lAssembly in lAssemblies)
                {
                    lUndoRedoManager.PushAction(new RegistrationAction(lAssembly, this, false));
                }
                lUndoRedoManager.PushAction(new RegistrationAction(inLogo, this, false));
            }
            // Unregisters shapes, then unshared materials, then their textures, each only when it
            // has a Handle.
            if (lShapes.Count > 0)
            {
                foreach (IShape lShape in lShapes)
                {
                    if (lShape.Handle != null) { lShape.Unregister(this); }
                }
                foreach (IShape lShape in lShapes)
                {
                    IMaterial lShapeMaterial = lShape.Material;
                    if (lShapeMaterial != null && lShapeMaterial.Handle != null && !IsMaterialUsedElsewhere(lShapeMaterial, lShapes)) { lShapeMaterial.Unregister(this); }
                }
                foreach (IShape lShape in lShapes)
                {
                    IMaterial lShapeMaterial = lShape.Material;
                    if (lShapeMaterial != null && !IsMaterialUsedElsewhere(lShapeMaterial, lShapes))
                    {
                        ITexture lTexture = lShapeMaterial.Texture;
                        if (lTexture != null && lTexture.Handle != null) { lTexture.Unregister(this); }
                    }
                }
            }
            foreach (IAssembly lAssembly in lAssemblies)
            {
                if (lAssembly.Handle != null) { lAssembly.Unregister(this); }
            }
            // The logo is unregistered after all its assemblies.
            if (inLogo.Handle != null) { inLogo.Unregister(this); }
            if (lShapes.Count > 0)
            {
                foreach (IShape lShape in lShapes)
                {
                    // Material and texture removal happens only inside this branch, so they are
                    // removed only together with a shape that was still in shapeList.
                    if (shapeList.Contains(lShape))
                    {
                        Remove(shapeList, lShape, delegate (HashSet<IShape> a, SetModificationType b) { OnPropertyChanged(nameof(ShapeList), PropertyModifications.Content); }, nameof(ShapeList), inManageUndoRedo: inManageUndoRedo);
                        IMaterial lShapeMaterial = lShape.Material;
                        // A material shared by several removed shapes is taken out on the first
                        // shape; for the later shapes the materialList.Contains check skips it.
                        if (lShapeMaterial != null && materialList.Contains(lShapeMaterial) && !IsMaterialUsedElsewhere(lShapeMaterial, lShapes))
                        {
                            Remove(materialList, lShapeMaterial, delegate (HashSet<IMaterial> a, SetModificationType b) { OnPropertyChanged(nameof(MaterialList), PropertyModifications.Appearance); }, nameof(MaterialList), inManageUndoRedo: inManageUndoRedo);
                            ITexture lTexture = lShapeMaterial.Texture;
                            if (lTexture != null && textureList.Contains(lTexture))
                            {
                                Remove(textureList, lTexture, delegate (HashSet<ITexture> a, SetModificationType b) { OnPropertyChanged(nameof(TextureList), PropertyModifications.Common); }, nameof(TextureList), inManageUndoRedo: inManageUndoRedo);
                            }
                        }
                    }
                }
            }


            // Takes the logo itself out of the collected assemblies, if it is there, so that only
            // its descendants are removed from assemblyList.
            lAssemblies.Remove(inLogo);
            if (lAssemblies.Count > 0)
            {
                foreach (IAssembly lAssembly in lAssemblies)
                {
                    if (assemblyList.Contains(lAssembly))
                    {
                        Remove(assemblyList, lAssembly, delegate (HashSet<IAssembly> a, SetModificationType b) { OnPropertyChanged(nameof(AssemblyList), PropertyModifications.Content); }, nameof(AssemblyList), inManageUndoRedo: inManageUndoRedo);
                    }
                }
            }
            // The logo leaves logoList only after its subtree has left the other sets.
            Remove(logoList, inLogo, delegate (HashSet<ILogo> a, SetModificationType b) { OnPropertyChanged(nameof(LogoList), PropertyModifications.Content); }, nameof(LogoList), inManageUndoRedo: inManageUndoRedo);

            // The group is closed after all set removals, and only when this call's OpenListAction
            // returned true.
            if (lOldOpenAction)
            {
                lUndoRedoManager.CloseListAction();
            }
            return true;
        }
    }
}
