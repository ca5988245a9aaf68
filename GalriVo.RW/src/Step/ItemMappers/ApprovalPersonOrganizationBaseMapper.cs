/*
 * Maps an approval-person-organization item to and from a STEP value list. After the base mapper's
 * fields come three references in a fixed order: the person-and-organization, the authorized
 * approval and the role. Read gives each value to the binder with a callback that casts the bound
 * object to the expected type and passes it to an abstract setter. Write emits the same three
 * references in the same order through the abstract getters. A subclass supplies the six accessors
 * for its concrete item and reference types.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ApprovalPersonOrganizationBaseMapper<TItem, TPersonAndOrganization, TApproval, TApprovalRole> : ItemMapper<TItem>
        where TItem : class, new()
        where TPersonAndOrganization : class
        where TApproval : class
        where TApprovalRole : class
    {
        /// <summary>
        /// The single entity keyword shared by GetSyntaxes and GetSyntax, so this mapper answers to
        /// exactly one name.
        /// </summary>
        static readonly string[] syntaxes = new string[] { "APPROVAL_PERSON_ORGANIZATION" };

        protected abstract void SetPersonOrganization(TItem inItem, TPersonAndOrganization inPersonOrganization);
        protected abstract void SetAuthorizedApproval(TItem inItem, TApproval inAuthorizedApproval);
        protected abstract void SetRole(TItem inItem, TApprovalRole inRole);
        protected abstract TPersonAndOrganization GetPersonOrganization(TItem inItem);
        protected abstract TApproval GetAuthorizedApproval(TItem inItem);
        protected abstract TApprovalRole GetRole(TItem inItem);

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        /// <summary>
        /// Consumes three values starting wherever base.Read leaves ioPos. If that is 0, the
        /// person-and-organization is bound from index 0, the approval from 1 and the role from 2,
        /// and ioPos ends at 3 for any further reader.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            inBinder.BindValue(
                inSyntaxList.Values[ioPos]
                , (inBind, inValue, inValueSyntax) =>
            {
                SetPersonOrganization(
                    inItem
                    , inBind.Cast<TPersonAndOrganization>(inValue, inValueSyntax));
            });
            // The position is advanced here, outside the callback, so it moves on no matter when
            // the binder invokes the setter.
            ioPos++;

            inBinder.BindValue(
                inSyntaxList.Values[ioPos]
                , (inBind, inValue, inValueSyntax) =>
            {
                SetAuthorizedApproval(
                    inItem
                    , inBind.Cast<TApproval>(inValue, inValueSyntax));
            });
            ioPos++;

            inBinder.BindValue(
                inSyntaxList.Values[ioPos]
                , (inBind, inValue, inValueSyntax) =>
            {
                SetRole(
                    inItem
                    , inBind.Cast<TApprovalRole>(inValue, inValueSyntax));
            });
            ioPos++;

        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }
            // Values are matched to fields only by position, so this order must mirror the order
            // in which Read consumes them.
            yield return writer.GetReferenceSyntax<TPersonAndOrganization>(
                GetPersonOrganization(inItem));
            yield return writer.GetReferenceSyntax<TApproval>(
                GetAuthorizedApproval(inItem));
            yield return writer.GetReferenceSyntax<TApprovalRole>(
                GetRole(inItem));
        }
    }
}
