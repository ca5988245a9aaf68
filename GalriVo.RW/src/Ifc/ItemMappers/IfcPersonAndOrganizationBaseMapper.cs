/*
 * Maps IFCPERSONANDORGANIZATION entities. After the generic item attributes come a person
 * reference, an organization reference and an optional list of actor roles, and Read, Write and
 * GetReferencedItems keep that order. Each reference is assigned in a binder callback that casts
 * the bound value and passes it to an abstract setter.
 */
using System;
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;
using GalriVo.Base.Extensions;
using System.Collections;

namespace GalriVo.RW.Ifc.ItemMappers
{
    public abstract class IfcPersonAndOrganizationBaseMapper<TItem, TIfcPerson, TIfcOrganization, TIfcActorRole>
        : ItemMapper<TItem>
        where TItem : class, new()
        where TIfcPerson : class
        where TIfcOrganization : class
        where TIfcActorRole : class
    {
        private static readonly string[] syntaxes = new string[] { "IFCPERSONANDORGANIZATION" };

        protected abstract void SetThePerson(TItem inItem, TIfcPerson inThePerson);
        protected abstract void SetTheOrganization(TItem inItem, TIfcOrganization inTheOrganization);
        protected abstract void SetRoles(TItem inItem, List<TIfcActorRole> inRoles);
        /// <summary>
        /// Writes one resolved role into the list that was given to SetRoles earlier; inIndix is
        /// the element's position in the parsed list.
        /// </summary>
        protected abstract void SetRole(TItem inItem, Int32 inIndix, TIfcActorRole inRole);

        protected abstract TIfcPerson GetThePerson(TItem inItem);
        protected abstract TIfcOrganization GetTheOrganization(TItem inItem);
        protected abstract List<TIfcActorRole> GetRoles(TItem inItem);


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

            inBinder.BindValue(inSyntaxList.Values[ioPos], delegate (IBinder b, object v, Syntax s) { SetThePerson(inItem, b.Cast<TIfcPerson>(v, s)); }); ioPos++;
            inBinder.BindValue(inSyntaxList.Values[ioPos], delegate (IBinder b, object v, Syntax s) { SetTheOrganization(inItem, b.Cast<TIfcOrganization>(v, s)); }); ioPos++;

            // An omitted list sets isNull and leaves the roles null; otherwise a new list is built
            // from the value count. In both cases ioPos moves past this one slot.
            SyntaxList optional = inSyntaxList.Values[ioPos].GetOptionalValueList(out Boolean isNull); ioPos++;
            List<TIfcActorRole> optionalList = isNull ? null : optional.Values.Count.NewList<TIfcActorRole>();
            // The list is stored before any binding so the SetRole callbacks find it on the item.
            // SetRole indexes into it, so it must already hold an entry for every position.
            SetRoles(inItem, optionalList);
            if (!isNull)
            {
                for (Int32 vi = 0; vi < optional.Values.Count; vi++)
                {
                    // A per-iteration copy of the index. A C# for loop shares one variable, so
                    // without the copy a callback run after the loop would see the final count (3
                    // for three roles) instead of its own position.
                    Int32 vi_d = vi;
                    inBinder.BindValue(optional.Values[vi_d], delegate (IBinder b, object v, Syntax s) { SetRole(inItem, vi_d, b.Cast<TIfcActorRole>(v, s)); });
                }
            }
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (Object item in base.GetReferencedItems(inItem))
            {
                yield return item;
            }
            yield return GetThePerson(inItem);
            yield return GetTheOrganization(inItem);
            // An omitted roles list adds no references; a present one yields each element in list
            // order.
            List<TIfcActorRole> vectors = GetRoles(inItem);
            if (vectors != null)
            {
                foreach (TIfcActorRole item in vectors)
                {
                    yield return item;
                }
            }
        }
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }
            // Person and organization are written as plain references, while the roles use the
            // optional list form that matches the omitted case in Read.
            yield return writer.GetReferenceSyntax<TIfcPerson>(GetThePerson(inItem));
            yield return writer.GetReferenceSyntax<TIfcOrganization>(GetTheOrganization(inItem));
            yield return writer.GetOptionalReferenceListSyntax<TIfcActorRole>(GetRoles(inItem));
        }
    }
}
