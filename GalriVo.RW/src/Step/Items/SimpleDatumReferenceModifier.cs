/*
 * Twenty-two modifiers in alphabetical order, numbered 0 to 21, with Any_Cross_Section as the zero
 * default. Six Degree_Of_Freedom_Constraint entries take values 4 to 9 for U, V, W, X, Y and Z.
 * Several names also appear in Geometric_Tolerance_Modifier with other values.
 */
namespace GalriVo.RW.Step.Items
{
    public enum SimpleDatumReferenceModifier
    {
        Any_Cross_Section = 0,
        Any_Longitudinal_Section = 1,
        Basic = 2,
        Contacting_Feature = 3,
        Degree_Of_Freedom_Constraint_U = 4,
        Degree_Of_Freedom_Constraint_V = 5,
        Degree_Of_Freedom_Constraint_W = 6,
        Degree_Of_Freedom_Constraint_X = 7,
        Degree_Of_Freedom_Constraint_Y = 8,
        Degree_Of_Freedom_Constraint_Z = 9,
        Distance_Variable = 10,
        Free_State = 11,
        Least_Material_Requirement = 12,
        Line = 13,
        Major_Diameter = 14,
        Maximum_Material_Requirement = 15,
        Minor_Diameter = 16,
        Orientation = 17,
        Pitch_Diameter = 18,
        Plane = 19,
        Point = 20,
        Translation = 21
    }
}
