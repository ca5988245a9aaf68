using GalriVo.Base;
using System;

namespace GalriVo.Geometry.UI
{
    //--------------------------------------------------------------------------
    // Définition des filtres de sélection
    //--------------------------------------------------------------------------

    /// <summary>
    /// Les filtres de surbrillance 3D par type de topologie.
    /// </summary>
    [Flags]
    public enum Highlight3DTopologyFilters : int
    {
        /// <summary>
        /// Aucun filtre. En général on utilise un autre filtre.
        /// </summary>
        None = 0,
        /// <summary>
        /// Les faces.
        /// </summary>
        Faces = 1 << 0,
        /// <summary>
        /// Les formes. Correspond à une sélection de la totalité de la forme (contraitement à SelectionFilters. par exemple).
        /// </summary>
        Shapes = 1 << 1,
        /// <summary>
        /// Les arêtes. Complète la sélection avec les sommets constituant l'arrête.
        /// </summary>
        Edges = 1 << 2,
        /// <summary>
        /// Les plans.
        /// </summary>
        Planes = 1 << 3,
        /// <summary>
        /// Les axes.
        /// </summary>
        Axes = 1 << 4,
        /// <summary>
        /// Les points.
        /// </summary>
        Points = 1 << 5,
        /// <summary>
        /// Les directions.
        /// </summary>
        Directions = 1 << 6,
        /// <summary>
        /// Les assemblages.
        /// </summary>
        Assemblies = 1 << 7,
        /// <summary>
        /// Les boites de formes.
        /// </summary>
        ShapeBoxes = 1 << 8,
        /// <summary>
        /// Les boites d'assemblages.
        /// </summary>
        AssemblyBoxes = 1 << 9,
        /// <summary>
        /// Les repères.
        /// </summary>
        Frames = 1 << 10,
        /// <summary>
        /// Les groupes de corps rigides.
        /// </summary>
        RigidGroups = 1 << 11,
        /// <summary>
        /// Les matériaux.
        /// </summary>
        Materials = 1 << 12,
        /// <summary>
        /// Les couleurs.
        /// </summary>
        Colors = 1 << 13,
            /// <summary>
        /// Les points o=de disjointure d'assemblages.
        /// </summary>
        GatheringPlaces = 1 << 14,
        /// <summary>
        /// Les liaisons.
        /// </summary>
        Joints = 1 << 15,
        /// <summary>
        /// Les courbes.
        /// </summary>
        Curves = 1 << 16,
        /// <summary>
        /// Les calques.
        /// </summary>
        Layers = 1 << 17,
        /// <summary>
        /// Tout filtrer.
        /// </summary>
        All = 261375
    }
}
