using System.Collections.Generic; // for IEnumerable<T>
using GalriVo.RW.Express; // for IExpressWriter
using GalriVo.RW.Express.Syntaxes; // for SyntaxList, SyntaxExtensions, Syntax, IBinder
using GalriVo.RW.Ifc.Items; // for IfcActorRole

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// Mapper for the IfcActorRole entity.
    /// </summary>
    internal class IfcActorRoleMapper : IfcActorRoleBaseMapper<IfcActorRole, IfcRoleEnum>
    {
        /// <summary>
        /// Sets the value of the Role attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inRole">Value to set.</param>
        protected override void SetRole(IfcActorRole inItem, IfcRoleEnum inRole)
        {
            inItem.Role = inRole;
        }

        /// <summary>
        /// Sets the value of the UserDefinedRole attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inUserDefinedRole">Value to set.</param>
        protected override void SetUserDefinedRole(IfcActorRole inItem, string inUserDefinedRole)
        {
            inItem.UserDefinedRole = inUserDefinedRole;
        }

        /// <summary>
        /// Sets the value of the Description attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inDescription">Value to set.</param>
        protected override void SetDescription(IfcActorRole inItem, string inDescription)
        {
            inItem.Description = inDescription;
        }

        /// <summary>
        /// Gets the value of the Role attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected override IfcRoleEnum GetRole(IfcActorRole inItem)
        {
            return inItem.Role;
        }

        /// <summary>
        /// Gets the value of the UserDefinedRole attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected override string GetUserDefinedRole(IfcActorRole inItem)
        {
            return inItem.UserDefinedRole;
        }

        /// <summary>
        /// Gets the value of the Description attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected override string GetDescription(IfcActorRole inItem)
        {
            return inItem.Description;
        }
    }

    /// <summary>
    /// Base class for entity mappers.
    /// </summary>
    /// <typeparam name="TItem">Type of the item this mapper is for.</typeparam>
    /// <typeparam name="TIfcRoleEnum">Type of the IfcRoleEnum parameter of the IFC Properties.</typeparam>
    public abstract class IfcActorRoleBaseMapper<TItem, TIfcRoleEnum> : ItemMapper<TItem> where TItem : class, new() where TIfcRoleEnum : struct
    {
        /// <summary>
        /// Sets the value of the Role attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inRole">Value to set.</param>
        protected abstract void SetRole(TItem inItem, TIfcRoleEnum inRole);

        /// <summary>
        /// Sets the value of the UserDefinedRole attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inUserDefinedRole">Value to set.</param>
        protected abstract void SetUserDefinedRole(TItem inItem, string inUserDefinedRole);

        /// <summary>
        /// Sets the value of the Description attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inDescription">Value to set.</param>
        protected abstract void SetDescription(TItem inItem, string inDescription);

        /// <summary>
        /// Gets the value of the Role attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected abstract TIfcRoleEnum GetRole(TItem inItem);

        /// <summary>
        /// Gets the value of the UserDefinedRole attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected abstract string GetUserDefinedRole(TItem inItem);

        /// <summary>
        /// Gets the value of the Description attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected abstract string GetDescription(TItem inItem);

        /// <summary>
        /// The single entry is both the keyword this mapper answers to and the one it writes;
        /// GetSyntax returns index 0.
        /// </summary>
        private static readonly string[] syntaxes = new string[] { "IFCACTORROLE" };

        /// <summary>
        /// Gets the syntaxes of the items this mapper can read or write.
        /// </summary>
        /// <returns>Syntaxes of the items this mapper can read or write.</returns>
        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        /// <summary>
        /// Gets the syntax of the specified item.
        /// </summary>
        /// <param name="inItem">Target item.</param>
        /// <returns>Syntax of the specified item.</returns>
        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        /// <summary>
        /// Reads the values from the syntax list into the specified item.
        /// </summary>
        /// <param name="inSyntax">Syntax of the item to read.</param>
        /// <param name="inBinder">Binder to use for binding references.</param>
        /// <param name="inSyntaxList">Syntax list to read the values from.</param>
        /// <param name="inItem">Item to be read.</param>
        /// <param name="ioPos">Position in the syntax list where this item starts.</param>
        /// <param name="inOnlySyntaxData">Flag indicating whether only syntax data should be read.</param>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            // Base attributes are read first, so Role starts at the slot the base leaves in ioPos.
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            // Role is read as a required enumeration, while the two strings after it go through
            // the plain string reader.
            SetRole(inItem, inSyntaxList.Values[ioPos].GetEnumerationValue<TIfcRoleEnum>());
            ioPos++;
            // UserDefinedRole and Description use the plain string getter on read but the optional
            // string form on write, so a round trip relies on the string getter accepting whatever
            // the optional writer produces for a null value.
            SetUserDefinedRole(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
            SetDescription(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
        }

        /// <summary>
        /// Creates syntaxes for the specified item.
        /// </summary>
        /// <param name="writer">Instance writing out the data.</param>
        /// <param name="inItem">Target item.</param>
        /// <returns>Syntaxes of the specified item.</returns>
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var nameSyntax in base.Write(writer, inItem))
                yield return nameSyntax;
            // Order must match Read: Role, then UserDefinedRole, then Description; Role is always
            // written, the two strings may be written as absent.
            yield return writer.GetEnumerationValueSyntax(GetRole(inItem));
            yield return writer.GetOptionalStringSyntax(GetUserDefinedRole(inItem));
            yield return writer.GetOptionalStringSyntax(GetDescription(inItem));
        }
    }
}
