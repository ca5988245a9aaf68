/*
 * Manages the scene's point, plane, assembly and material collections. Each adder creates its
 * reference-equality hash set on first use and routes the change through shared helpers that keep
 * back references, undo history and property-change notifications. It also raises one extra change
 * when the set was created by that call. Adding an assembly flattens it with GetRecursively into
 * nested assemblies and shapes and reuses a similar existing material where possible. It then
 * files everything into the scene lists and records and registers textures, materials and shapes
 * in that order. Removing an assembly walks the same tree in reverse and keeps any material that a
 * shape outside the assembly still uses.
 */
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Services;
using GalriVo.Base.Types;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Comparers;
using GalriVo.Geometry.Handles;
using GalriVo.Geometry.Points;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.Textures;
using GalriVo.Geometry.Materials;
using GalriVo.Base.Properties;
using GalriVo.Geometry.Actions;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Helpers;
using GalriVo.Geometry.Planes;
using GalriVo.Base.Parameters;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace GalriVo.Geometry.Scenes
{
    public partial class Scene : SceneObject, IScene
    {
        /// <summary>
        /// Replaces the whole point set through SetByReferences, handing it a callback that assigns
        /// the field and raises a PointList QUANTITY change; whether the swap is recorded for undo
        /// follows inManageUndoRedo.
        /// </summary>
        public void SetPointList(HashSet<IPointReferenceable> inValue, bool inManageUndoRedo)
        {
            SetByReferences(pointList, inValue,
            (v) => { pointList = v; OnPropertyChanged("PointList", PropertyModifications.QUANTITY); }, "PointList", PropertyModifications.QUANTITY, inManageUndoRedo);
        }
        /// <summary>
        /// Raw variant: moves the back references from the old set to the new one and assigns the
        /// field, raising no property-change event and recording no undo entry.
        /// </summary>
        public void SetPointListRaw(HashSet<IPointReferenceable> inValue)
        {
            this.ModifyBackReferencesRaw(pointList, inValue, "PointList", PropertyModifications.QUANTITY);
            pointList = inValue;
        }

        /// <summary>
        /// Kept out of both Entity Framework mapping and data-contract serialization.
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public HashSet<IPlaneReferenceable> PlaneList
        {
            get => planeList;
            // The property setter always asks for undo handling; call SetPlaneList with false to
            // skip it.
            set => SetPlaneList(value, true);
        }

        public void SetPlaneList(HashSet<IPlaneReferenceable> inValue, bool inManageUndoRedo)
        {
            SetByReferences(planeList, inValue,
            (v) => { planeList = v; OnPropertyChanged("PlaneList", PropertyModifications.QUANTITY); }, "PlaneList", PropertyModifications.QUANTITY, inManageUndoRedo);
        }
        public void SetPlaneListRaw(HashSet<IPlaneReferenceable> inValue)
        {
            this.ModifyBackReferencesRaw(planeList, inValue, "PlaneList", PropertyModifications.QUANTITY);
            planeList = inValue;
        }

        /// <summary>
        /// Serialized form of the point set, as an array of reference ids.
        /// </summary>
        [DataMember]
        public int[] PointIds
        {
            // Yields null, not an empty array, when the scene has no point set.
            get =>
                pointList?.ToRefIds();
            set
            {
                // A null id array leaves the current set untouched.
                if (value == null) return;
                // Starts from a fresh set, so earlier points are dropped rather than merged; each
                // id is then resolved to its object and added.
                pointList = new HashSet<IPointReferenceable>(new SceneObjectReferenceEqualityComparer<IPointReferenceable>());
                ResolveReferences(value, pointList, (i, r) => { pointList.Add((IPointReferenceable)r); }, "PointList", PropertyModifications.QUANTITY);
            }
        }

        public void AddPoint(IPointReferenceable inPoint, bool inRegister, HandleContext inContext, bool inManageUndoRedo)
        {
            // Captured before the set is created because Add only reports the added element; the
            // extra notification below tells listeners that the set itself now exists.
            bool lFirstTime = pointList == null;
            if (pointList == null)
            {
                pointList = new HashSet<IPointReferenceable>(new SceneObjectReferenceEqualityComparer<IPointReferenceable>());
            }
            this.Add(pointList, inPoint, inRegister, inContext, "PointList", PropertyModifications.QUANTITY, inManageUndoRedo);
            if (lFirstTime)
            {
                OnPropertyChanged("PointList", PropertyModifications.QUANTITY);
            }
        }

        /// <summary>
        /// Returns whatever the shared Remove helper reports.
        /// </summary>
        public bool RemovePoint(IPointReferenceable inPoint, bool inManageUndoRedo)
        {
            return this.Remove(pointList, inPoint, "PointList", PropertyModifications.QUANTITY, inManageUndoRedo);
        }

        /// <summary>
        /// Adds an assembly together with every nested assembly and shape, plus their materials and
        /// textures; returns true on every path that completes.
        /// </summary>
        public bool AddAssembly(IAssembly inAssembly, bool inRegister, HandleContext inContext)
        {
            bool lFirstTime = assemblyList == null;
            if (assemblyList == null)
            {
                assemblyList = new HashSet<IAssembly>(new SceneObjectReferenceEqualityComparer<IAssembly>());
            }

            IUndoRedoManager lManager = this.UndoRedoManager;
            // History is recorded only when the caller also registers and the manager can accept
            // an action; with inRegister false, SetParent and every list helper are told not to
            // record either.
            bool lManageHistory = inRegister && this.UndoRedoRecording && lManager != null && lManager.CanPushAction();
            bool lOpened = false;
            if (lManageHistory)
            {
                // OpenListAction reports whether this call opened the group; only then is it
                // closed below, so a group opened by an outer caller stays open.
                lOpened = lManager.OpenListAction();
            }
            // Both sets compare by scene-object reference, so an assembly or shape reached twice
            // in the tree is collected once.
            HashSet<IAssembly> lAssemblies = new HashSet<IAssembly>(new SceneObjectReferenceEqualityComparer<IAssembly>());
            HashSet<IShape> lShapes = new HashSet<IShape>(new SceneObjectReferenceEqualityComparer<IShape>());
            inAssembly.GetRecursively(lAssemblies, lShapes);
            inAssembly.SetParent(this, lManageHistory);

            // Only the assembly list is changed under the write lock; the shape, material and
            // texture lists are updated after it is released.
            cacheLock.EnterWriteLock();
            try
            {
                // Only the top assembly's callback calls OnAssemblyChanged; the nested assemblies
                // added in the loop just raise the list change.
                this.AddByReference(assemblyList, inAssembly, (a, b) => { OnAssemblyChanged(a, b); OnPropertyChanged("AssemblyList", PropertyModifications.QUANTITY); }, "AssemblyList", PropertyModifications.QUANTITY, lManageHistory);

                if (lAssemblies.Count > 0)
                    foreach (IAssembly lA in lAssemblies)
                        this.AddByReference(assemblyList, lA, (a, b) => { OnPropertyChanged("AssemblyList", PropertyModifications.QUANTITY); }, "AssemblyList", PropertyModifications.QUANTITY, lManageHistory);
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
            if (lShapes.Count > 0)
                foreach (IShape lShape in lShapes)
                {
                    IMaterial lMaterial = lShape.Material;
                    if (lMaterial != null)
                    {
                        // If the scene already holds a similar material and neither is a default,
                        // the shape is pointed at the scene's instance, and the incoming material
                        // and texture are not added. For example, an incoming shape using M2 that
                        // matches the scene's M1 ends up using M1.
                        if (TryFindSimilar(lMaterial, out IMaterial lSimilarMaterial))
                        {
                            if (!lSimilarMaterial.IsDefault && !lMaterial.IsDefault && lSimilarMaterial != lMaterial)
                            {
                                lShape.SetMaterial(lSimilarMaterial, lManageHistory);
                            }
                        }
                        else
                        {
                            // No similar material was found, so the material and its texture, if
                            // any, join the scene lists.
                            ITexture lTexture = lMaterial.Texture;
                            if (lTexture != null)
                            {
                                this.AddByReference(textureList, lTexture, (a, b) => OnPropertyChanged("TextureList", PropertyModifications.REFERENCES), "TextureList", PropertyModifications.REFERENCES, lManageHistory);
                            }
                            this.AddByReference(materialList, lMaterial, (a, b) => OnPropertyChanged("MaterialList", PropertyModifications.INSTANCE), "MaterialList", PropertyModifications.INSTANCE, lManageHistory);
                        }
                    }
                    // Every collected shape joins the shape list, whatever happened to its
                    // material.
                    this.AddByReference(shapeList, lShape, (a, b) => { OnPropertyChanged("ShapeList", PropertyModifications.QUANTITY); }, "ShapeList", PropertyModifications.QUANTITY, lManageHistory);
                }

            if (lManageHistory)
            {
                // Registration actions go in for nested assemblies, then textures, materials and
                // shapes, the same order used for registering below; the top assembly gets no
                // action in this method.
                foreach (var lA in lAssemblies)
                    lManager.PushAction(new RegistrationAction(lA, this, true));
                if (lShapes.Count > 0)
                {
                    foreach (var lS in lShapes)
                    {
                        IMaterial lM = lS.Material;
                        if (lM != null)
                        {
                            ITexture lT = lM.Texture;
                            if (lT != null)
                            {
                                lManager.PushAction(new RegistrationAction(lT, this, true));
                            };
                        }
                    }
                    foreach (var lS in lShapes)
                    {
                        IMaterial lM = lS.Material;
                        if (lM != null)
                        {
                            lManager.PushAction(new RegistrationAction(lM, this, true));
                        }
                    }
                    foreach (var lS in lShapes)
                    {
                        lManager.PushAction(new RegistrationAction(lS, this, true));
                    }
                }
                if (lOpened)
                {
                    lManager.CloseListAction();
                }
            }
            // Registration follows inRegister alone, not history. Textures come before materials
            // and materials before shapes, so a material's texture is registered before the
            // material and a material before the shapes that use it.
            if (inRegister)
            {
                foreach (var lA in lAssemblies)
                    lA.Register(this, inContext);
                if (lShapes.Count > 0)
                {
                    foreach (var lS in lShapes)
                    {
                        IMaterial lM = lS.Material;
                        if (lM != null)
                        {
                            ITexture lT = lM.Texture;
                            if (lT != null)
                            {
                                lT.Register(this, inContext);
                            };
                        }
                    }
                    foreach (var lS in lShapes)
                    {
                        IMaterial lM = lS.Material;
                        if (lM != null)
                        {
                            lM.Register(this, inContext);
                        }
                    }
                    foreach (var lS in lShapes)
                    {
                        lS.Register(this, inContext);
                    }
                }
            }
            // Extra notification when this call created assemblyList.
            if (lFirstTime)
            {
                OnPropertyChanged("AssemblyList", PropertyModifications.QUANTITY);
            }
            return true;
        }

        /// <summary>
        /// Runs the same steps as AddAssembly after yielding once, except that the top assembly
        /// also gets a registration action and is registered before its nested assemblies.
        /// </summary>
        public async Task<bool> AddAssemblyAsync(IAssembly inAssembly, bool inRegister, HandleContext inContext)
        {
            // Returns control to the caller with an incomplete Task; the rest runs as a
            // continuation without further awaits.
            await Task.Yield();
            bool lFirstTime = assemblyList == null;
            if (assemblyList == null)
            {
                assemblyList = new HashSet<IAssembly>(new SceneObjectReferenceEqualityComparer<IAssembly>());
            }

            IUndoRedoManager lManager = this.UndoRedoManager;
            bool lManageHistory = inRegister && this.UndoRedoRecording && lManager != null && lManager.CanPushAction();
            bool lOpened = false;
            if (lManageHistory)
            {
                lOpened = lManager.OpenListAction();
            }
            HashSet<IAssembly> lAssemblies = new HashSet<IAssembly>(new SceneObjectReferenceEqualityComparer<IAssembly>());
            HashSet<IShape> lShapes = new HashSet<IShape>(new SceneObjectReferenceEqualityComparer<IShape>());
            inAssembly.GetRecursively(lAssemblies, lShapes);
            inAssembly.SetParent(this, lManageHistory);

            cacheLock.EnterWriteLock();
            try
            {
                this.AddByReference(assemblyList, inAssembly, (a, b) => { OnAssemblyChanged(a, b); OnPropertyChanged("AssemblyList", PropertyModifications.QUANTITY); }, "AssemblyList", PropertyModifications.QUANTITY, lManageHistory);

                if (lAssemblies.Count > 0)
                    foreach (IAssembly lA in lAssemblies)
                        this.AddByReference(assemblyList, lA, (a, b) => { OnPropertyChanged("AssemblyList", PropertyModifications.QUANTITY); }, "AssemblyList", PropertyModifications.QUANTITY, lManageHistory);
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
            if (lShapes.Count > 0)
                foreach (IShape lShape in lShapes)
                {
                    IMaterial lMaterial = lShape.Material;
                    if (lMaterial != null)
                    {
                        if (TryFindSimilar(lMaterial, out IMaterial lSimilarMaterial))
                        {
                            if (!lSimilarMaterial.IsDefault && !lMaterial.IsDefault && lSimilarMaterial != lMaterial)
                            {
                                lShape.SetMaterial(lSimilarMaterial, lManageHistory);
                            }
                        }
                        else
                        {
                            ITexture lTexture = lMaterial.Texture;
                            if (lTexture != null)
                            {
                                this.AddByReference(textureList, lTexture, (a, b) => OnPropertyChanged("TextureList", PropertyModifications.REFERENCES), "TextureList", PropertyModifications.REFERENCES, lManageHistory);
                            }
                            this.AddByReference(materialList, lMaterial, (a, b) => OnPropertyChanged("MaterialList", PropertyModifications.INSTANCE), "MaterialList", PropertyModifications.INSTANCE, lManageHistory);
                        }
                    }
                    this.AddByReference(shapeList, lShape, (a, b) => { OnPropertyChanged("ShapeList", PropertyModifications.QUANTITY); }, "ShapeList", PropertyModifications.QUANTITY, lManageHistory);
                }

            if (lManageHistory)
            {
                // The top assembly's action is pushed first, ahead of its nested assemblies.
                lManager.PushAction(new RegistrationAction(inAssembly, this, true));
                foreach (var lA in lAssemblies)
                    lManager.PushAction(new RegistrationAction(lA, this, true));
                if (lShapes.Count > 0)
                {
                    foreach (var lS in lShapes)
                    {
                        IMaterial lM = lS.Material;
                        if (lM != null)
                        {
                            ITexture lT = lM.Texture;
                            if (lT != null)
                            {
                                lManager.PushAction(new RegistrationAction(lT, this, true));
                            };
                        }
                    }
                    foreach (var lS in lShapes)
                    {
                        IMaterial lM = lS.Material;
                        if (lM != null)
                        {
                            lManager.PushAction(new RegistrationAction(lM, this, true));
                        }
                    }
                    foreach (var lS in lShapes)
                    {
                        lManager.PushAction(new RegistrationAction(lS, this, true));
                    }
                }
                if (lOpened)
                {
                    lManager.CloseListAction();
                }
            }
            if (inRegister)
            {
                // The top assembly is registered before everything it contains.
                inAssembly.Register(this, inContext);
                foreach (var lA in lAssemblies)
                    lA.Register(this, inContext);
                if (lShapes.Count > 0)
                {
                    foreach (var lS in lShapes)
                    {
                        IMaterial lM = lS.Material;
                        if (lM != null)
                        {
                            ITexture lT = lM.Texture;
                            if (lT != null)
                            {
                                lT.Register(this, inContext);
                            };
                        }
                    }
                    foreach (var lS in lShapes)
                    {
                        IMaterial lM = lS.Material;
                        if (lM != null)
                        {
                            lM.Register(this, inContext);
                        }
                    }
                    foreach (var lS in lShapes)
                    {
                        lS.Register(this, inContext);
                    }
                }
            }
            if (lFirstTime)
            {
                OnPropertyChanged("AssemblyList", PropertyModifications.QUANTITY);
            }
            return true;
        }

        /// <summary>
        /// Returns false without changes when there is no assembly list or the assembly is not in
        /// it; otherwise returns true.
        /// </summary>
        public bool RemoveAssembly(IAssembly inAssembly, bool inManageUndoRedo)
        {
            if (assemblyList == null)
                return false;
            if (!assemblyList.Contains(inAssembly))
                return false;

            IUndoRedoManager lManager = this.UndoRedoManager;
            // Unlike adding, history here also needs the assembly to have a handle and follows
            // inManageUndoRedo instead of a register flag.
            bool lManageHistory = inManageUndoRedo && inAssembly.Handle != null && this.UndoRedoRecording && lManager != null && lManager.CanPushAction();
            bool lOpened = false;

            HashSet<IAssembly> lAssemblies = new HashSet<IAssembly>(new SceneObjectReferenceEqualityComparer<IAssembly>());
            HashSet<IShape> lShapes = new HashSet<IShape>(new SceneObjectReferenceEqualityComparer<IShape>());
            inAssembly.GetRecursively(lAssemblies, lShapes);

            if (lManageHistory)
            {
                lOpened = lManager.OpenListAction();
                // Removal actions are pushed in the reverse of the add order: shapes, then
                // materials, then textures, then the assembly itself.
                if (lShapes.Count > 0)
                {
                    foreach (var lS in lShapes)
                    {
                        lManager.PushAction(new RegistrationAction(lS, this, false));
                    }
                    foreach (var lS in lShapes)
                    {
                        IMaterial lM = lS.Material;
                        // A material still used by a shape outside this assembly gets no removal
                        // action, and neither does its texture.
                        if (lM != null && !IsMaterialUsedElsewhere(lM, lShapes))
                        {
                            lManager.PushAction(new RegistrationAction(lM, this, false));
                        }
                    }
                    foreach (var lS in lShapes)
                    {
                        IMaterial lM = lS.Material;
                        if (lM != null && !IsMaterialUsedElsewhere(lM, lShapes))
                        {
                            ITexture lT = lM.Texture;
                            if (lT != null)
                            {
                                lManager.PushAction(new RegistrationAction(lT, this, false));
                            }
                        }
                    }
                }
                lManager.PushAction(new RegistrationAction(inAssembly, this, false));
            }

            // Unregistration follows the same shape, material, texture order, skipping any object
            // whose handle is null.
            if (lShapes.Count > 0)
            {
                foreach (var lS in lShapes)
                {
                    if (lS.Handle != null)
                    {
                        lS.Unregister(this);
                    }
                }
                foreach (var lS in lShapes)
                {
                    IMaterial lM = lS.Material;
                    if (lM != null && !IsMaterialUsedElsewhere(lM, lShapes))
                    {
                        if (lM.Handle != null)
                        {
                            lM.Unregister(this);
                        }
                    }
                }
                foreach (var lS in lShapes)
                {
                    IMaterial lM = lS.Material;
                    if (lM != null && !IsMaterialUsedElsewhere(lM, lShapes))
                    {
                        ITexture lT = lM.Texture;
                        if (lT != null)
                        {
                            if (lT.Handle != null)
                            {
                                lT.Unregister(this);
                            };
                        }
                    }
                }
            }
            // Collected assemblies with a handle are unregistered after the shapes, materials and
            // textures.
            foreach (var lA in lAssemblies)
            {
                if (lA.Handle != null)
                {
                    lA.Unregister(this);
                }
            }

            // A material leaves the list only while removing a shape that was in the shape list,
            // and only when no outside shape uses it; its texture leaves with it.
            if (lShapes.Count > 0)
                foreach (IShape lShape in lShapes)
                {
                    if (shapeList.Contains(lShape))
                    {
                        // These list removals pass inManageUndoRedo directly rather than the
                        // combined lManageHistory check used for the registration actions.
                        Remove(shapeList, lShape, (a, b) => OnPropertyChanged("ShapeList", PropertyModifications.QUANTITY), "ShapeList", inManageUndoRedo);
                        IMaterial lMaterial = lShape.Material;
                        if (lMaterial != null)
                        {
                            if (materialList.Contains(lMaterial) && !IsMaterialUsedElsewhere(lMaterial, lShapes))
                            {
                                Remove(materialList, lMaterial, (a, b) => { OnPropertyChanged("MaterialList", PropertyModifications.INSTANCE); }, "MaterialList", inManageUndoRedo);
                                ITexture lTexture = lMaterial.Texture;
                                if (lTexture != null)
                                {
                                    if (textureList.Contains(lTexture))
                                    {
                                        Remove(textureList, lTexture, (a, b) => { OnPropertyChanged("TextureList", PropertyModifications.REFERENCES); }, "TextureList", inManageUndoRedo);
                                    }
                                }
                            }
                        }
                    }
                }
            if (lAssemblies.Count > 0)
            {
                // Drops the top assembly from the collected set so this loop skips it; it is
                // removed last, by the call that also fires OnAssemblyChanged.
                lAssemblies.Remove(inAssembly);
                foreach (var lA in lAssemblies)
                {
                    if (assemblyList.Contains(lA))
                    {
                        Remove(assemblyList, lA, (a, b) => { OnPropertyChanged("AssemblyList", PropertyModifications.QUANTITY); }, "AssemblyList", inManageUndoRedo);
                    }
                }
            }
            Remove(assemblyList, inAssembly, (a, b) => { OnAssemblyChanged(a, b); OnPropertyChanged("AssemblyList", PropertyModifications.QUANTITY); }, "AssemblyList", inManageUndoRedo);
            // Closes the history group only if this call opened it.
            if (lOpened)
            {
                lManager.CloseListAction();
            }
            return true;
        }

        /// <summary>
        /// Creates the material set on first use, adds through the shared Add helper, and raises
        /// one extra INSTANCE change when the set was just created.
        /// </summary>
        public void AddMaterial(IMaterial inMaterial, bool inRegister, HandleContext inContext, bool inManageUndoRedo)
        {
            bool lFirstTime = materialList == null;
            if (materialList == null)
            {
                materialList = new HashSet<IMaterial>(new SceneObjectReferenceEqualityComparer<IMaterial>());
            }
            Add(materialList, inMaterial, inRegister, inContext, "MaterialList", PropertyModifications.INSTANCE, inManageUndoRedo);
            if (lFirstTime)
            {
                OnPropertyChanged("MaterialList", PropertyModifications.INSTANCE);
            }
        }

        /// <summary>
        /// Returns whatever the shared Remove helper reports.
        /// </summary>
        public bool RemoveMaterial(IMaterial inMaterial, bool inManageUndoRedo)
        {
            return this.Remove(materialList, inMaterial, "MaterialList", PropertyModifications.INSTANCE, inManageUndoRedo);
        }

        /// <summary>
        /// Reports whether any scene shape outside inExcluded still uses inMaterial. Both operands
        /// are interface-typed, so == compares references. For example, with scene shapes A, B and
        /// C where A and C use M, excluding A and B returns true because C still uses M. Returns
        /// false when the scene has no shape list.
        /// </summary>
        private bool IsMaterialUsedElsewhere(IMaterial inMaterial, HashSet<IShape> inExcluded)
        {
            if (shapeList == null)
                return false;
            foreach (IShape lOther in shapeList)
            {
                if (lOther.Material == inMaterial && !inExcluded.Contains(lOther))
                    return true;
            }
            return false;
        }
    }
}
