/*
 * Maps an organization record: three strings followed by two optional lists of references, to
 * roles and to addresses. Read advances ioPos through five values after the base's attributes. If
 * the syntax marks a list absent, it is stored as null. Otherwise a list is created at the syntax
 * count and filled slot by slot as the binder resolves each entry. GetReferencedItems yields every
 * role, then every address, skipping a missing list. Write emits the same five values in read
 * order.
 */
using System.Collections.Generic;
using GalriVo.Base.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using SyntaxExt = GalriVo.RW.Express.Syntaxes.SyntaxExtensions;

namespace GalriVo.RW.Ifc.ItemMappers
{
    public abstract class IfcOrganizationBaseMapper<TItem, TIfcActorRole, TIfcAddress> : ItemMapper<TItem>
        where TItem          : class, new()
        where TIfcActorRole  : class
        where TIfcAddress    : class
    {
        /// <summary>
        /// Keyword for this mapper. GetSyntax writes its only entry for every item.
        /// </summary>
        private static readonly string[] syntaxes = new string[]
        {
            "IFCORGANIZATION"
        };


        protected abstract void SetIdentification (TItem inItem, string inIdentification);
        protected abstract void SetName (TItem inItem, string inName);
        protected abstract void SetDescription (TItem inItem, string inDescription);
        protected abstract void SetRoles (TItem inItem, List <TIfcActorRole> inRoles);
        protected abstract void SetRole (TItem inItem, int inIndix, TIfcActorRole inRole);
        protected abstract void SetAddresses (TItem inItem, List <TIfcAddress> inAddresses);
        protected abstract void SetAddress (TItem inItem, int inIndix, TIfcAddress inAddress);

        protected abstract string GetIdentification (TItem inItem);
        protected abstract string GetName (TItem inItem);
        protected abstract string GetDescription (TItem inItem);
        protected abstract List <TIfcActorRole> GetRoles (TItem inItem);
        protected abstract List <TIfcAddress> GetAddresses (TItem inItem);


        public override string[] GetSyntaxes() => syntaxes;

        protected override string GetSyntax (TItem inItem) => syntaxes[0];

        protected override void Read (string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read (inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // All three strings are read with the same call, while Write treats Name as required
            // and Identification and Description as optional.
            SetIdentification (inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;

            SetName (inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;

            SetDescription (inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;

            // isNull tells an absent list apart from an empty one. An absent list stores null and
            // skips binding. An empty one stores the list built for a count of zero and binds
            // nothing.
            SyntaxList roles = inSyntaxList.Values[ioPos].GetOptionalValueList(out bool isNull);
            ioPos++;

            SetRoles (inItem, isNull ? null : ListExtensions.NewList <TIfcActorRole> (roles.Values.Count));

            if (!isNull)
            {
                for (int i = 0; i < roles.Values.Count; i++)
                {
                    // A fresh copy of the index per iteration, so each callback writes its own
                    // slot even if the binder runs it after the loop has finished.
                    int j = i;
                    inBinder.BindValue(roles.Values[j], (b, v, s) => SetRole(inItem, j, b.Cast <TIfcActorRole> (v, s)));
                }
            }

            // The same isNull variable is reused, and the out argument overwrites the roles
            // result, which is no longer needed after the roles block.
            SyntaxList addresses = inSyntaxList.Values[ioPos].GetOptionalValueList(out isNull);
            ioPos++;

            SetAddresses (inItem, isNull ? null : ListExtensions.NewList <TIfcAddress> (addresses.Values.Count));

            if (!isNull)
            {
                for (int i = 0; i < addresses.Values.Count; i++)
                {
                    int j = i;
                    inBinder.BindValue(addresses.Values[j], (b, v, s) => SetAddress(inItem, j, b.Cast <TIfcAddress> (v, s)));
                }
            }
        }

        protected override IEnumerable <object> GetReferencedItems (TItem inItem)
        {
            foreach (object item in base.GetReferencedItems (inItem))
                yield return item;

            List <TIfcActorRole> roles = GetRoles (inItem);

            // Null lists, which Read stores for an absent list, are skipped, so the sequence has
            // no entry for them.
            if (roles != null)
            {
                foreach (TIfcActorRole role in roles)
                {
                    yield return role;
                }
            }

            List <TIfcAddress> addresses = GetAddresses (inItem);

            if (addresses != null)
            {
                foreach (TIfcAddress address in addresses)
                {
                    yield return address;
                }
            }
        }

        protected override IEnumerable <Syntax> Write (IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax syntax in base.Write (writer, inItem))
                yield return syntax;

            yield return writer.GetOptionalStringSyntax (GetIdentification (inItem));
            yield return writer.GetStringSyntax         (GetName (inItem));
            yield return writer.GetOptionalStringSyntax (GetDescription (inItem));

            // Roles then addresses, the same order Read consumes them. Either list may be null,
            // since Read stores null for an absent list.
            yield return writer.GetOptionalReferenceListSyntax<TIfcActorRole> (GetRoles (inItem));
            yield return writer.GetOptionalReferenceListSyntax<TIfcAddress> (GetAddresses (inItem));
        }
    }
}
