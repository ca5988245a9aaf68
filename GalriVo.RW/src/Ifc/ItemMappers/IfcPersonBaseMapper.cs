/*
 * Maps person records tagged IFCPERSON, made of six attributes in fixed order: identification,
 * family name and given name as strings, then middle names, prefix titles and suffix titles as
 * optional string lists. Read takes each value by position and advances ioPos once per attribute;
 * Write emits the same six in the same order through the optional string and optional list
 * helpers. The abstract getters and setters let a subclass decide where each value lives on its
 * item.
 */
using System;
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers;

public abstract class IfcPersonBaseMapper<TItem> : ItemMapper<TItem>
    where TItem : class, new()
{
    protected abstract void SetIdentification(TItem inItem, String inIdentification);

    protected abstract void SetFamilyName(TItem inItem, String inFamilyName);

    protected abstract void SetGivenName(TItem inItem, String inGivenName);

    protected abstract void SetMiddleNames(TItem inItem, List<String> inMiddleNames);

    protected abstract void SetPrefixTitles(TItem inItem, List<String> inPrefixTitles);

    protected abstract void SetSuffixTitles(TItem inItem, List<String> inSuffixTitles);

    protected abstract string GetIdentification(TItem inItem);

    protected abstract string GetFamilyName(TItem inItem);

    protected abstract string GetGivenName(TItem inItem);

    protected abstract List<string> GetMiddleNames(TItem inItem);

    protected abstract List<string> GetPrefixTitles(TItem inItem);

    protected abstract List<string> GetSuffixTitles(TItem inItem);

    private static readonly string[] syntaxes = new string[] { "IFCPERSON" };

    public override string[] GetSyntaxes()
    {
        return syntaxes;
    }

    protected override string GetSyntax(TItem inItem)
    {
        return syntaxes[0];
    }

    protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, Boolean inOnlySyntaxData)
    {
        base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

        // Each step reads the value at ioPos and then moves past it, so reordering these lines
        // shifts every later attribute onto the wrong setter.
        SetIdentification(inItem, inSyntaxList.Values[ioPos].GetStringValue());
        ioPos++;

        SetFamilyName(inItem, inSyntaxList.Values[ioPos].GetStringValue());
        ioPos++;

        SetGivenName(inItem, inSyntaxList.Values[ioPos].GetStringValue());
        ioPos++;

        // The list attributes use the optional list reader, and Write pairs them with the optional
        // list writer.
        SetMiddleNames(inItem, inSyntaxList.Values[ioPos].GetOptionalStringList());
        ioPos++;

        SetPrefixTitles(inItem, inSyntaxList.Values[ioPos].GetOptionalStringList());
        ioPos++;

        SetSuffixTitles(inItem, inSyntaxList.Values[ioPos].GetOptionalStringList());
        ioPos++;
    }

    protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
    {
        foreach (var result in base.Write(writer, inItem))
        {
            yield return result;
        }

        // Strings read with GetStringValue are written back through the optional string writer.
        yield return writer.GetOptionalStringSyntax(GetIdentification(inItem));

        yield return writer.GetOptionalStringSyntax(GetFamilyName(inItem));

        yield return writer.GetOptionalStringSyntax(GetGivenName(inItem));

        yield return writer.GetOptionalStringListSyntax(GetMiddleNames(inItem));

        yield return writer.GetOptionalStringListSyntax(GetPrefixTitles(inItem));

        yield return writer.GetOptionalStringListSyntax(GetSuffixTitles(inItem));
    }
}
