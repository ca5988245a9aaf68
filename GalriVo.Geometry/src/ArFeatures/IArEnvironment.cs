/*
 * Declares an AR environment scene object that holds a creation date, a mesh container and a plane
 * container. Each of the three has a property, a setter with an inManageUndoRedo flag and a Raw
 * setter.
 */
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections.Generic;

namespace GalriVo.Geometry.ArFeatures
{
    public interface IArEnvironment
                    : ISceneObject
    {
        #region Properties -----------------------------------------

        DateTime CreationDate { get; set; }

        void SetCreationDate(DateTime inValue, bool inManageUndoRedo);

        void SetCreationDateRaw(DateTime inValue);
        
        ArMeshes Meshes { get; set; }

        void SetMeshes(ArMeshes inValue, bool inManageUndoRedo);

        void SetMeshesRaw(ArMeshes inValue);

        ArPlanes Planes { get; set; }

        void SetPlanes(ArPlanes inValue, bool inManageUndoRedo);

        void SetPlanesRaw(ArPlanes inValue);

        #endregion

        #region Union ------------------------------------------

        /// <summary>
        /// The caller supplies both sets, which collect the assemblies and shapes found
        /// recursively, and a set stores each entry only once.
        /// </summary>
        void GetRecursively(HashSet<IAssembly> inAssemblies, HashSet<Shapes.IShape> inShapes);

        #endregion
    }
}
