/*
 * Reads and writes the applied date-and-time assignment record: first the inherited assignment
 * fields, then one list of references to the items the assignment applies to. Read lets the
 * date-and-time assignment base consume its two references. It then sizes a fresh list, hands it
 * to the item through SetItems, and binds each list entry so that its callback fills the matching
 * slot through SetItem. Write and GetReferencedItems follow the same order, base values first and
 * the item list last, so a record that is written out reads back into the same positions.
 */
using System.Collections.Generic;

using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

using GalriVo.Base.Extensions;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class AppliedDateAndTimeAssignmentBaseMapper<TItem, TDateAndTime, TDateTimeRole, TDateAndTimeItem>
        : DateAndTimeAssignmentBaseMapper<TItem, TDateAndTime, TDateTimeRole>
        where TItem : class, new()
        where TDateAndTime : class
        where TDateTimeRole : class
        where TDateAndTimeItem : class
    {
        private static readonly string[] syntaxes = { "APPLIED_DATE_AND_TIME_ASSIGNMENT" };

        /// <summary>
        /// SetItems must store the very list it receives, because SetItem later writes into that
        /// list by index, and List&lt;T&gt; indexing throws unless an element already exists at
        /// that position.
        /// </summary>
        protected abstract void SetItems(TItem inItem, List<TDateAndTimeItem> inDateAndTimeItems);
        protected abstract void SetItem(TItem inItem, int inIndix, TDateAndTimeItem inDateAndTimeItem);

        protected abstract List<TDateAndTimeItem> GetItems(TItem inItem);

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        protected override void Read(
            string inSyntax,
            IBinder inBinder,
            SyntaxList inSyntaxList,
            TItem inItem,
            ref int ioPos,
            bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            var dateAndTimeItemsSyntax = inSyntaxList.Values[ioPos].GetValueList();
            // The whole list is one value in the record, so ioPos moves by one whatever the number
            // of entries; for a list of three references it goes from p to p + 1.
            ioPos++;

            List<TDateAndTimeItem> dateAndTimeItems = ListExtensions.NewList<TDateAndTimeItem>(dateAndTimeItemsSyntax.Values.Count);
            SetItems(inItem, dateAndTimeItems);

            for (int index = 0; index < dateAndTimeItemsSyntax.Values.Count; index++)
            {
                // This copy is needed because the for-loop variable is a single variable shared by
                // all closures; a callback run after the loop would otherwise see index equal to
                // Count and write past the end.
                int presentIndex = index;

                inBinder.BindValue(dateAndTimeItemsSyntax.Values[presentIndex],
                    delegate(IBinder b, object v, Syntax s)
                    {
                        SetItem(inItem, presentIndex, b.Cast<TDateAndTimeItem>(v, s));
                    });
            }
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (object referencedItem in base.GetReferencedItems(inItem))
            {
                yield return referencedItem;
            }

            foreach (object item in GetItems(inItem))
            {
                yield return item;
            }
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }

            // The list is emitted after the base values to mirror Read, which takes it from the
            // position right after the base fields.
            yield return writer.GetReferenceListSyntax(GetItems(inItem));
        }
    }

    internal class AppliedDateAndTimeAssignmentMapper
        : AppliedDateAndTimeAssignmentBaseMapper<AppliedDateAndTimeAssignment, DateAndTime, DateTimeRole, DateAndTimeItem>
    {
        protected override void SetAssignedDateAndTime(
            AppliedDateAndTimeAssignment inItem,
            DateAndTime inAssignedDateAndTime)
        {
            inItem.AssignedDateAndTime = inAssignedDateAndTime;
        }

        protected override void SetRole(
            AppliedDateAndTimeAssignment inItem,
            DateTimeRole inRole)
        {
            inItem.Role = inRole;

        }

        protected override void SetItems(
            AppliedDateAndTimeAssignment inItem,
            List<DateAndTimeItem> inDateAndTimeItems)
        {
            inItem.Items = inDateAndTimeItems;
        }

        protected override void SetItem(
            AppliedDateAndTimeAssignment inItem,
            int inIndix,
            DateAndTimeItem inDateAndTimeItem)
        {
            inItem.Items[inIndix] = inDateAndTimeItem;
        }

        protected override DateAndTime GetAssignedDateAndTime(
            AppliedDateAndTimeAssignment inItem)
        {
            return inItem.AssignedDateAndTime;
        }

        protected override DateTimeRole GetRole(AppliedDateAndTimeAssignment inItem)
        {
            return inItem.Role;
        }

        protected override List<DateAndTimeItem> GetItems(
            AppliedDateAndTimeAssignment inItem)
        {
            return inItem.Items;
        }
    }
}
