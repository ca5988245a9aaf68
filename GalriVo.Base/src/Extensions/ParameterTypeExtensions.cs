/*
 * Converts between a parameter type path and a string identifier by delegating to
 * ParameterTypeNodeItem. GetIdentifier casts the path to ParameterTypeNodeItem, so any other
 * implementation throws InvalidCastException.
 */
#region 

using GalriVo.Base.Parameters.ParameterTypes;

#endregion

namespace GalriVo.Base.Extensions
{
    public static class ParameterTypeExtensions
    {
        public static readonly char Token = '$';




        public static string GetIdentifier(this IParameterTypePath inParameterTypePath)
        {
            return ParameterTypeNodeItem.GetIdentifier((ParameterTypeNodeItem)inParameterTypePath);
        }


        public static IParameterTypePath GetParameterTypePathFromIdentifier(this string inIdentifier)
        {
            return ParameterTypeNodeItem.GetParameterTypeNodeItemFromIdentifier(inIdentifier);
        }
    }
}
