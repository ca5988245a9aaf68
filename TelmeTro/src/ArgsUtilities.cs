/*
 * Extension helpers that test a command-line array for exact, case-sensitive flags, read the token
 * that follows a flag, and take the port from -p.
 */
using System;

namespace TelmeTro
{
    static class ArgsUtilities
    {
        public static bool ContaintsArgument(this string[] inArgs, string inArg)
        {
            for (int i = 0; i < inArgs.Length; i++)
            {
                if (string.Equals(inArgs[i], inArg))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only the first match that has a token after it counts; a flag in last place gives false
        /// and null.
        /// </summary>
        public static bool TryGetArgumentValue(this string[] inArgs, string inArg, out string outValue)
        {
            outValue = null;

            for (int i = 0; i < inArgs.Length; i++)
            {
                if (string.Equals(inArgs[i], inArg) && i + 1 < inArgs.Length)
                {
                    outValue = inArgs[i + 1];
                    return true;
                }
            }

            return false;
        }

        public static bool TryGetPort(this string[] inArgs, out int outPort)
        {
            // With no -p the result is false and 5050. With "-p abc" int.TryParse fails and
            // overwrites the port with 0. With "-p 6000" the result is true and 6000.
            outPort = 5050;

            if (!TryGetArgumentValue(inArgs, "-p", out string stringPort))
            {
                return false;
            }

            return int.TryParse(stringPort, out outPort);
        }
    }
}
