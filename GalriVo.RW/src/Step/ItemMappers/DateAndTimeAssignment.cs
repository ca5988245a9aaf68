/*
 * Reads and writes a date-and-time assignment: two references, the assigned date-and-time and its
 * role, following the ItemMapper base values. Read binds each reference through the binder with a
 * callback that casts the resolved object and stores it with the matching setter, and it moves
 * ioPos one step per reference. GetReferencedItems and Write report the same two references in the
 * same order, which is the layout Read expects. The applied variant in this document extends this
 * class and appends its item list after them.
 */
using System.Collections;
using System.Collections.Generic;

using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class DateAndTimeAssignmentBaseMapper<TItem, TDateAndTime, TDateTimeRole> : ItemMapper<TItem>
        where TItem : class, new()
        where TDateAndTime : class
        where TDateTimeRole : class
    {
        private static readonly string[] syntaxes = { "DATE_AND_TIME_ASSIGNMENT" };

        protected abstract void SetAssignedDateAndTime(TItem inItem, TDateAndTime inAssignedDateAndTime);
        protected abstract void SetRole(TItem inItem, TDateTimeRole inRole);

        protected abstract TDateAndTime GetAssignedDateAndTime(TItem inItem);
        protected abstract TDateTimeRole GetRole(TItem inItem);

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

            // The setter runs inside the callback passed to BindValue rather than here, so the
            // date-and-time field is set only when the binder invokes it; ioPos is advanced
            // straight after the call either way.
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                delegate(IBinder b, object v, Syntax s)
                {
                    SetAssignedDateAndTime(inItem, b.Cast<TDateAndTime>(v, s));
                });
            ioPos++;

            // The role is taken from the very next position; swapping this with the date-and-time
            // step would need the same swap in Write.
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                delegate(IBinder b, object v, Syntax s)
                {
                    SetRole(inItem, b.Cast<TDateTimeRole>(v, s));
                });
            ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (object referencedItem in base.GetReferencedItems(inItem))
            {
                yield return referencedItem;
            }

            // These two are yielded in field order after the base references, and the applied
            // subclass appends its items after them.
            yield return GetAssignedDateAndTime(inItem);
            yield return GetRole(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }

            yield return writer.GetReferenceSyntax(GetAssignedDateAndTime(inItem));
            yield return writer.GetReferenceSyntax(GetRole(inItem));
        }
    }

    internal class DateAndTimeAssignmentMapper
        : DateAndTimeAssignmentBaseMapper<DateAndTimeAssignment, DateAndTime, DateTimeRole>
    {
        protected override void SetAssignedDateAndTime(DateAndTimeAssignment inItem, DateAndTime inAssignedDateAndTime)
        {
            inItem.AssignedDateAndTime = inAssignedDateAndTime;
        }

        protected override void SetRole(DateAndTimeAssignment inItem, DateTimeRole inRole)
        {
            inItem.Role = inRole;
        }

        protected override DateAndTime GetAssignedDateAndTime(DateAndTimeAssignment inItem)
        {
            return inItem.AssignedDateAndTime;
        }

        protected override DateTimeRole GetRole(DateAndTimeAssignment inItem)
        {
            return inItem.Role;
        }
    }
}
