/*
 * Extends the library project mapper so that, after the base unit step, the project's length and
 * angle units are gathered into one units configuration. That configuration is then pushed to
 * every unit-dependent item in the file. Only SI metre and radian are read, each with its optional
 * prefix, and other units are skipped. Nothing is pushed when the project has no representation
 * contexts or no unit assignment.
 */
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;
using GalriVo.RW.Ifc.ItemMappers;
using System;
using System.Collections.Generic;

namespace GalriVo.RW.Geometry.Ifc.Mappers
{
  internal class IfcProjectMapper : GalriVo.RW.Ifc.ItemMappers.IfcProjectMapper
  {
    protected override void ApplyUnitsTyped(int inId, IfcProject inItem, IBinder inBinder, Express.ExpressFile inFile)
    {
      base.ApplyUnitsTyped(inId, inItem, inBinder, inFile);
      // Units are applied only when the project has representation contexts.
      if (inItem.RepresentationContexts is null)
        return;
      IfcUnitAssignment unitInContext = inItem.UnitsInContext;
      if (unitInContext is null || unitInContext.Units is null)
        return;
      // Starts from the configuration's defaults; only the units found below overwrite them.
      Base.Parameters.Units.UnitsConfiguration units = new Base.Parameters.Units.UnitsConfiguration();
      for (int i = 0; i < unitInContext.Units.Count; i++)
      {
        IfcUnit item = unitInContext.Units[i];
        // Null entries in the unit list are skipped rather than stopping the scan.
        if (item is null)
          continue;
        if (item is IfcNamedUnit namedUnit)
        {
          if (item is IfcSIUnit siUnit)
          {
            switch (siUnit.Name)
            {
              case IfcSIUnitName.METRE:
                units.Length = Base.Parameters.Units.Length.Meter;
                // The prefix is turned into a multiple through IfcSIPrefixFactor, and a metre with
                // no prefix uses the plain unit multiple.
                units.LengthMultiple = siUnit.Prefix.HasValue ? IfcSIPrefixFactor.Convert(siUnit.Prefix.Value) : Base.Parameters.Units.Multiple.Unit;
                break;
              case IfcSIUnitName.RADIAN:
                units.Angle = Base.Parameters.Units.Angle.Radian;
                // Angles follow the same rule as lengths: a prefix is converted, and no prefix
                // gives the plain unit multiple.
                units.AngleMultiple = siUnit.Prefix.HasValue ? IfcSIPrefixFactor.Convert(siUnit.Prefix.Value) : Base.Parameters.Units.Multiple.Unit;
                break;
            }
          }
          else if (item is IfcConversionBasedUnit conversionBasedUnit)
          {
            // not supported
          }
        }
      }
      if (units is null)
        return;
      // Send units to all unit dependent items

      IEnumerable<object> allItems;

      allItems = inFile.Items;

      // Every item in the file is offered the configuration, not only those reachable from this
      // project.
      foreach (object obj in allItems)
      {
        // Items that do not implement IUnitDependent are left untouched.
        if (obj is Base.Editables.IUnitDependent unitDependent)
          unitDependent.ApplyUnitsRaw(units);
      }
    }
  }
}
