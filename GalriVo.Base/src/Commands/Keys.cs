using System;

namespace GalriVo.Base.Commands
{
    /// <summary>
    /// Keyboard keys and modifiers of a command shortcut. Key codes sit in the low word and the
    /// modifiers are flags above it, so a key and its modifiers combine with |.
    /// </summary>
    [Flags]
    public enum Keys
    {
        None = 0,
        Enter = 13,
        Escape = 27,
        A = 65,
        B = 66,
        H = 72,
        P = 80,
        F2 = 113,
        Control = 0x20000,
        Alt = 0x40000
    }
}
