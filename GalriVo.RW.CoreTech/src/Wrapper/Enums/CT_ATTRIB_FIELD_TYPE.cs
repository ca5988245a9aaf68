/*
 * Attribute field type codes with explicit values. BOOLEAN (8) is declared before INTEGERS through
 * STRINGS (5 to 7), so declaration order does not give the value.
 */
namespace GalriVo.RW.CoreTech.Wrapper.Enums
{
  internal enum CT_ATTRIB_FIELD_TYPE
  {
    CT_ATTRIB_FIELD_UNKNOWN = 0,
    CT_ATTRIB_FIELD_INTEGER = 1,
    CT_ATTRIB_FIELD_DOUBLE = 2,
    CT_ATTRIB_FIELD_STRING = 3,
    CT_ATTRIB_FIELD_POINTER = 4,
    CT_ATTRIB_FIELD_BOOLEAN = 8,
    CT_ATTRIB_FIELD_INTEGERS = 5,
    CT_ATTRIB_FIELD_DOUBLES = 6,
    CT_ATTRIB_FIELD_STRINGS = 7,
    CT_ATTRIB_FIELD_BOOLEANS = 9,
  };
}
