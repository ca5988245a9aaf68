/*
 * Converts a PERSON record to and from a typed item, in both directions. The generic base class
 * holds the field order. Read takes values from a syntax list, starting where the base class read
 * stopped. Write yields the base class syntaxes and then one syntax for each field. Six abstract
 * getter and setter pairs decide where each field lives, and PersonMapper ties them to Person
 * properties. Read and Write must stay in step so a written record reads back into the same
 * fields.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    /// <summary>
    /// Mapper for PERSON. It has six fields in order: id, last name, first name, then three
    /// optional string lists for middle names, prefix titles and suffix titles.
    /// </summary>
    public abstract class PersonBaseMapper<TItem> : ItemMapper<TItem>
        where TItem : class, new()
    {
        /// <summary>
        /// Holds one entry, so GetSyntaxes reports only PERSON and GetSyntax returns it for every
        /// item.
        /// </summary>
        private static readonly string[] syntaxes = {"PERSON"};

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        /// <summary>
        /// The item is not inspected, because each item of this type maps to the one PERSON syntax.
        /// </summary>
        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        /// <summary>
        /// Each field takes one value slot, so ioPos advances by 6. The order must match Write
        /// exactly.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            // The base read runs first and may move ioPos past inherited values, so the id is read
            // wherever the base stopped. If ioPos is 0 after the base call, values 0 to 5 are read
            // and ioPos ends at 6.
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            // The three names use GetStringValue, the plain form, matching the GetStringSyntax
            // calls in Write.
            SetId(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
            SetLastName(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
            SetFirstName(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
            // The list fields are read with GetOptionalStringList, so the setters may receive
            // whatever that returns for an omitted value.
            SetMiddleNames(inItem, inSyntaxList.Values[ioPos].GetOptionalStringList());
            ioPos++;
            SetPrefixTitles(inItem, inSyntaxList.Values[ioPos].GetOptionalStringList());
            ioPos++;
            SetSuffixTitles(inItem, inSyntaxList.Values[ioPos].GetOptionalStringList());
            ioPos++;
        }
        
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            // Base syntaxes come first, mirroring Read, which calls base.Read before its own
            // fields. As an iterator, this method does nothing until the caller enumerates it.
            foreach (var item in base.Write(writer, inItem))
                yield return item;
            yield return writer.GetStringSyntax(GetId(inItem));
            yield return writer.GetStringSyntax(GetLastName(inItem));
            yield return writer.GetStringSyntax(GetFirstName(inItem));
            // The lists are optional, as read: a null list is written as omitted ($).
            yield return writer.GetOptionalStringListSyntax(GetMiddleNames(inItem));
            yield return writer.GetOptionalStringListSyntax(GetPrefixTitles(inItem));
            yield return writer.GetOptionalStringListSyntax(GetSuffixTitles(inItem));
        }

        /// <summary>
        /// Read calls the setters in this order: id, last name, first name, middle names, prefix
        /// titles, suffix titles.
        /// </summary>
        protected abstract void SetId(TItem inItem, string inId);

        protected abstract void SetLastName(TItem inItem, string inLastName);

        protected abstract void SetFirstName(TItem inItem, string inFirstName);

        protected abstract void SetMiddleNames(TItem inItem, List<string> inMiddleNames);

        protected abstract void SetPrefixTitles(TItem inItem, List<string> inPrefixTitles);

        protected abstract void SetSuffixTitles(TItem inItem, List<string> inSuffixTitles);

        /// <summary>
        /// Write calls the getters in the same order that Read uses for the setters.
        /// </summary>
        protected abstract string GetId(TItem inItem);

        protected abstract string GetLastName(TItem inItem);

        protected abstract string GetFirstName(TItem inItem);

        protected abstract List<string> GetMiddleNames(TItem inItem);

        protected abstract List<string> GetPrefixTitles(TItem inItem);

        protected abstract List<string> GetSuffixTitles(TItem inItem);
    }
    
    /// <summary>
    /// Concrete person mapper. It assigns each field to the matching Person property without
    /// copying.
    /// </summary>
    internal class PersonMapper : PersonBaseMapper<Person> {
        protected override void SetId(Person inItem, string inId)
        {
            inItem.Id = inId;
        }

        protected override void SetLastName(Person inItem, string inLastName)
        {
            inItem.LastName = inLastName;
        }

        protected override void SetFirstName(Person inItem, string inFirstName)
        {
            inItem.FirstName = inFirstName;
        }

        protected override void SetMiddleNames(Person inItem, List<string> inMiddleNames)
        {
            // Stores the list reference as given, so the Person holds whatever
            // GetOptionalStringList returned for that slot.
            inItem.MiddleNames = inMiddleNames;
        }

        protected override void SetPrefixTitles(Person inItem, List<string> inPrefixTitles)
        {
            inItem.PrefixTitles = inPrefixTitles;
        }

        protected override void SetSuffixTitles(Person inItem, List<string> inSuffixTitles)
        {
            inItem.SuffixTitles = inSuffixTitles;
        }

        /// <summary>
        /// Each getter returns the Person property directly, and Write passes the value to the
        /// writer unchanged.
        /// </summary>
        protected override string GetId(Person inItem)
        {
            return inItem.Id;
        }

        protected override string GetLastName(Person inItem)
        {
            return inItem.LastName;
        }

        protected override string GetFirstName(Person inItem)
        {
            return inItem.FirstName;
        }

        protected override List<string> GetMiddleNames(Person inItem)
        {
            return inItem.MiddleNames;
        }

        protected override List<string> GetPrefixTitles(Person inItem)
        {
            return inItem.PrefixTitles;
        }

        protected override List<string> GetSuffixTitles(Person inItem)
        {
            return inItem.SuffixTitles;
        }
    }
}
