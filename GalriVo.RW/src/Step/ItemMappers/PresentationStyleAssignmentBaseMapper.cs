/*
 * Reads and writes a PRESENTATION_STYLE_ASSIGNMENT record, whose own attribute is a list of
 * references to style selections. On read, a list sized from the number of referenced values is
 * attached to the item first, and each entry is then filled by index through a binder callback; on
 * write, the list is emitted as one reference-list value. Concrete subclasses supply the list
 * accessors and the per-index setter.
 */
namespace GalriVo.RW.Step.ItemMappers
{
   #region usings

   using System.Collections.Generic;
   using Base.Extensions;
   using Express.Syntaxes;
   using Express;

   #endregion

   public abstract class
      PresentationStyleAssignmentBaseMapper<TItem, TPresentationStyleSelect> : ItemMapper<TItem>
      where TItem : class, new() where TPresentationStyleSelect : class
   {
      #region consts, readonly, statics

      /// <summary>
      /// The only syntax name this mapper handles.
      /// </summary>
      private static readonly string[] syntaxes = {"PRESENTATION_STYLE_ASSIGNMENT"};

      #endregion

      #region Methods

      #region methods: protected virtual

      protected abstract void SetStyles(TItem inItem, List<TPresentationStyleSelect> inStyles);
      protected abstract void SetStyle(TItem inItem, int inIndix, TPresentationStyleSelect inStyle);

      protected abstract List<TPresentationStyleSelect> GetStyles(TItem inItem);

      #endregion

      #region Methods: protected override

      public override string[] GetSyntaxes()
      {
         return syntaxes;
      }

      protected override string GetSyntax(TItem inItem)
      {
         return syntaxes[0];
      }

      protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList,
         TItem inItem, ref int ioPos, bool inOnlySyntaxData)
      {
         base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

         var styleSyntaxes =
            inSyntaxList.Values[ioPos].GetValueList();
         // The whole list occupies one value slot, so ioPos moves by one whatever the list's
         // length.
         ioPos++;

         List<TPresentationStyleSelect> Styles = ListExtensions.NewList<TPresentationStyleSelect>(styleSyntaxes.Values.Count);
         // The list is attached before any binding so that the index-based SetStyle callbacks
         // write into this same list; for example, three style references give a list created for
         // 3 and callbacks for indexes 0, 1 and 2.
         SetStyles(inItem, Styles);
         for (int i = 0; i < styleSyntaxes.Values.Count; i++)
         {
            // A fresh copy of the loop variable per iteration gives each callback its own index
            // instead of the last value of i.
            int idx = i;
            inBinder.BindValue(styleSyntaxes.Values[idx],
               (b, v, s) => SetStyle(inItem, idx, b.Cast<TPresentationStyleSelect>(v, s)));
         }
      }

      protected override IEnumerable<object> GetReferencedItems(TItem inItem)
      {
         foreach (var item in base.GetReferencedItems(inItem))
            yield return item;

         foreach (var p in GetStyles(inItem))
            yield return p;
      }

      protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
      {
         foreach (var syntax in base.Write(writer, inItem))
            yield return syntax;

         // The styles go out as one list value, matching the single slot Read consumes.
         yield return writer.GetReferenceListSyntax(GetStyles(inItem));
      }

      #endregion
      #endregion
   }
}
