/*
 * Reads and writes a STYLED_ITEM record: after the representation item attributes of the base come
 * an optional list of references to style assignments and a reference to the styled item. An unset
 * style list is kept as null, while a present one is attached to the item and then filled by index
 * through binder callbacks; the item reference is bound the same way. Write emits the list and the
 * item reference in that order, and GetReferencedItems reports the styles, if any, followed by the
 * item.
 */
namespace GalriVo.RW.Step.ItemMappers
{
   #region usages

   using System.Collections.Generic;
   using Base.Extensions;
   using Express.Syntaxes;
   using Express;

   #endregion

   public abstract class StyledItemBaseMapper<TItem, TPresentationStyleAssignment, TRepresentationItem> : RepresentationItemMapper<TItem>
      where TItem : class, new() where TPresentationStyleAssignment : class
      where TRepresentationItem : class
   {
      #region consts, readonly, statics

      private static readonly string[] syntaxes = {"STYLED_ITEM"};

      #endregion

      #region Methods

      #region methods: protected virtual

      protected abstract void SetStyles(TItem inItem, List<TPresentationStyleAssignment> inStyles);
      protected abstract void SetStyle(TItem inItem, int inIndix, TPresentationStyleAssignment inStyle);
      protected abstract void SetItem(TItem inItem, TRepresentationItem inRepresentationItem);

      protected abstract List<TPresentationStyleAssignment> GetStyles(TItem inItem);
      protected abstract TRepresentationItem GetItem(TItem inItem);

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

         // Styles
         bool stylesUnset;
         var styleSyntaxes = inSyntaxList.Values[ioPos].GetOptionalValueList(out stylesUnset);
         // The list takes one slot whether it is set or not, so the item reference is read from
         // the next position in both cases.
         ioPos++;

         // Example: an unset list gives a null Styles and no bindings; a list of two references
         // gives a list created for 2 and callbacks for indexes 0 and 1.
         List<TPresentationStyleAssignment> styles = stylesUnset
            ? null
            : ListExtensions.NewList<TPresentationStyleAssignment>(styleSyntaxes.Values.Count);
         SetStyles(inItem, styles);
         if (!stylesUnset)
         {
            for (int i = 0; i < styleSyntaxes.Values.Count; i++)
            {
               // Each callback captures its own copy of the index instead of the shared loop
               // variable.
               int idx = i;
               inBinder.BindValue(styleSyntaxes.Values[idx],
                  (b, v, s) => SetStyle(inItem, idx, b.Cast<TPresentationStyleAssignment>(v, s)));
            }
         }

         // Item
         inBinder.BindValue(inSyntaxList.Values[ioPos],
            (b, v, s) => SetItem(inItem, b.Cast<TRepresentationItem>(v, s)));
         ioPos++;
      }

      protected override IEnumerable<object> GetReferencedItems(TItem inItem)
      {
         foreach (var item in base.GetReferencedItems(inItem))
            yield return item;

         var styles = GetStyles(inItem);
         // Null styles, left by an unset list on read, are skipped rather than enumerated.
         if (styles != null)
         {
            foreach (var style in styles)
               yield return style;
         }

         yield return GetItem(inItem);
      }

      protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
      {
         foreach (var syntax in base.Write(writer, inItem))
            yield return syntax;

         yield return writer.GetReferenceListSyntax<TPresentationStyleAssignment>(GetStyles(inItem));
         // Item reference after the styles, the order Read consumes them.
         yield return writer.GetReferenceSyntax<TRepresentationItem>(GetItem(inItem));
      }

      #endregion
      #endregion
   }
}
