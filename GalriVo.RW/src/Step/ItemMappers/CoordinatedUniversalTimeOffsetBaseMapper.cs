/*
 * Maps COORDINATED_UNIVERSAL_TIME_OFFSET records as three attributes after the base ones: an hour
 * offset, an optional minute offset and an ahead-or-behind value. The enumeration type is a
 * generic struct parameter, so each subclass chooses its own enum for that last attribute. Read
 * and Write handle the attributes in the same order and must stay aligned.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class CoordinatedUniversalTimeOffsetBaseMapper<TItem, TAheadOrBehindEnum> : ItemMapper<TItem>
         where TItem : class, new()
         where TAheadOrBehindEnum : struct
    {
        private static readonly string[] syntaxes = { "COORDINATED_UNIVERSAL_TIME_OFFSET" };

        public override string[] GetSyntaxes()
            => syntaxes;

        protected override string GetSyntax(TItem inItem)
            => syntaxes[0];

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            SetHourOffset(inItem, inSyntaxList.Values[ioPos++].GetIntegerValue());
            // The minute offset is read as a nullable integer, so the setter receives an int? and
            // a missing value can stay distinct from zero; Write uses the matching optional
            // integer syntax.
            SetMinuteOffset(inItem, inSyntaxList.Values[ioPos++].GetOptionalIntegerValue());
            // The syntax value converts itself to TAheadOrBehindEnum.
            SetAheadOrBehind(inItem, inSyntaxList.Values[ioPos++].GetEnumerationValue<TAheadOrBehindEnum>());
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var att in base.Write(writer, inItem))
                yield return att;
            yield return writer.GetIntegerSyntax(GetHourOffset(inItem));
            yield return writer.GetOptionalIntegerSyntax(GetMinuteOffset(inItem));
            yield return writer.GetEnumerationValueSyntax(GetAheadOrBehind(inItem));
        }

        protected abstract void SetHourOffset(TItem inItem, int inHourOffset);
        protected abstract void SetMinuteOffset(TItem inItem, int? inMinuteOffset);
        protected abstract void SetAheadOrBehind(TItem inItem, TAheadOrBehindEnum inAheadOrBehind);

        protected abstract int GetHourOffset(TItem inItem);
        protected abstract int? GetMinuteOffset(TItem inItem);
        protected abstract TAheadOrBehindEnum GetAheadOrBehind(TItem inItem);
    }
}
