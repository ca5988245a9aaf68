/*
 * Parameter info that also carries an editable formula string.
 */
using GalriVo.Base.Types;
using GalriVo.Base.Parameters.ParameterTypes;

namespace GalriVo.Base.Parameters.ParameterInfos
{
    public interface IFormulaParameterInfo : ParameterInfos.IParameterInfo
    {
        string Formula { get; set; }
    }
}
