/*
 * Maps APPLICATION_PROTOCOL_DEFINITION entities to and from item objects. After whatever its
 * parent reads, the abstract base reads four attributes in a fixed order: status, schema name,
 * year and a reference to an application context. Write emits them in that same order, so a
 * written item reads back field for field. The concrete mapper plugs in
 * ApplicationProtocolDefinition and ApplicationContext and only copies values between the item's
 * properties and the abstract accessors.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ApplicationProtocolDefinitionBaseMapper<TItem, TApplicationContext> : ItemMapper<TItem>
        where TItem : class, new()
        where TApplicationContext : class
    {
        private static readonly string[] syntaxes = {"APPLICATION_PROTOCOL_DEFINITION"};

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        /// <summary>
        /// ioPos is a cursor into inSyntaxList.Values shared with the base Read, and each attribute
        /// consumed here advances it by exactly one. For example, if the base leaves ioPos at 1,
        /// status comes from index 1, the schema name from 2, the year from 3 and the application
        /// reference from 4, leaving ioPos at 5.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            SetStatus(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
            SetApplicationInterpretedModelSchemaName(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
            // The year is read as an integer value, matching GetIntegerSyntax in Write.
            SetApplicationProtocolYear(inItem, inSyntaxList.Values[ioPos].GetIntegerValue());
            ioPos++;
            // The application is not set directly: the binder receives the raw value and a
            // callback that casts what it resolves to TApplicationContext. When the item gets its
            // application is therefore up to the binder.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetApplication(inItem, b.Cast<TApplicationContext>(v, s)));
            ioPos++;
        }
        
        /// <summary>
        /// Adds the application after the base's referenced items; it is the only reference this
        /// layer holds.
        /// </summary>
        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var e in base.GetReferencedItems(inItem))
                yield return e;
            yield return GetApplication(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var item in base.Write(writer, inItem))
                yield return item;
            // The order here must mirror Read, since values are matched by position rather than by
            // name.
            yield return writer.GetStringSyntax(GetStatus(inItem));
            yield return writer.GetStringSyntax(GetApplicationInterpretedModelSchemaName(inItem));
            yield return writer.GetIntegerSyntax(GetApplicationProtocolYear(inItem));
            yield return writer.GetReferenceSyntax(GetApplication(inItem));
        }

        protected abstract void SetStatus(TItem inItem, string inStatus);
        
        protected abstract void SetApplicationInterpretedModelSchemaName(TItem inItem, string inApplicationInterpretedModelSchemaName);
        
        protected abstract void SetApplicationProtocolYear(TItem inItem, int inApplicationProtocolYear);
        
        protected abstract void SetApplication(TItem inItem, TApplicationContext inApplication);

        protected abstract string GetStatus(TItem inItem);
        
        protected abstract string GetApplicationInterpretedModelSchemaName(TItem inItem);
        
        protected abstract int GetApplicationProtocolYear(TItem inItem);
        
        protected abstract TApplicationContext GetApplication(TItem inItem);
    }

    /// <summary>
    /// Concrete mapper over ApplicationProtocolDefinition; each override is a plain property copy.
    /// </summary>
    internal class ApplicationProtocolDefinitionMapper : ApplicationProtocolDefinitionBaseMapper<ApplicationProtocolDefinition, ApplicationContext> {
        protected override void SetStatus(ApplicationProtocolDefinition inItem, string inStatus)
        {
            inItem.Status = inStatus;
        }

        protected override void SetApplicationInterpretedModelSchemaName(ApplicationProtocolDefinition inItem, string inApplicationInterpretedModelSchemaName)
        {
            inItem.ApplicationInterpretedModelSchemaName = inApplicationInterpretedModelSchemaName;
        }

        protected override void SetApplicationProtocolYear(ApplicationProtocolDefinition inItem, int inApplicationProtocolYear)
        {
            inItem.ApplicationProtocolYear = inApplicationProtocolYear;
        }

        protected override void SetApplication(ApplicationProtocolDefinition inItem, ApplicationContext inApplication)
        {
            inItem.Application = inApplication;
        }

        protected override string GetStatus(ApplicationProtocolDefinition inItem)
        {
            return inItem.Status;
        }

        protected override string GetApplicationInterpretedModelSchemaName(ApplicationProtocolDefinition inItem)
        {
            return inItem.ApplicationInterpretedModelSchemaName;
        }

        protected override int GetApplicationProtocolYear(ApplicationProtocolDefinition inItem)
        {
            return inItem.ApplicationProtocolYear;
        }

        protected override ApplicationContext GetApplication(ApplicationProtocolDefinition inItem)
        {
            return inItem.Application;
        }
    }
}
