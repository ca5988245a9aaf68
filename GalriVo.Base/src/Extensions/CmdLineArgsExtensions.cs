using System;
using System.Collections.Generic;

namespace GalriVo.Base.Extensions {
    public static class CmdLineArgsExtensions {
        /// <summary>
        /// Pairs each "-name" token with the next non-empty token, e.g. {"-a","1","x","-b"} gives
        /// {"a":"1"}; stray values and a trailing key without a value are dropped.
        /// </summary>
        public static Dictionary<String, String> ToDictionary(this String[] inArgs) {
            if (inArgs == null) {
                return null;
            }

            var retVal = new Dictionary<String, String>();

            var curKey = (String)null;
            for (var i = 0; i < inArgs.Length; i++) {
                var curStr = inArgs[i];
                if (String.IsNullOrEmpty(curStr)) {
                    continue;
                }

                // Are we looking for a key?
                if (String.IsNullOrEmpty(curKey)) {
                    // Are we starting a key-value pair?
                    if (curStr.StartsWith("-")) {
                        // Only the first dash is removed, so "--v" gives key "-v"; a bare "-"
                        // gives an empty key, which is treated as no key.
                        curKey = curStr.Remove(0, 1);
                    }
                }
                else {
                    // Any token counts as the value, even one starting with "-"; a repeated key
                    // makes Add throw.
                    retVal.Add(curKey, curStr);
                    curKey = null;
                }
            }

            return retVal;
        }
    }
}
