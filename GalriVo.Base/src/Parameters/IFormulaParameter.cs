/*
 * A computed parameter whose value comes from an editable formula string.
 */
using GalriVo.Base.UndoRedo;

namespace GalriVo.Base.Parameters
{
    public interface IFormulaParameter : IComputedParameter
    {
        string Formula { get; set; }
    }
}
