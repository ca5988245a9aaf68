/*
 * Maps PRODUCT_CONTEXT entities, which extend the application-context element mapping with a
 * discipline type string. Read takes that string from the value after the inherited attributes and
 * Write emits it in the same position, so the two must stay aligned. ProductContextMapper fixes
 * the item to ProductContext and the frame of reference to ApplicationContext. It copies Name,
 * FrameOfReference and DisciplineType between the item's properties and the accessors the base
 * mappers call.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ProductContextBaseMapper<TItem, TApplicationContext> : ApplicationContextElementBaseMapper<TItem, TApplicationContext>
        where TItem : class, new()
        where TApplicationContext : class
    {
        private static readonly string[] syntaxes = {"PRODUCT_CONTEXT"};

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        /// <summary>
        /// base.Read consumes the inherited attributes first and leaves ioPos at the discipline
        /// type; reading it advances the cursor by one.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            SetDisciplineType(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
        }
        
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var item in base.Write(writer, inItem))
                yield return item;
            yield return writer.GetStringSyntax(GetDisciplineType(inItem));
        }

        protected abstract void SetDisciplineType(TItem inItem, string inDisciplineType);

        protected abstract string GetDisciplineType(TItem inItem);
    }
    
    internal class ProductContextMapper : ProductContextBaseMapper<ProductContext, ApplicationContext> {
        protected override void SetName(ProductContext inItem, string inName)
        {
            inItem.Name = inName;
        }

        /// <summary>
        /// The frame of reference is typed by the TApplicationContext argument, here
        /// ApplicationContext, so whatever value the base mapper passes in is stored unchanged.
        /// </summary>
        protected override void SetFrameOfReference(ProductContext inItem, ApplicationContext inFrameOfReference)
        {
            inItem.FrameOfReference = inFrameOfReference;
        }

        protected override void SetDisciplineType(ProductContext inItem, string inDisciplineType)
        {
            inItem.DisciplineType = inDisciplineType;
        }

        protected override string GetName(ProductContext inItem)
        {
            return inItem.Name;
        }
        
        protected override ApplicationContext GetFrameOfReference(ProductContext inItem)
        {
            return inItem.FrameOfReference;
        }

        protected override string GetDisciplineType(ProductContext inItem)
        {
            return inItem.DisciplineType;
        }
    }
}
