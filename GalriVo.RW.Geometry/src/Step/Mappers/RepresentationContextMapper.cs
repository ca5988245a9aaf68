/*
 * After the base unit step, reads the unit assignment of a representation context and applies it
 * to unit-dependent items. The first GlobalUnitAssignedContext among the context's representations
 * becomes a UnitsConfiguration, built from its SI and conversion-based length and angle units. If
 * the file holds only one item of this context's type, every IUnitDependent item in the file is
 * converted. Otherwise only items reached from representations above this context are converted.
 */
using GalriVo.Base.Comparers;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Units;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Geometry.Step.Items;
using GalriVo.RW.Step.ItemMappers;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class RepresentationContextMapper : RW.Step.ItemMappers.RepresentationContextMapper
    {
        /// <summary>
        /// A conversion factor matching this marks an angle unit as degrees; any other factor is
        /// taken as radians.
        /// </summary>
        private const double DegreesToRadiansFactor = 0.017453292519943295;
        /// <summary>
        /// Compared with the measured length factor, alongside a separate 0.0254 check for units
        /// whose name contains "inch".
        /// </summary>
        private const double InchToMeter = 0.0253999862840074;

        protected override void ApplyUnitsTyped(int inId, RepresentationContext inItem, IBinder inBinder, ExpressFile inFile)
        {
            base.ApplyUnitsTyped(inId, inItem, inBinder, inFile);

            // A single context of this type means its units can hold for the whole file; with
            // several, each context converts only its own items.
            bool changeAllItems = inFile.Count(inItem.GetType()) == 1;

            UnitsConfiguration unitConfig = null;

            // Iterate all representation contexts and find unit definition
            foreach (RepresentationContextBase repContext in inItem.RepresentationsInContext)
            {
                // Only the first GlobalUnitAssignedContext is used, since the loop breaks after
                // it. With none, unitConfig stays null and nothing is applied.
                if (repContext is GlobalUnitAssignedContext globalUnitAssignedContext)
                {
                    unitConfig = new UnitsConfiguration();

                    // Units later in the list overwrite fields set by earlier ones of the same
                    // dimension.
                    for (int cptUnit = 0; cptUnit < globalUnitAssignedContext.Units.Count; cptUnit++)
                    {
                        if (globalUnitAssignedContext.Units[cptUnit] is NamedUnit namedUnit)
                        {
                            if (namedUnit.Context is SiUnit siUnit)
                            {
                                switch (siUnit.Name)
                                {
                                    case SiUnitName.Metre:
                                        if (namedUnit.Dimension is LengthUnit)
                                        {
                                            unitConfig.Length = Length.Metre;
                                            // A prefixed metre keeps its prefix as the multiple;
                                            // for example, a milli prefix becomes
                                            // SiPrefixFactor.Convert of that prefix. Without a
                                            // prefix the multiple is Multiple.Unit.
                                            unitConfig.LengthMultiple = siUnit.Prefix != null
                                                                            ? SiPrefixFactor.Convert(siUnit.Prefix
                                                                                                               .Value)
                                                                            : Multiple.Unit;
                                        }
                                        break;

                                    case SiUnitName.Radian:
                                        if (namedUnit.Dimension is PlaneAngleUnit)
                                        {
                                            unitConfig.Angle = Angle.Radian;
                                            unitConfig.AngleMultiple = siUnit.Prefix != null
                                                                           ? SiPrefixFactor.Convert(siUnit.Prefix.Value)
                                                                           : Multiple.Unit;
                                        }
                                        break;

                                    default:
                                        break;
                                }
                            }

                            if (namedUnit.Context is ConversionBasedUnit cbu)
                            {
                                SiUnitName? siUnitName = null;
                                SiPrefix? siPrefix = null;
                                // A missing conversion factor counts as 1, with no unit or prefix.
                                // Otherwise GetMeasureValue gives the factor and reports the unit
                                // and prefix it was stated in.
                                double measure = cbu.ConversionFactor == null 
                                    ? 1 
                                    : cbu.ConversionFactor.GetMeasureValue(out siUnitName, out siPrefix);

                                if (namedUnit.Dimension is LengthUnit)
                                {
                                    // The prefix of the factor's unit sets the multiple first; the
                                    // inch case below resets it to Multiple.Unit.
                                    unitConfig.LengthMultiple = siPrefix != null
                                        ? SiPrefixFactor.Convert(siPrefix.Value)
                                        : Multiple.Unit;

                                    // For example, a unit named "INCH" with factor 0.0254 becomes
                                    // Length.Inch with multiple Unit. A factor of 1 with no
                                    // prefix, as when the factor is missing, becomes metres with
                                    // multiple Unit.
                                    if (measure.EqualsWithTol(InchToMeter) ||
                                        (cbu.Name.ToLower().Contains("inch") && measure.EqualsWithTol(0.0254)))
                                    {
                                        unitConfig.Length = Length.Inch;
                                        unitConfig.LengthMultiple = Multiple.Unit;
                                    }
                                    else
                                    {
                                        unitConfig.Length = Length.Metre;
                                    }
                                }

                                if (namedUnit.Dimension is PlaneAngleUnit)
                                {
                                    // Degrees only when the factor matches DegreesToRadiansFactor
                                    // within tolerance; a missing factor, counted as 1, gives
                                    // radians.
                                    unitConfig.Angle = measure.EqualsWithTol(DegreesToRadiansFactor)
                                        ? Angle.Degree
                                        : Angle.Radian;

                                    unitConfig.AngleMultiple = siPrefix != null
                                        ? SiPrefixFactor.Convert(siPrefix.Value)
                                        : Multiple.Unit;
                                }
                            }
                        }
                    }

                    break;
                }
            }

            // Apply units change if any
            if (unitConfig != null)
            {
                if (changeAllItems == true)
                {
                    foreach (object itemObj in inFile.Items)
                    {
                        if (itemObj is IUnitDependent item)
                        {
                            item.ApplyUnitsRaw(unitConfig);
                        }
                    }
                }
                else
                {
                    // Reference equality collects each item once even when several representations
                    // reach it, so ApplyUnitsRaw runs on it only once. Distinct items that compare
                    // equal are still each converted.
                    System.Collections.Generic.HashSet<object> items = new System.Collections.Generic.HashSet<object>(new ReferenceEqualityComparer<object>());

                    // Find in file all items that have representation matching to the found units and apply them.
                    var groups = inBinder.GetParentTuples<Representation>(inId);
                    // Each tuple pairs the id of a representation above this context with the
                    // representation itself, and the child-item gathering starts from that id.
                    for (int curGrp = 0; curGrp < groups.Count; curGrp++)
                    {
                        var grp = groups[curGrp];

                        inBinder.GetChildItems(grp.Item1, true, items);

                        System.Collections.Generic.IList<System.Tuple<int, IRepresentationRelationship>> relTuples =
                            inBinder.GetParentTuples<IRepresentationRelationship>(grp.Item1);

                        for (int curTup = 0; curTup < relTuples.Count; curTup++)
                        {
                            var tup = relTuples[curTup];

                            IRepresentationRelationship shRep = tup.Item2;

                            if (shRep.TryGetTransformation(out GalriVo.Geometry.IRelationshipTransformation relTrans))
                            {
                                int transId = inBinder.GetChildId(tup.Item1, relTrans);
                                GalriVo.Geometry.Representations.IRepresentationItem sourceItem = relTrans.GetSource();
                                GalriVo.Geometry.Representations.IRepresentationItem destItem = relTrans.GetDestination();
                            }
                        }
                    }

                    // Units are applied only after all groups have been gathered, so no item is
                    // converted twice.
                    foreach (object curItem in items)
                    {
                        if (curItem is IUnitDependent item)
                        {
                            item.ApplyUnitsRaw(unitConfig);
                        }
                    }
                }
            }
        }
    }
}
