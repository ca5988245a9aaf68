/*
 * Maps the IFCAXIS2PLACEMENT3D entity between parsed syntax lists and items of any class, and
 * leaves storage to subclasses through the abstract axis and reference-direction accessors. Read
 * and Write first pass control to the placement mapper for the inherited attributes, then handle
 * the axis and then the reference direction, so the two methods must stay in step.
 * GetReferencedItems keeps the same order and lists the base references before the two directions.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;
using GalriVo.Base.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;

namespace GalriVo.RW.Ifc.ItemMappers
{
    public abstract class IfcAxis2Placement3DBaseMapper<TItem, TIfcCartesianPoint, TIfcDirection>
        : IfcPlacementBaseMapper<TItem, TIfcCartesianPoint>
        where TItem : class, new()
        where TIfcCartesianPoint : class
        where TIfcDirection : class
    {
        /// <summary>
        /// The single keyword this mapper answers to; GetSyntaxes hands out this same array on
        /// every call, and GetSyntax always writes its first entry.
        /// </summary>
        private static readonly string[] syntaxes = new string[] { "IFCAXIS2PLACEMENT3D" };

        protected abstract void SetAxis(TItem inItem, TIfcDirection inAxis);
        protected abstract void SetRefDirection(TItem inItem, TIfcDirection inRefDirection);

        protected abstract TIfcDirection GetAxis(TItem inItem);
        protected abstract TIfcDirection GetRefDirection(TItem inItem);


        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            // Each direction is assigned inside a callback given to the binder, which casts the
            // bound value to TIfcDirection. ioPos advances after each BindValue call no matter
            // when the callback runs, so the axis sits in the first slot after the inherited
            // attributes and the reference direction in the next one.
            inBinder.BindValue(inSyntaxList.Values[ioPos], delegate (IBinder b, object v, Syntax s) { SetAxis(inItem, b.Cast<TIfcDirection>(v, s)); }); ioPos++;
            inBinder.BindValue(inSyntaxList.Values[ioPos], delegate (IBinder b, object v, Syntax s) { SetRefDirection(inItem, b.Cast<TIfcDirection>(v, s)); }); ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (Object item in base.GetReferencedItems(inItem))
            {
                yield return item;
            }
            yield return GetAxis(inItem);
            yield return GetRefDirection(inItem);
        }
        /// <summary>
        /// Both directions are written as optional references, in the same order Read consumes them.
        /// </summary>
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }
            yield return writer.GetOptionalReferenceSyntax<TIfcDirection>(GetAxis(inItem));
            yield return writer.GetOptionalReferenceSyntax<TIfcDirection>(GetRefDirection(inItem));
        }
    }
}
