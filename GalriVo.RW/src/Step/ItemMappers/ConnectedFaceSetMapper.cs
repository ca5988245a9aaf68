/*
 * Shared reading and writing for records whose one added attribute is a list of face references.
 * Read creates a list for the incoming values and hands it to the item. It then binds each element
 * by index, so each reference resolved later lands in its own slot. Write emits either the
 * reference list or an Auto value, and GetReferencedItems exposes each face.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ConnectedFaceSetMapper<TItem, TFace> :
        TopologicalRepresentationItemMapper<TItem>
        where TItem : class, new()
        where TFace : class
    {
        protected abstract void SetFaceList(TItem inItem, List<TFace> inFaceList);

        protected abstract void SetFace(TItem inItem, int inIndix, TFace inFace);

        protected abstract List<TFace> GetFaceList(TItem inItem);

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            // An Auto value reads back as a null face list, not an empty one, which matches what
            // Write emits for null.
            var faceList = inSyntaxList.Values[ioPos].SyntaxType == SyntaxType.Auto ? null : inSyntaxList.Values[ioPos].GetValueList(); ioPos++;
            var faces = faceList == null ? null : GalriVo.Base.Extensions.ListExtensions.NewList<TFace>(faceList.Values.Count);
            SetFaceList(inItem, faces);
            if (faces != null)
            {
                for (var i = 0; i < faceList.Values.Count; ++i)
                {
                    // A for-loop variable is shared across iterations, so the copy gives each
                    // callback its own index. With three faces, the callbacks write slots 0, 1 and
                    // 2.
                    var index = i;
                    inBinder.BindValue(faceList.Values[index], (b, v, s) => SetFace(inItem, index, b.Cast<TFace>(v, s)));
                }

            }
        }

        /// <summary>
        /// A null face list adds nothing beyond the base items. Null entries inside a list are
        /// still yielded.
        /// </summary>
        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var o in base.GetReferencedItems(inItem))
                yield return o;
            var faceList = GetFaceList(inItem);
            if (faceList != null)
                foreach (var o in faceList)
                    yield return o;
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var o in base.Write(writer, inItem))
                yield return o;

            // A null list is written as an Auto syntax, which Read turns back into null.
            yield return GetFaceList(inItem) == null ? new AutoSyntax() : writer.GetReferenceListSyntax(GetFaceList(inItem));
        }
    }
}
