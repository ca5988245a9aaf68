/*
 * Stores each person attribute in the matching IfcPerson property and reads it back from there, so
 * the mapper holds no state of its own.
 */
using System.Collections.Generic;
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers;

/// <summary>
/// Property names match the base mapper's attributes one to one; the base class decides the order,
/// not these overrides.
/// </summary>
internal class IfcPersonMapper : IfcPersonBaseMapper<IfcPerson>
{
    protected override void SetIdentification(IfcPerson inItem, string inIdentification)
    {
        inItem.Identification = inIdentification;
    }

    protected override void SetFamilyName(IfcPerson inItem, string inFamilyName)
    {
        inItem.FamilyName = inFamilyName;
    }

    protected override void SetGivenName(IfcPerson inItem, string inGivenName)
    {
        inItem.GivenName = inGivenName;
    }

    protected override void SetMiddleNames(IfcPerson inItem, List<string> inMiddleNames)
    {
        // The list object is stored as given, not copied, so the item shares the instance the
        // reader produced.
        inItem.MiddleNames = inMiddleNames;
    }

    protected override void SetPrefixTitles(IfcPerson inItem, List<string> inPrefixTitles)
    {
        inItem.PrefixTitles = inPrefixTitles;
    }

    protected override void SetSuffixTitles(IfcPerson inItem, List<string> inSuffixTitles)
    {
        inItem.SuffixTitles = inSuffixTitles;
    }

    protected override string GetIdentification(IfcPerson inItem)
    {
        return inItem.Identification;
    }

    protected override string GetFamilyName(IfcPerson inItem)
    {
        return inItem.FamilyName;
    }

    protected override string GetGivenName(IfcPerson inItem)
    {
        return inItem.GivenName;
    }

    /// <summary>
    /// Returns the stored list itself, so Write sees any later changes to it.
    /// </summary>
    protected override List<string> GetMiddleNames(IfcPerson inItem)
    {
        return inItem.MiddleNames;
    }

    protected override List<string> GetPrefixTitles(IfcPerson inItem)
    {
        return inItem.PrefixTitles;
    }

    protected override List<string> GetSuffixTitles(IfcPerson inItem)
    {
        return inItem.SuffixTitles;
    }
}
