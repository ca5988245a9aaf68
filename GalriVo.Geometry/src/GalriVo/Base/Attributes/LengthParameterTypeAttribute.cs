using GalriVo.Base.Parameters;
using System;

namespace GalriVo.Base.Attributes
{
    /// <summary>
    /// Marque qu'une propriété est de type Longueur.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class LengthParameterTypeAttribute : ParameterTypeAttribute
    {
        /// <summary>
        /// Retourne les unités pris en compte.
        /// </summary>
        public override ParameterUnitType Type => ParameterUnitType.Length;
    }
}
