/*
 * Maps an application record, made of a developer reference and three strings, between the parsed
 * syntax list and an item of any type. Storage is left to the abstract getters and setters a
 * subclass supplies. Read lets the base mapper consume its attributes first, then takes four
 * values in a fixed order, advancing ioPos past each one. Write yields the same four in the same
 * order after the base's output, so the two must be changed together. GetReferencedItems adds the
 * developer to what the base reports.
 */
using System.Collections.Generic;
using GalriVo.Base.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using SyntaxExt = GalriVo.RW.Express.Syntaxes.SyntaxExtensions;

namespace GalriVo.RW.Ifc.ItemMappers
{
    public abstract class IfcApplicationBaseMapper<TItem, TIfcOrganization>
        : ItemMapper<TItem>
        where TItem         : class, new()
        where TIfcOrganization : class
    {
        /// <summary>
        /// The only keyword this mapper handles. GetSyntaxes exposes the array, and GetSyntax
        /// writes its first entry for every item.
        /// </summary>
        private static readonly string[] syntaxes = new string[]
        {
            "IFCAPPLICATION",
        };

        protected abstract void SetApplicationDeveloper (TItem inItem, TIfcOrganization inApplicationDeveloper);
        protected abstract void SetVersion (TItem inItem, string inVersion);
        protected abstract void SetApplicationFullName (TItem inItem, string inApplicationFullName);
        protected abstract void SetApplicationIdentifier (TItem inItem, string inApplicationIdentifier);

        protected abstract TIfcOrganization GetApplicationDeveloper (TItem inItem);
        protected abstract string           GetVersion (TItem inItem);
        protected abstract string           GetApplicationFullName (TItem inItem);
        protected abstract string           GetApplicationIdentifier (TItem inItem);


        public override string[] GetSyntaxes() => syntaxes;

        protected override string GetSyntax (TItem inItem) => syntaxes[0];

        protected override void Read (string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read (inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // The developer is a reference, so it goes through the binder instead of being read
            // directly. SetApplicationDeveloper runs when the binder invokes the callback, with
            // the value cast to the organization type.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetApplicationDeveloper(inItem, b.Cast <TIfcOrganization>(v, s)));
            ioPos++;

            // Version, full name and identifier are plain strings taken in this order, each
            // consuming one position, so ioPos ends four past where base.Read left it.
            SetVersion (inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;

            SetApplicationFullName (inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;

            SetApplicationIdentifier (inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
        }

        protected override IEnumerable <object> GetReferencedItems (TItem inItem)
        {
            foreach (object item in base.GetReferencedItems (inItem))
                yield return item;

            yield return GetApplicationDeveloper (inItem);
        }

        protected override IEnumerable <Syntax> Write (IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax syntax in base.Write (writer, inItem))
                yield return syntax;

            yield return writer.GetReferenceSyntax<TIfcOrganization> (GetApplicationDeveloper (inItem));
            yield return writer.GetStringSyntax (GetVersion (inItem));
            yield return writer.GetStringSyntax (GetApplicationFullName (inItem));
            yield return writer.GetStringSyntax (GetApplicationIdentifier (inItem));
        }
    }
}
