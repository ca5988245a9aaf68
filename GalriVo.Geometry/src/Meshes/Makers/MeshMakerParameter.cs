/*
 * Carries the settings for a meshing run: linear and angular tolerances, parallel processing and
 * debug switches, an optional face selection, edge generation, three texture-coordinate mapping
 * choices, and hole removal with its radius. The three constructors set the same defaults and
 * differ only in which of hole removal, hole radius and parallel processing the caller supplies.
 * Because it is a struct, each assignment copies it, so changing a copy leaves the original
 * unchanged. Default is built through the parameterless struct constructor instead, so any field
 * it does not list keeps its zero value.
 */
using GalriVo.Base.Maths;
using static GalriVo.Geometry.Meshes.Makers.MeshMaker;

namespace GalriVo.Geometry.Meshes.Makers
{
    public struct MeshMakerParameter
    {
        public double LinearTolerance { get; set; }
        public double AngularTolerance { get; set; }
        public bool ParallelProcessing { get; set; }
        public bool DebugCurves { get; set; }
        public int[] FacesToTesselate { get; set; }

        public bool GenerateEdges { get; set; }
        public MainTextureCoordinatesMapType UV0MapType { get; set; }
        public NormalMapTextureCoordinatesMapType UV2MapType { get; set; }
        public AdditionalTextureCoordinatesMapType UV3MapType { get; set; }

        public bool RemoveHoles { get; set; }
        public double RemoveHolesRadius { get; set; }

        /// <summary>
        /// This two-argument form turns parallel processing on, generates edges, maps UV0 by face
        /// id and UV2 by face UV, and sets no UV3. Hole removal is off, although a radius of 0.005
        /// is still stored.
        /// </summary>
        public MeshMakerParameter(double inLinearTolerance, double inAngularTolerance)
        {
            LinearTolerance = inLinearTolerance;
            AngularTolerance = inAngularTolerance;
            ParallelProcessing = true;
            DebugCurves = false;
            FacesToTesselate = null;

            GenerateEdges = true;
            UV0MapType = MainTextureCoordinatesMapType.FaceID;
            UV2MapType = NormalMapTextureCoordinatesMapType.FaceUV;
            UV3MapType = AdditionalTextureCoordinatesMapType.None;

            // Par défaut, pas d'effacement de trous
            RemoveHoles = false;
            RemoveHolesRadius = 0.005;
        }

        /// <summary>
        /// Uses the same defaults as the two-argument form, with hole removal and its radius taken
        /// from the caller.
        /// </summary>
        public MeshMakerParameter(double inLinearTolerance, double inAngularTolerance, bool inRemoveHoles, double inRemoveHolesRadius)
        {
            LinearTolerance = inLinearTolerance;
            AngularTolerance = inAngularTolerance;
            ParallelProcessing = true;
            DebugCurves = false;
            FacesToTesselate = null;

            GenerateEdges = true;
            UV0MapType = MainTextureCoordinatesMapType.FaceID;
            UV2MapType = NormalMapTextureCoordinatesMapType.FaceUV;
            UV3MapType = AdditionalTextureCoordinatesMapType.None;

            // Paramètres de trous
            RemoveHoles = inRemoveHoles;
            RemoveHolesRadius = inRemoveHolesRadius;
        }

        /// <summary>
        /// Same as the four-argument form, except that parallel processing also comes from the
        /// caller.
        /// </summary>
        public MeshMakerParameter(double inLinearTolerance, double inAngularTolerance, bool inRemoveHoles, double inRemoveHolesRadius, bool inParallelProcessing)
        {
            LinearTolerance = inLinearTolerance;
            AngularTolerance = inAngularTolerance;
            ParallelProcessing = inParallelProcessing;
            DebugCurves = false;
            FacesToTesselate = null;

            GenerateEdges = true;
            UV0MapType = MainTextureCoordinatesMapType.FaceID;
            UV2MapType = NormalMapTextureCoordinatesMapType.FaceUV;
            UV3MapType = AdditionalTextureCoordinatesMapType.None;

            // Paramètres de trous
            RemoveHoles = inRemoveHoles;
            RemoveHolesRadius = inRemoveHolesRadius;
        }

        /// <summary>
        /// Sets tolerances of 0.01 and 10 degrees in radians (about 0.1745). Because the other
        /// properties are left out, GenerateEdges and RemoveHoles are false, RemoveHolesRadius is 0
        /// and each map type is its enum's zero value, unlike with the constructors. Assigning this
        /// static readonly struct to a variable yields a copy, so a caller can change its copy
        /// without affecting Default.
        /// </summary>
        public static readonly MeshMakerParameter Default = new MeshMakerParameter()
        {
            LinearTolerance = 0.01,
            AngularTolerance = Angle.DegreesToRadians(10),
            ParallelProcessing = true,
            DebugCurves = false,
            FacesToTesselate = null
        };
    }
}
