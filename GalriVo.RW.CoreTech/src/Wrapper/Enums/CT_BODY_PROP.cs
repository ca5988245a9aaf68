/*
 * Bit flags stored as uint. Each named member sets one bit, so members combine, for example EXACT
 * | TRIANGULATED is 0x05, and NONE means no bit is set.
 */
using System;

namespace GalriVo.RW.CoreTech.Wrapper.Enums
{
  [Flags]
  internal enum CT_BODY_PROP : uint
  {
    CT_BODY_PROP_NONE = 0x00,

    CT_BODY_PROP_EXACT = 0x01,
    CT_BODY_PROP_DISCRET = 0x02,
    CT_BODY_PROP_TRIANGULATED = 0x04,
    CT_BODY_PROP_VISUALIZATION = 0x08,
    CT_BODY_PROP_OPEN = 0x10,
    CT_BODY_PROP_CLOSE = 0x20,
    CT_BODY_PROP_WIRE = 0x40, // for wireframe or sheet bodies       
    CT_BODY_PROP_VERTEX = 0x80, // for point-cloud bodies
  };
}
