/*
 * Maps a PERSON_AND_ORGANIZATION record to and from an item holding one person reference and one
 * organization reference. Read lets the ItemMapper base consume its attributes first, then hands
 * the next two values to the binder, whose callbacks cast them and store them through the abstract
 * setters. Write and GetReferencedItems follow the same base-first, person-then-organization
 * order, so the positions Read expects match what Write emits.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using Express;
    using Express.Syntaxes;
    using System.Collections.Generic;

    public abstract class PersonAndOrganizationBaseMapper<TItem, TPerson, TOrganization> : ItemMapper<TItem>
        where TItem : class, new()
        where TPerson : class
        where TOrganization : class
    {
        #region Abstract Methods

        protected abstract void SetPerson(TItem inItem, TPerson inPerson);

        protected abstract void SetOrganization(TItem inItem,
            TOrganization inOrganization);

        protected abstract TPerson GetPerson(TItem inItem);

        protected abstract TOrganization GetOrganization(TItem inItem);

        #endregion

        #region Base Methods

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        /// <summary>
        /// ioPos enters at the record's first attribute, base.Read moves it past the base
        /// attributes, and this method leaves it one past the organization value.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder,
            SyntaxList inSyntaxList, TItem inItem, ref int ioPos,
            bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // The person is not stored here directly; when the binder calls the callback, b.Cast
            // converts the bound object to TPerson and SetPerson stores it.
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                (b, v, s) => SetPerson(inItem, b.Cast<TPerson>(v, s)));

            ioPos++;

            inBinder.BindValue(inSyntaxList.Values[ioPos],
                (b, v, s) => SetOrganization(inItem, b.Cast<TOrganization>(v, s)));

            ioPos++;
        }

        /// <summary>
        /// Reports the base's referenced objects first, then the person, then the organization.
        /// </summary>
        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (object item in base.GetReferencedItems(inItem))
                yield return item;

            yield return GetPerson(inItem);
            yield return GetOrganization(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax syntax in base.Write(writer, inItem))
                yield return syntax;

            yield return writer.GetReferenceSyntax<TPerson>(GetPerson(inItem));
            yield return writer.GetReferenceSyntax<TOrganization>(GetOrganization(inItem));
        }

        #endregion

        /// <summary>
        /// This is the single record keyword for this mapper; GetSyntaxes exposes it, and GetSyntax
        /// returns it for every item.
        /// </summary>
        private static readonly string[] syntaxes =
        {
            "PERSON_AND_ORGANIZATION"
        };
    }
}
