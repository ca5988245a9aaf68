/*
 * Person record with id, names and title lists; strings start empty and lists start empty.
 */
using System.Collections.Generic;

using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    public class Person :
        Item
    {
        public string Id { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public List<string> MiddleNames { get; set; }
        public List<string> PrefixTitles { get; set; }
        public List<string> SuffixTitles { get; set; }

        public Person() : base()
        {
            Id = string.Empty;
            LastName = string.Empty;
            FirstName = string.Empty;
            // The lists are created here, so names and titles can be added without null checks.
            MiddleNames = new List<string>();
            PrefixTitles = new List<string>();
            SuffixTitles = new List<string>();
        }
    }
}
