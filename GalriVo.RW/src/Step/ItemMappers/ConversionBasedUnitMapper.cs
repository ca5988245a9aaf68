/*
 * Reads and writes a conversion-based unit record as a sub-item of a NAMED_UNIT, adding two
 * attributes after those the base mapper handles: a name string and a reference to a
 * measure-with-unit conversion factor. The generic base holds the reading and writing order and
 * leaves access to the item's fields to four abstract accessors, which the internal concrete
 * mapper fills in for ConversionBasedUnit, NamedUnit and MeasureWithUnit. Reading walks the syntax
 * value list by a shared position that each attribute advances by one, and writing emits the
 * values in the same order, so the two must stay aligned.
 */
namespace GalriVo.RW.Step.ItemMappers
{
   #region usages

   using System.Collections.Generic;
   using Express.Syntaxes;
   using Express;
   using Items;

   #endregion

   public abstract class ConversionBasedUnitBaseMapper<TItem, TMainItem, TMeasureWithUnit> : SubItemMapper<TItem, TMainItem>
      where TItem : class, new() where TMainItem : class
      where TMeasureWithUnit : class
   {
      #region consts, readonly, statics

      /// <summary>
      /// Single syntax name handled here; GetSyntaxes hands out this array and GetSyntax answers
      /// its first entry whatever the item.
      /// </summary>
      private static readonly string[] syntaxes = {"CONVERSION_BASED_UNIT"};

      #endregion

      #region Methods

      #region methods: protected virtual

      protected abstract void SetName(TItem inItem, string inName);

      protected abstract void SetConversionFactor(TItem inItem, TMeasureWithUnit inConversionFactor);

      protected abstract string GetName(TItem inItem);

      protected abstract TMeasureWithUnit GetConversionFactor(TItem inItem);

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

      #endregion
      #region  [Rigion: Public Methods]   

      // ----------------------------------------------- Public Methods -------------------------------------

      public override string GetMainSyntax(object inItem)
      {
         // The enclosing record name is fixed at NAMED_UNIT, whatever item is passed.
         return "NAMED_UNIT";
      }

      #endregion

      #region methods: protected override

      protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList,
         TItem inItem, ref int ioPos, bool inOnlySyntaxData)
      {
         // The base consumes its attributes first and moves ioPos past them, so the name is read
         // from the next position.
         base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

         // If only syntax we only read data of the current syntax 
         if (inOnlySyntaxData && !string.Equals(inSyntax, syntaxes[0], System.StringComparison.Ordinal))
            return;

         // Example: with inOnlySyntaxData true and inSyntax NAMED_UNIT the method has already
         // returned, so the name and factor are read only for CONVERSION_BASED_UNIT data or when
         // all data is wanted.
         ReadSyntax(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos);
      }

      void ReadSyntax(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem,
         ref int ioPos)
      {
         // Attribute : Name
         SetName(inItem,
            inSyntaxList.Values[ioPos].GetStringValue());
         ioPos++;

         // ConversionFactor
         inBinder.BindValue(inSyntaxList.Values[ioPos],
            (b, v, s) => SetConversionFactor(inItem, b.Cast<TMeasureWithUnit>(v, s)));
         // The factor is a reference, so it is assigned through the callback given to the binder,
         // cast to TMeasureWithUnit there, not set directly; its slot is still passed over now so
         // ioPos ends after both attributes.
         ioPos++;
      }

      protected override IEnumerable<object> GetReferencedItems(TItem inItem)
      {
         foreach (var item in base.GetReferencedItems(inItem))
            yield return item;

         // The conversion factor is listed after the base's referenced items.
         yield return GetConversionFactor(inItem);
      }

      protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
      {
         foreach (var syntax in base.Write(writer, inItem))
            yield return syntax;

         foreach (var syntax in WriteSyntax(writer, inItem))
            yield return syntax;
      }

      protected override IEnumerable<Syntax> WriteSyntax(IExpressWriter writer, TItem inItem)
      {
         // Name first, then the factor reference, the same order ReadSyntax consumes them.
         yield return writer.GetStringSyntax(GetName(inItem));
         yield return writer.GetReferenceSyntax<TMeasureWithUnit>(GetConversionFactor(inItem));
      }

      #endregion
      #endregion
   }


   /// <summary>
   /// Binds the generic mapper to ConversionBasedUnit, mapping the accessors straight to its Name
   /// and ConversionFactor properties.
   /// </summary>
   internal class
      ConversionBasedUnitMapper : ConversionBasedUnitBaseMapper<ConversionBasedUnit, NamedUnit, MeasureWithUnit>
   {
      protected override void SetName(ConversionBasedUnit inItem, string inName)
      {
         inItem.Name = inName;
      }

      protected override void SetConversionFactor(ConversionBasedUnit inItem, MeasureWithUnit inConversionFactor)
      {
         inItem.ConversionFactor = inConversionFactor;
      }

      protected override string GetName(ConversionBasedUnit inItem)
      {
         return inItem.Name;
      }

      protected override MeasureWithUnit GetConversionFactor(ConversionBasedUnit inItem)
      {
         return inItem.ConversionFactor;
      }
   }
}
