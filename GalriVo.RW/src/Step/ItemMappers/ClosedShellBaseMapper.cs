/*
 * Handles CLOSED_SHELL records by inheriting the connected-face-set reading and writing and
 * swapping only the keyword. ClosedShellMapper plugs in ClosedShell and Face and maps the
 * face-list accessors to the FaceList property.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ClosedShellBaseMapper<TItem, TFace> : ConnectedFaceSetMapper<TItem, TFace>
        where TItem : class, new()
        where TFace : class
    {
        /// <summary>
        /// The one keyword both matched on read and written for every shell.
        /// </summary>
        private static readonly string[] syntaxes = { "CLOSED_SHELL" };
        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }
    }

    internal class ClosedShellMapper : ClosedShellBaseMapper<ClosedShell, Face>
    {
        protected override void SetName(ClosedShell inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetFaceList(ClosedShell inItem, System.Collections.Generic.List<Face> inFaceList)
        {
            inItem.FaceList = inFaceList;
        }

        /// <summary>
        /// Fills one slot of FaceList. The base Read creates that list before binding any element,
        /// and it binds no element calls when the list is null.
        /// </summary>
        protected override void SetFace(ClosedShell inItem, int inIndix, Face inFace)
        {
            inItem.FaceList[inIndix] = inFace;
        }

        protected override string GetName(ClosedShell inItem)
        {
            return inItem.Name;
        }

        protected override System.Collections.Generic.List<Face> GetFaceList(ClosedShell inItem)
        {
            return inItem.FaceList;
        }
    }
}
