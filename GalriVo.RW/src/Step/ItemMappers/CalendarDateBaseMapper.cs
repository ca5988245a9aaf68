/*
 * Maps CALENDAR_DATE records as three integers after the base attributes: year, month and day.
 * Read takes them from consecutive positions, Write emits them in the same order, and subclasses
 * decide where they are stored through the abstract accessors.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class CalendarDateBaseMapper<TItem> : ItemMapper<TItem>
         where TItem : class, new()
    {
        private static readonly string[] syntaxes = { "CALENDAR_DATE" };

        public override string[] GetSyntaxes()
            => syntaxes;

        protected override string GetSyntax(TItem inItem)
            => syntaxes[0];

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            // Example: with ioPos at p after the base read, year comes from p, month from p + 1
            // and day from p + 2, and ioPos ends at p + 3.
            SetYear(inItem, inSyntaxList.Values[ioPos++].GetIntegerValue());
            SetMonth(inItem, inSyntaxList.Values[ioPos++].GetIntegerValue());
            SetDay(inItem, inSyntaxList.Values[ioPos++].GetIntegerValue());
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var att in base.Write(writer, inItem))
                yield return att;
            // Keep this order the same as in Read, or a written file would swap year, month and
            // day when it is read back.
            yield return writer.GetIntegerSyntax(GetYear(inItem));
            yield return writer.GetIntegerSyntax(GetMonth(inItem));
            yield return writer.GetIntegerSyntax(GetDay(inItem));
        }

        protected abstract void SetYear(TItem inItem, int inYear);
        protected abstract void SetMonth(TItem inItem, int inMonth);
        protected abstract void SetDay(TItem inItem, int inDay);

        protected abstract int GetYear(TItem inItem);
        protected abstract int GetMonth(TItem inItem);
        protected abstract int GetDay(TItem inItem);
    }
}
