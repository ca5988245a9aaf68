/*
 * Maps DATE_AND_TIME entities, which hold two references, a calendar date and a local time, and
 * derive directly from ItemMapper rather than a representation-item mapper. Read binds each
 * reference through the binder with a callback that casts the resolved value and stores it on the
 * item. GetReferencedItems and Write list date then time, the same order Read consumes.
 * DateAndTimeMapper supplies only the date and time accessors and defines no name accessors.
 */
using System.Collections.Generic;
using System.Linq;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    /// <summary>
    /// Generic over the date and time types so a derived mapper chooses the concrete item classes.
    /// </summary>
    public abstract class DateAndTimeBaseMapper<TItem, TCalendarDate, TLocalTime> : ItemMapper<TItem>
        where TItem : class, new()
        where TCalendarDate : class
        where TLocalTime : class
    {
        private static readonly string[] syntaxes = { "DATE_AND_TIME" };

        protected abstract void SetCalendarDate(TItem inItem, TCalendarDate inCalendarDate);
        protected abstract void SetLocalTime(TItem inItem, TLocalTime inLocalTime);
        protected abstract TCalendarDate GetCalendarDate(TItem inItem);
        protected abstract TLocalTime GetLocalTime(TItem inItem);

        public override string[] GetSyntaxes() { return syntaxes; }
        protected override string GetSyntax(TItem inItem) { return syntaxes[0]; }

        /// <summary>
        /// Both values are bound with inBinder.BindValue, and each setter runs inside the binder's
        /// callback rather than directly, so the item's fields are filled only when the binder
        /// invokes it. ioPos moves past each value, so the date sits at the first position after
        /// the base fields and the time right after it.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetCalendarDate(inItem, b.Cast<TCalendarDate>(v, s)));
            ioPos++;
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetLocalTime(inItem, b.Cast<TLocalTime>(v, s)));
            ioPos++;
        }

        /// <summary>
        /// Yields the base items first, then the calendar date and the local time.
        /// </summary>
        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            //NOTE: we cannot really use yield-break, or otherwise the inner code will not executed.
            foreach (var item in base.GetReferencedItems(inItem))
                yield return item;

            yield return GetCalendarDate(inItem);
            yield return GetLocalTime(inItem);
        }

        /// <summary>
        /// Writes both as reference syntaxes in Read's order; swapping them here would send each
        /// value to the wrong setter when read back.
        /// </summary>
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            //NOTE: we cannot really use yield-break, or otherwise the inner code will not executed.
            foreach (var syntax in base.Write(writer, inItem))
                yield return syntax;

            yield return writer.GetReferenceSyntax(GetCalendarDate(inItem));
            yield return writer.GetReferenceSyntax(GetLocalTime(inItem));
        }
    }

    /// <summary>
    /// Concrete mapper; each override reads or writes one DateAndTime property.
    /// </summary>
    internal class DateAndTimeMapper : DateAndTimeBaseMapper<DateAndTime, CalendarDate, LocalTime>
    {
        protected override void SetCalendarDate(DateAndTime inItem, CalendarDate inCalendarDate) { inItem.CalendarDate = inCalendarDate; }
        protected override void SetLocalTime(DateAndTime inItem, LocalTime inLocalTime) { inItem.LocalTime = inLocalTime; }
        protected override CalendarDate GetCalendarDate(DateAndTime inItem) { return inItem.CalendarDate; }
        protected override LocalTime GetLocalTime(DateAndTime inItem) { return inItem.LocalTime; }
    }
}
