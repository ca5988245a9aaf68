/*
 * Reads and writes FACE_SURFACE records for items that carry a surface geometry and a same-sense
 * flag, on top of the face attributes the base mapper handles. Read binds the surface reference
 * and reads the flag directly. Write emits them in that order, and GetReferencedItems adds the
 * surface. The advanced-face mapper inherits all of this and changes only the keyword.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class FaceSurfaceBaseMapper<TItem, TFaceBound, TSurface> : FaceMapper<TItem, TFaceBound>
        where TItem : class, new()
        where TFaceBound : class
        where TSurface : class
    {
        private static readonly string[] syntaxes = { "FACE_SURFACE" };
        protected abstract void SetFaceGeometry(TItem inItem, TSurface inFaceGeometry);
        protected abstract void SetSameSense(TItem inItem, bool inSameSense);
        protected abstract TSurface GetFaceGeometry(TItem inItem);
        protected abstract bool GetSameSense(TItem inItem);

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        /// <summary>
        /// The base mapper consumes its slots first, so ioPos points at the geometry reference when
        /// this level starts.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetFaceGeometry(inItem, b.Cast<TSurface>(v, s))); ioPos++;
            // The flag slot follows the geometry reference. Swapping these two reads would
            // misalign every later attribute.
            SetSameSense(inItem, inSyntaxList.Values[ioPos].GetBooleanValue()); ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var o in base.GetReferencedItems(inItem))
                yield return o;
            yield return GetFaceGeometry(inItem);
        }

        /// <summary>
        /// Emits the geometry reference and then the same-sense flag, mirroring Read.
        /// </summary>
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var o in base.Write(writer, inItem))
                yield return o;

            yield return writer.GetReferenceSyntax<TSurface>(GetFaceGeometry(inItem));
            yield return writer.GetBooleanSyntax(GetSameSense(inItem));
        }
    }
}
