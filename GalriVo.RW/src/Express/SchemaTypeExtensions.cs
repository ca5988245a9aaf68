/*
 * Converts SchemaTypes to the names used in a FILE_SCHEMA header entry and back again. The reverse
 * lookup compares the cleaned name with ToSchemaName of each enum member in turn. A member without
 * a case in the switch therefore makes ToSchemaName throw, and that throw also aborts a lookup
 * that reaches the member before finding a match.
 */
using System;

namespace GalriVo.RW.Express
{
    public static class SchemaTypeExtensions
    {
        /// <summary>
        /// The schema name as written in FILE_SCHEMA.
        /// </summary>
        public static string ToSchemaName(this SchemaTypes inSchemaType)
        {
            switch (inSchemaType)
            {
                case SchemaTypes.ConfigControlDesign:
                    return "CONFIG_CONTROL_DESIGN";
                case SchemaTypes.AutomotiveDesign:
                    return "AUTOMOTIVE_DESIGN";
                case SchemaTypes.Ap203ConfigurationControlled3DDesign:
                    return "AP203_CONFIGURATION_CONTROLLED_3D_DESIGN_OF_MECHANICAL_PARTS_AND_ASSEMBLIES_MIM_LF";
                case SchemaTypes.Ap242ManagedModelBased3DEngineering:
                    return "AP242_MANAGED_MODEL_BASED_3D_ENGINEERING_MIM_LF";
                case SchemaTypes.Ifc2X3:
                    return "IFC2X3";
                case SchemaTypes.Ifc4:
                    return "IFC4";
                default:
                    // Reached for any value outside the listed members, such as an integer cast to
                    // SchemaTypes.
                    throw new ArgumentOutOfRangeException(nameof(inSchemaType));
            }
        }

        /// <summary>
        /// Finds the schema of a FILE_SCHEMA entry; the object identifier that may follow the name
        /// ("AUTOMOTIVE_DESIGN { 1 0 10303 214 1 1 1 1 }") and the case are ignored.
        /// </summary>
        public static bool TryGetSchemaTypeFromName(string inName, out SchemaTypes outSchemaType)
        {
            if (inName != null)
            {
                var name = inName;
                // In "AUTOMOTIVE_DESIGN { 1 0 10303 214 1 1 1 1 }" the brace is at index 18. The
                // substring is "AUTOMOTIVE_DESIGN " and Trim leaves "AUTOMOTIVE_DESIGN".
                var brace = name.IndexOf('{');
                if (brace >= 0)
                    name = name.Substring(0, brace);
                name = name.Trim();
                foreach (SchemaTypes schemaType in Enum.GetValues(typeof(SchemaTypes)))
                {
                    if (string.Equals(schemaType.ToSchemaName(), name, StringComparison.OrdinalIgnoreCase))
                    {
                        outSchemaType = schemaType;
                        return true;
                    }
                }
            }
            // default is ConfigControlDesign, the first member, so callers must test the return
            // value rather than outSchemaType.
            outSchemaType = default;
            return false;
        }
    }
}
