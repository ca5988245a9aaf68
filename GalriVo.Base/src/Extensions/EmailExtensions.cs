using GalriVo.Base.Regex;
using System;
using System.Collections.Generic;

namespace GalriVo.Base.Extensions
{
    /// <summary>
    /// Used to manage emails
    /// </summary>
    public static class EmailExtensions
    {
        /// <summary>
        /// Parse a text and return a list of emails available. If a label and a email are
        /// provided, the list will contain the both, otherwise only the known email is used
        /// as label and email; items without an email are ignored
        /// </summary>
        /// <param name="inText">The text to parse</param>
        /// <returns>A list of emails, each item is composed with a label and an email</returns>
        public static List<Tuple<string, string>> ParseEmails(this string inText)
        {
            // split texts
            string[] items = inText.Split(new char[] { ';' });

            // elements
            List<Tuple<string, string>> emails = new List<Tuple<string, string>>(items.Length);

            // for each element, check if a pair XXX <YYY>
            for (int i = 0; i < items.Length; i++) {
                // current text
                string item = items[i];

                // split XXX <YYY> => XXX / YYY
                string[] subItems = item.Split(new char[] { '<', '>' });

                // email/label
                string label = "";
                string email = "";

                // for each sub items
                for (int j = 0; j < subItems.Length; j++) {
                    // get sub item
                    string subItem = subItems[j];
                    if (String.IsNullOrEmpty(subItem)) {
                        continue;
                    }

                    // trim
                    subItem = subItem.TrimStart();
                    subItem = subItem.TrimEnd();
                    // Whitespace-only pieces, such as the gap between '>' and the next '<', are
                    // skipped.
                    if (String.IsNullOrEmpty(subItem)) {
                        continue;
                    }

                    // match an email?
                    if (subItem.IsValid(PatternType.EmailAddress)) {
                        email = subItem;

                    } else {
                        label = subItem;
                    }

                    // break if email and label identified
                    if (!String.IsNullOrEmpty(email)
                        && !String.IsNullOrEmpty(label)) {
                        // Stops at the first complete pair, so later pieces in the same item are
                        // ignored.
                        break;
                    }
                }

                // add to result if email
                if (!String.IsNullOrEmpty(email)) {

                    // no label available, reset by the email
                    if (String.IsNullOrEmpty(label)) {
                        label = email;
                    }

                    // add to result
                    emails.Add(new Tuple<string, string>(label, email));
                }
            }
            return emails;
        }
    }
}
