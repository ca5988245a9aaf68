/*
 * Maps a face-based surface model entity whose next attribute, after those ItemMapper reads, is a
 * list of references to connected face sets. Read takes that list, installs a new list on the item
 * through SetFbsmFaces and then binds each entry to its slot through SetFbsmFace.
 * GetReferencedItems and Write emit the base output followed by the faces in list order.
 */
using System.Collections.Generic;
using GalriVo.Base.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// 面ベースのプロダクト形状の集合型
    /// </summary>
    /// <typeparam name="TItem">面ベースのサーフェイスモデル</typeparam>
    /// <typeparam name="TIfcConnectedFaceSet">面が繋がっている面集合proxy</typeparam>
    public abstract class IfcFaceBasedSurfaceModelBaseMapper<TItem, TIfcConnectedFaceSet> : ItemMapper<TItem>
        where TItem : class, new()
        where TIfcConnectedFaceSet : class
    {
        private static readonly string[] syntaxes = { "IFCFACEBASEDSURFACEMODEL" };

        protected abstract void SetFbsmFaces(TItem inItem, List<TIfcConnectedFaceSet> inFbsmFaces);
        protected abstract void SetFbsmFace(TItem inItem, int inIndix, TIfcConnectedFaceSet inCartesianPoint);
        protected abstract List<TIfcConnectedFaceSet> GetFbsmFaces(TItem inItem);

        public override string[] GetSyntaxes() => syntaxes;
        protected override string GetSyntax(TItem inItem) => syntaxes[0];

        #region 解析メソッド

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem
            , ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            var faceList = inSyntaxList.Values[ioPos].GetValueList();
            // The position moves past the whole list in one step, because the list is a single
            // attribute value however many faces it holds.
            ++ioPos;

            var faces = ListExtensions.NewList<TIfcConnectedFaceSet>(faceList.Values.Count);
            // The list is given to the item before any binding so the index setter has somewhere
            // to write; with zero entries the loop binds nothing.
            SetFbsmFaces(inItem, faces);

            for (var i = 0; i < faceList.Values.Count; ++i)
            {
                // Copying i gives each callback its own index; a C# for loop shares one variable,
                // so with three faces a callback run after the loop would otherwise see 3.
                var index = i;
                inBinder.BindValue(faceList.Values[index], (b, v, s)
                    => SetFbsmFace(inItem, index, b.Cast<TIfcConnectedFaceSet>(v, s)));
            }
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var referencedItem in base.GetReferencedItems(inItem)) yield return referencedItem;
            foreach (var face in GetFbsmFaces(inItem)) yield return face;
        }

        #endregion

        #region 書込メソッド

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem)) yield return syntax;
            yield return writer.GetReferenceListSyntax(GetFbsmFaces(inItem));
        }

        #endregion
    }
}
