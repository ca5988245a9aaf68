/*
 * Maps a face set whose one attribute is a list of face references. Read takes the list at ioPos,
 * stores a new list sized to its count, then asks the binder to resolve each entry and put it into
 * its slot. Write emits the faces as one reference list. GetReferencedItems reports each face
 * after the base's items.
 */
using System.Collections.Generic;
using GalriVo.Base.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using SyntaxExt = GalriVo.RW.Express.Syntaxes.SyntaxExtensions;

namespace GalriVo.RW.Ifc.ItemMappers
{
    public abstract class IfcConnectedFaceSetBaseMapper<TItem, TIfcFace>
        : ItemMapper<TItem>
        where TItem    : class, new()
        where TIfcFace : class
    {
        private static readonly string[] syntaxes = new string[]
        {
            "IFCCONNECTEDFACESET"
        };

        protected abstract void SetCfsFaces (TItem inItem, List <TIfcFace> inCfsFaces);
        protected abstract void SetCfsFace (TItem inItem, int inIndix, TIfcFace inCfsFace);

        protected abstract List<TIfcFace> GetCfsFaces (TItem inItem);

        public override string[] GetSyntaxes() => syntaxes;

        protected override string GetSyntax (TItem inItem) => syntaxes[0];

        protected override void Read (string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read (inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            SyntaxList cfsFaces = inSyntaxList.Values[ioPos].GetValueList();
            ioPos++;

            // The list is stored before any binding so the per-index setter has a target. For an
            // empty syntax list the loop below binds nothing.
            SetCfsFaces (inItem, ListExtensions.NewList <TIfcFace> (cfsFaces.Values.Count));

            for (int i = 0; i < cfsFaces.Values.Count; i++)
            {
                // Each callback captures its own copy of the index. The for variable i is shared
                // by all iterations, so a callback run after the loop would otherwise see the
                // final count and write past the last slot.
                int j = i;
                inBinder.BindValue(cfsFaces.Values[j], (b, v, s) => SetCfsFace(inItem, j, b.Cast <TIfcFace> (v, s)));
            }
        }

        protected override IEnumerable<object> GetReferencedItems (TItem inItem)
        {
            foreach (object item in base.GetReferencedItems (inItem))
                yield return item;

            foreach (TIfcFace face in GetCfsFaces (inItem))
            {
                yield return face;
            }
        }

        protected override IEnumerable<Syntax> Write (IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax syntax in base.Write (writer, inItem))
                yield return syntax;

            yield return writer.GetReferenceListSyntax<TIfcFace> (GetCfsFaces (inItem));
        }
    }
}
