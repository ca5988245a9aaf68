/*
 * Base tag type that holds a string Id and prints it as one labelled line.
 */
using System;

namespace GalriVo.Base.Nfc
{
    public class NfcTag
    {
        public String Id;

        public override string ToString()
        {
            return "Id : \t\t" + this.Id;
        }

        public static NfcTag Parse(String inString)
        {
            return null;
        }
    }
}
