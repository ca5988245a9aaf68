/*
 * Reuses the connected-face-set reading, reference listing and writing unchanged and only swaps
 * the keyword, so a closed shell is handled as a face list under its own name.
 */
using GalriVo.RW.Express;
using Items = GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers
{
    public abstract class IfcClosedShellBaseMapper<TItem, TFace>
        : IfcConnectedFaceSetBaseMapper<TItem, TFace>
        where TItem : class, new()
        where TFace : class
    {
        private static readonly string[] syntaxes = new string[]
        {
            "IFCCLOSEDSHELL"
        };

        public override string[] GetSyntaxes() => syntaxes;

        protected override string GetSyntax (TItem inItem) => syntaxes[0];
    }
}
