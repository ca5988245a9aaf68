using System; // for Action<T>
using System.Collections.Generic; // for IEnumerable<T>
using GalriVo.RW.Express; // for IExpressWriter
using GalriVo.RW.Express.Syntaxes; // for SyntaxList, SyntaxExtensions, Syntax, IBinder
using GalriVo.RW.Ifc.Items; // for IfcOwnerHistory

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// Mapper for the IfcOwnerHistory entity.
    /// </summary>
    internal class IfcOwnerHistoryMapper : IfcOwnerHistoryBaseMapper<IfcOwnerHistory, IfcPersonAndOrganization, IfcApplication, IfcStateEnum, IfcChangeActionEnum>
    {
        /// <summary>
        /// Sets the value of the OwningUser attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inOwningUser">Value to set.</param>
        protected override void SetOwningUser(IfcOwnerHistory inItem, IfcPersonAndOrganization inOwningUser)
        {
            inItem.OwningUser = inOwningUser;
        }

        /// <summary>
        /// Sets the value of the OwningApplication attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inOwningApplication">Value to set.</param>
        protected override void SetOwningApplication(IfcOwnerHistory inItem, IfcApplication inOwningApplication)
        {
            inItem.OwningApplication = inOwningApplication;
        }

        /// <summary>
        /// Sets the value of the State attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inState">Value to set.</param>
        protected override void SetState(IfcOwnerHistory inItem, IfcStateEnum? inState)
        {
            inItem.State = inState;
        }

        /// <summary>
        /// Sets the value of the ChangeAction attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inChangeAction">Value to set.</param>
        protected override void SetChangeAction(IfcOwnerHistory inItem, IfcChangeActionEnum? inChangeAction)
        {
            inItem.ChangeAction = inChangeAction;
        }

        /// <summary>
        /// Sets the value of the LastModifiedDate attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inLastModifiedDate">Value to set.</param>
        protected override void SetLastModifiedDate(IfcOwnerHistory inItem, int? inLastModifiedDate)
        {
            inItem.LastModifiedDate = inLastModifiedDate;
        }

        /// <summary>
        /// Sets the value of the LastModifyingUser attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inLastModifyingUser">Value to set.</param>
        protected override void SetLastModifyingUser(IfcOwnerHistory inItem, IfcPersonAndOrganization inLastModifyingUser)
        {
            inItem.LastModifyingUser = inLastModifyingUser;
        }

        /// <summary>
        /// Sets the value of the LastModifyingApplication attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inLastModifyingApplication">Value to set.</param>
        protected override void SetLastModifyingApplication(IfcOwnerHistory inItem, IfcApplication inLastModifyingApplication)
        {
            inItem.LastModifyingApplication = inLastModifyingApplication;
        }

        /// <summary>
        /// Sets the value of the CreationDate attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inCreationDate">Value to set.</param>
        protected override void SetCreationDate(IfcOwnerHistory inItem, int inCreationDate)
        {
            inItem.CreationDate = inCreationDate;
        }

        /// <summary>
        /// Gets the value of the OwningUser attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected override IfcPersonAndOrganization GetOwningUser(IfcOwnerHistory inItem)
        {
            return inItem.OwningUser;
        }

        /// <summary>
        /// Gets the value of the OwningApplication attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected override IfcApplication GetOwningApplication(IfcOwnerHistory inItem)
        {
            return inItem.OwningApplication;
        }

        /// <summary>
        /// Gets the value of the State attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected override IfcStateEnum? GetState(IfcOwnerHistory inItem)
        {
            return inItem.State;
        }

        /// <summary>
        /// Gets the value of the ChangeAction attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected override IfcChangeActionEnum? GetChangeAction(IfcOwnerHistory inItem)
        {
            return inItem.ChangeAction;
        }

        /// <summary>
        /// Gets the value of the LastModifiedDate attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected override int? GetLastModifiedDate(IfcOwnerHistory inItem)
        {
            return inItem.LastModifiedDate;
        }

        /// <summary>
        /// Gets the value of the LastModifyingUser attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected override IfcPersonAndOrganization GetLastModifyingUser(IfcOwnerHistory inItem)
        {
            return inItem.LastModifyingUser;
        }

        /// <summary>
        /// Gets the value of the LastModifyingApplication attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected override IfcApplication GetLastModifyingApplication(IfcOwnerHistory inItem)
        {
            return inItem.LastModifyingApplication;
        }

        /// <summary>
        /// Gets the value of the CreationDate attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected override int GetCreationDate(IfcOwnerHistory inItem)
        {
            return inItem.CreationDate;
        }
    }

    /// <summary>
    /// Base class for entity mappers.
    /// </summary>
    /// <typeparam name="TItem">Type of the item this mapper is for.</typeparam>
    /// <typeparam name="TIfcPersonAndOrganization">Type of the IfcPersonAndOrganization parameter of the IFC Properties.</typeparam>
    /// <typeparam name="TIfcApplication">Type of the IfcApplication parameter of the IFC Properties.</typeparam>
    /// <typeparam name="TIfcStateEnum">Type of the IfcStateEnum parameter of the IFC Properties.</typeparam>
    /// <typeparam name="TIfcChangeActionEnum">Type of the IfcChangeActionEnum parameter of the IFC Properties.</typeparam>
    public abstract class IfcOwnerHistoryBaseMapper<TItem, TIfcPersonAndOrganization, TIfcApplication, TIfcStateEnum, TIfcChangeActionEnum> : ItemMapper<TItem> where TItem : class, new() where TIfcPersonAndOrganization : class where TIfcApplication : class where TIfcStateEnum : struct where TIfcChangeActionEnum : struct
    {
        /// <summary>
        /// Sets the value of the OwningUser attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inOwningUser">Value to set.</param>
        protected abstract void SetOwningUser(TItem inItem, TIfcPersonAndOrganization inOwningUser);

        /// <summary>
        /// Sets the value of the OwningApplication attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inOwningApplication">Value to set.</param>
        protected abstract void SetOwningApplication(TItem inItem, TIfcApplication inOwningApplication);

        /// <summary>
        /// Sets the value of the State attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inState">Value to set.</param>
        protected abstract void SetState(TItem inItem, TIfcStateEnum? inState);

        /// <summary>
        /// Sets the value of the ChangeAction attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inChangeAction">Value to set.</param>
        protected abstract void SetChangeAction(TItem inItem, TIfcChangeActionEnum? inChangeAction);

        /// <summary>
        /// Sets the value of the LastModifiedDate attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inLastModifiedDate">Value to set.</param>
        protected abstract void SetLastModifiedDate(TItem inItem, int? inLastModifiedDate);

        /// <summary>
        /// Sets the value of the LastModifyingUser attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inLastModifyingUser">Value to set.</param>
        protected abstract void SetLastModifyingUser(TItem inItem, TIfcPersonAndOrganization inLastModifyingUser);

        /// <summary>
        /// Sets the value of the LastModifyingApplication attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inLastModifyingApplication">Value to set.</param>
        protected abstract void SetLastModifyingApplication(TItem inItem, TIfcApplication inLastModifyingApplication);

        /// <summary>
        /// Sets the value of the CreationDate attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inCreationDate">Value to set.</param>
        protected abstract void SetCreationDate(TItem inItem, int inCreationDate);

        /// <summary>
        /// Gets the value of the OwningUser attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected abstract TIfcPersonAndOrganization GetOwningUser(TItem inItem);

        /// <summary>
        /// Gets the value of the OwningApplication attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected abstract TIfcApplication GetOwningApplication(TItem inItem);

        /// <summary>
        /// Gets the value of the State attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected abstract TIfcStateEnum? GetState(TItem inItem);

        /// <summary>
        /// Gets the value of the ChangeAction attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected abstract TIfcChangeActionEnum? GetChangeAction(TItem inItem);

        /// <summary>
        /// Gets the value of the LastModifiedDate attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected abstract int? GetLastModifiedDate(TItem inItem);

        /// <summary>
        /// Gets the value of the LastModifyingUser attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected abstract TIfcPersonAndOrganization GetLastModifyingUser(TItem inItem);

        /// <summary>
        /// Gets the value of the LastModifyingApplication attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected abstract TIfcApplication GetLastModifyingApplication(TItem inItem);

        /// <summary>
        /// Gets the value of the CreationDate attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected abstract int GetCreationDate(TItem inItem);

        /// <summary>
        /// The single entry is both the keyword this mapper answers to and the one it writes;
        /// GetSyntax returns index 0.
        /// </summary>
        private static readonly string[] syntaxes = new string[] { "IFCOWNERHISTORY" };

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
            // Base attributes are read first so the eight attributes below start at the slot the
            // base leaves in ioPos.
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            // The four references (OwningUser, OwningApplication, LastModifyingUser,
            // LastModifyingApplication) are bound through the binder, so their setters run only
            // when the targets resolve and may run after Read returns; the lambdas capture inItem,
            // not ioPos.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetOwningUser(inItem, b.Cast<TIfcPersonAndOrganization>(v, s)));
            ioPos++;
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetOwningApplication(inItem, b.Cast<TIfcApplication>(v, s)));
            ioPos++;
            // State and ChangeAction are optional enumerations, so an absent value becomes null
            // instead of a default enum member.
            SetState(inItem, inSyntaxList.Values[ioPos].GetOptionalEnumerationValue<TIfcStateEnum>());
            ioPos++;
            SetChangeAction(inItem, inSyntaxList.Values[ioPos].GetOptionalEnumerationValue<TIfcChangeActionEnum>());
            ioPos++;
            // LastModifiedDate is an optional integer and may be null, while CreationDate at the
            // end is required and read with the plain integer getter.
            SetLastModifiedDate(inItem, inSyntaxList.Values[ioPos].GetOptionalIntegerValue());
            ioPos++;
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetLastModifyingUser(inItem, b.Cast<TIfcPersonAndOrganization>(v, s)));
            ioPos++;
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetLastModifyingApplication(inItem, b.Cast<TIfcApplication>(v, s)));
            ioPos++;
            // After this increment ioPos sits one past CreationDate, the eighth attribute of this
            // entity.
            SetCreationDate(inItem, inSyntaxList.Values[ioPos].GetIntegerValue());
            ioPos++;
        }

        /// <summary>
        /// Gets items that are directly referenced from the specified item.
        /// </summary>
        /// <param name="inItem">Target item.</param>
        /// <returns>Referenced items.</returns>
        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            // All four references are yielded, including the two optional ones, so the sequence
            // can contain null when LastModifyingUser or LastModifyingApplication is unset.
            foreach (var referencedItem in base.GetReferencedItems(inItem))
                yield return referencedItem;
            yield return GetOwningUser(inItem);
            yield return GetOwningApplication(inItem);
            yield return GetLastModifyingUser(inItem);
            yield return GetLastModifyingApplication(inItem);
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
            // Order must match Read slot for slot. OwningUser and OwningApplication use the
            // required reference form, while the last-modifying pair use the optional form, so
            // only the latter may be written as absent.
            yield return writer.GetReferenceSyntax(GetOwningUser(inItem));
            yield return writer.GetReferenceSyntax(GetOwningApplication(inItem));
            // The nullable State, ChangeAction and LastModifiedDate use the optional writers so
            // null round-trips to null on read.
            yield return writer.GetOptionalEnumerationValueSyntax(GetState(inItem));
            yield return writer.GetOptionalEnumerationValueSyntax(GetChangeAction(inItem));
            yield return writer.GetOptionalIntegerSyntax(GetLastModifiedDate(inItem));
            yield return writer.GetOptionalReferenceSyntax(GetLastModifyingUser(inItem));
            yield return writer.GetOptionalReferenceSyntax(GetLastModifyingApplication(inItem));
            // CreationDate is written with the required integer form, so it is always emitted,
            // zero included.
            yield return writer.GetIntegerSyntax(GetCreationDate(inItem));
        }
    }
}
