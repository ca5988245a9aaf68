/*
 * Fifteen modifiers in alphabetical order, numbered 0 to 14. Shared names have different values in
 * SimpleDatumReferenceModifier (Free_State is 3 here and 11 there), so numeric casts between them
 * mismatch.
 */
namespace GalriVo.RW.Step.Items
{
    public enum Geometric_Tolerance_Modifier
    {
        Any_Cross_Section = 0,
        Common_Zone = 1,
        Each_Radial_Element = 2,
        Free_State = 3,
        Least_Material_Requirement = 4,
        Line_Element = 5,
        Major_Diameter = 6,
        Maximum_Material_Requirement = 7,
        Minor_Diameter = 8,
        Not_Convex = 9,
        Pitch_Diameter = 10,
        Reciprocity_Requirement = 11,
        Separate_Requirement = 12,
        Statistical_Tolerance = 13,
        Tangent_Plane = 14
    }
}
