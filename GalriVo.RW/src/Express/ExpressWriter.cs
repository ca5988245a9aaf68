/*
 * Turns an ExpressFile into ISO-10303-21 text, with a header section of macros followed by a data
 * section of numbered entity instances. GetContents drives the output. For each item, an item
 * mapper from ItemMapperStore builds the item's arguments by calling back into the public
 * Get*Syntax methods, which is how nested values, omitted values and references are encoded.
 * Unless references are inlined, an item's referenced items are written before the item itself, so
 * itemMap already holds their ids when the reference syntax is built. All write paths share one
 * running line length, which is used to wrap data lines at 80 characters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using GalriVo.Base.Comparers;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Express.Tokens;

namespace GalriVo.RW.Express {
  internal abstract class ExpressWriter<TFile> :IExpressWriter
    where TFile : ExpressFile {
    private const Int32 MaxLineLength = 80;
    private readonly TFile file;
    private Int32 currentLineLength;
    /// <summary>
    /// Holds each item that has been given an id, together with that id. Entries are added in the
    /// private GetReferenceSyntax once the item's syntax is built. The map is read to skip items
    /// already written and to resolve references to them.
    /// </summary>
    private readonly Dictionary<Object, Int32> itemMap;
    private readonly Boolean inlineReferences;
    /// <summary>
    /// Starts at 0 and is incremented before it is used, so the first item written gets id 1.
    /// </summary>
    private Int32 nextId;
    private Boolean honorLineLength;

    protected ExpressWriter( TFile inFile, Boolean inInlineReferences ) {
      this.honorLineLength = true;
      this.file = inFile;
      this.itemMap = new Dictionary<Object, Int32>( new ReferenceEqualityComparer<Object>() );
      this.inlineReferences = inInlineReferences;
    }

    public String GetContents() {
      var writer = new StringBuilder();
      // Header lines are written without wrapping; wrapping is switched back on only for the data
      // section.
      this.honorLineLength = false;
      this.WriteDelimitedLine( "ISO-10303-21", writer );
      this.WriteDelimitedLine( "HEADER", writer );
      var headerSyntax = this.file.GetHeaderSyntax();
      foreach( var macro in headerSyntax.Macros )
        this.WriteHeaderMacro( macro, writer );
      this.WriteDelimitedLine( "ENDSEC", writer );
      this.honorLineLength = true;
      this.WriteDelimitedLine( "DATA", writer );
      // An item may already have been written as a dependency of an earlier item. The check skips
      // it here so that no item is written twice. nextId and itemMap are not reset by this method.
      foreach( var item in this.file.Items ) {
        if( this.itemMap.ContainsKey( item ) )
          continue;
        this.WriteItem( item, writer );
      }
      this.WriteDelimitedLine( "ENDSEC", writer );
      this.WriteDelimitedLine( "END-ISO-10303-21", writer );
      return writer.ToString();
    }

    public Syntax GetReferenceSyntax<TItem>( TItem inItem ) where TItem : class {
      return this.GetReferenceSyntax( inItem, this.inlineReferences );
    }

    /// <summary>
    /// With inlining, the referenced item is written in place as its own typed value, built by its
    /// mapper, and itemMap is not touched. Without inlining, the result is a reference to the
    /// item's id. The dictionary indexer throws KeyNotFoundException for any item that has not been
    /// numbered yet, which is why WriteItem writes referenced items first.
    /// </summary>
    public Syntax GetReferenceSyntax<TItem>( TItem inItem, Boolean inInlineReference ) where TItem : class {
      if( inInlineReference ) {
        var itemMapper = ItemMapperStore.Current.GetItemMapperFromItemType( this.file.Format, inItem.GetType() );
        var argumentsList = new SyntaxList( itemMapper.WriteItem( this, inItem ) );
        return new SimpleItemSyntax( itemMapper.GetItemSyntax( inItem ), argumentsList );
      }
      return new EntityInstanceReferenceSyntax( this.itemMap[inItem] );
    }

    public Syntax GetOptionalReferenceSyntax<TItem>( TItem inItem ) where TItem : class {
      if( inItem == null )
        return new OmittedSyntax( OmittedToken.Instance );
      return this.GetReferenceSyntax( inItem );
    }

    /// <summary>
    /// A null item gives AutoSyntax here, where the GetOptional* methods would give OmittedSyntax.
    /// </summary>
    public Syntax GetItemSyntaxOrAuto<TItem>( TItem inItem ) where TItem : class {
      if( inItem != null )
        return this.GetReferenceSyntax( inItem );
      return new AutoSyntax();
    }

    public Syntax GetBooleanSyntax( Boolean inValue ) {
      return new EnumerationValueSyntax( inValue ? "T" : "F" );
    }

    /// <summary>
    /// Maps null to "U", true to "T" and false to "F".
    /// </summary>
    public Syntax GeLogicalSyntax( Boolean? inValue ) {
      return new EnumerationValueSyntax( !inValue.HasValue ? "U" : inValue.Value ? "T" : "F" );
    }

    public Syntax GetRealSyntax( Double inValue ) {
      return new RealSyntax( inValue );
    }

    public Syntax GetOptionalRealSyntax( Double? inValue ) {
      if( !inValue.HasValue )
        return new OmittedSyntax( OmittedToken.Instance );
      return this.GetRealSyntax( inValue.Value );
    }

    public Syntax GetRealListSyntax( IList<Double> inValues ) {
      return new SyntaxList( inValues.Select( e => this.GetRealSyntax( e ) ) );
    }

    /// <summary>
    /// Each inner list becomes its own nested SyntaxList. For example, {{1,2},{3}} gives a list of
    /// two lists holding two reals and one real.
    /// </summary>
    public Syntax GetRealListListSyntax( List<List<Double>> inValues ) {
      var items = new List<Syntax>( inValues.Count );
      for( Int32 i = 0; i < inValues.Count; i++ ) {
        var argumentsList = new SyntaxList( inValues[i].Select( e => this.GetRealSyntax( e ) ) );
        items.Add( argumentsList );
      }
      return new SyntaxList( items );
    }

    public Syntax GetIntegerSyntax( Int32 inValue ) {
      return new IntegerSyntax( inValue );
    }

    public Syntax GetOptionalIntegerSyntax( Int32? inValue ) {
      if( !inValue.HasValue )
        return new OmittedSyntax( OmittedToken.Instance );
      return this.GetIntegerSyntax( inValue.Value );
    }

    public Syntax GetIntegerListSyntax( IList<Int32> inValues ) {
      return new SyntaxList( inValues.Select( e => this.GetIntegerSyntax( e ) ) );
    }

    public Syntax GetIntegerListListSyntax( List<List<Int32>> inValues ) {
      var items = new List<Syntax>( inValues.Count );
      for( Int32 i = 0; i < inValues.Count; i++ ) {
        var argumentsList = new SyntaxList( inValues[i].Select( e => this.GetIntegerSyntax( e ) ) );
        items.Add( argumentsList );
      }
      return new SyntaxList( items );
    }

    /// <summary>
    /// Uses the invariant "s" pattern yyyy-MM-ddTHH:mm:ss, so the output does not depend on the
    /// current culture and has no fractional seconds or offset.
    /// </summary>
    public Syntax GetDateTimeSyntax( DateTime inValue ) {
      return new StringSyntax( inValue.ToString( "s", CultureInfo.InvariantCulture ) );
    }

    public Syntax GetOptionalDateTimeSyntax( DateTime? inValue ) {
      if( !inValue.HasValue )
        return new OmittedSyntax( OmittedToken.Instance );
      return this.GetDateTimeSyntax( inValue.Value );
    }

    public Syntax GetStringSyntax( String inValue ) {
      return new StringSyntax( inValue );
    }

    public Syntax GetOptionalStringSyntax( String inValue ) {
      if( inValue == null )
        return new OmittedSyntax( OmittedToken.Instance );
      return this.GetStringSyntax( inValue );
    }

    public Syntax GetStringListSyntax( IList<String> inValue ) {
      return new SyntaxList( inValue.Select( k => new StringSyntax( k ) ) );
    }

    public Syntax GetOptionalStringListSyntax( IList<String> inValue ) {
      if( inValue == null )
        return new OmittedSyntax( OmittedToken.Instance );
      return this.GetStringListSyntax( inValue );
    }

    /// <summary>
    /// Writes the enum member's name in upper case with the invariant culture, so a member named
    /// Open becomes "OPEN".
    /// </summary>
    public Syntax GetEnumerationValueSyntax<TEnum>( TEnum inValue ) where TEnum : struct {
      return new EnumerationValueSyntax( inValue.ToString().ToUpperInvariant() );
    }

    public Syntax GetOptionalEnumerationValueSyntax<TEnum>( TEnum? inValue ) where TEnum : struct {
      if( !inValue.HasValue )
        return new OmittedSyntax( OmittedToken.Instance );
      return this.GetEnumerationValueSyntax( inValue.Value );
    }

    public Syntax GetReferenceListSyntax<TItem>( IList<TItem> inValues ) where TItem : class {
      return new SyntaxList( inValues.Select( e => this.GetReferenceSyntax( e ) ) );
    }

    public Syntax GetOptionalReferenceListSyntax<TItem>( IList<TItem> inValues ) where TItem : class {
      if( inValues == null )
        return new OmittedSyntax( OmittedToken.Instance );
      return this.GetReferenceListSyntax( inValues );
    }

    private void WriteHeaderMacro( HeaderMacroSyntax macro, StringBuilder builder ) {
      this.WriteText( macro.Name, builder );
      this.WriteTokens( macro.Values.GetTokens(), builder );
      this.WriteToken( StepSemicolonToken.Instance, builder );
      this.WriteNewLine( builder );
    }

    private void WriteItem( Object item, StringBuilder builder ) {
      var itemMapper = ItemMapperStore.Current.GetItemMapperFromItemType( this.file.Format, item.GetType() );
      this.WriteItem( itemMapper, item, builder );
    }

    /// <summary>
    /// Without inlining, every referenced item not yet in itemMap is written first, recursively.
    /// This gives it a smaller id that the reference syntax can look up. For a complex item, the
    /// referenced items are gathered from each embedded part, and embedded parts that have no
    /// mapper for this format are skipped.
    /// </summary>
    private void WriteItem( IItemMapper inItemMapper, Object inItem, StringBuilder builder ) {
      if( !this.inlineReferences ) {
        if( inItemMapper.IsComplex() ) {
          var embeddedItems = inItemMapper.GetEmbeddedItems( inItem ).ToList();
          for( Int32 i = 0; i < embeddedItems.Count; i++ ) {
            var embeddedItem = embeddedItems[i];
            var embeddedItemMapper = ItemMapperStore.Current.GetItemMapperFromItemType( this.file.Format, embeddedItem.GetType() );
            if( embeddedItemMapper == null )
              continue;
            var referencedItems = embeddedItemMapper.GetReferencedItems( embeddedItem );
            foreach( var referencedItem in referencedItems ) {
              if( this.itemMap.ContainsKey( referencedItem ) )
                continue;
              this.WriteItem( referencedItem, builder );
            }
          }
        }
        else {
          var referencedItems = inItemMapper.GetReferencedItems( inItem );
          foreach( var referencedItem in referencedItems ) {
            if( this.itemMap.ContainsKey( referencedItem ) )
              continue;
            this.WriteItem( referencedItem, builder );
          }
        }
      }
      // The id is taken before the syntax is built, and the same value is used both to register
      // the item and for the entity-instance token.
      this.nextId++;
      var syntax = this.GetReferenceSyntax( inItemMapper, inItem, this.nextId );
      this.WriteToken( new IntEntityInstanceToken( this.nextId, this.nextId ), builder );
      this.WriteToken( EqualsToken.Instance, builder );
      this.WriteTokens( syntax.GetTokens(), builder );
      this.WriteToken( StepSemicolonToken.Instance, builder );
      this.WriteNewLine( builder );
    }

    internal void WriteTokens( IEnumerable<Token> tokens, StringBuilder builder ) {
      foreach( var token in tokens )
        this.WriteToken( token, builder );
    }

    private void WriteToken( Token token, StringBuilder builder ) {
      this.WriteText( token.ToString(), builder );
    }

    private void WriteDelimitedLine( String text, StringBuilder builder ) {
      this.WriteText( text, builder );
      this.WriteToken( StepSemicolonToken.Instance, builder );
      this.WriteNewLine( builder );
    }

    /// <summary>
    /// Breaks the line before the text if the text would push the line past 80 characters. For
    /// example, with 75 characters already written, an 8-character token gives 83, so it starts a
    /// new line, and the line length becomes 8. The text itself is never split.
    /// </summary>
    private void WriteText( String text, StringBuilder builder ) {
      if( this.honorLineLength && ( this.currentLineLength + text.Length ) > ExpressWriter<TFile>.MaxLineLength )
        this.WriteNewLine( builder );
      builder.Append( text );
      this.currentLineLength += text.Length;
    }

    private void WriteNewLine( StringBuilder builder ) {
      builder.AppendLine();
      this.currentLineLength = 0;
    }

    /// <summary>
    /// Builds the full instance syntax for an item that is not yet mapped and registers it under
    /// expectedId. A complex item becomes a ComplexItemSyntax of one SimpleItemSyntax per embedded
    /// part that has a mapper. The item is added to itemMap only after its arguments are built, so
    /// those arguments cannot refer to the item itself. An item that is already mapped gets a
    /// reference syntax instead.
    /// </summary>
    private Syntax GetReferenceSyntax( IItemMapper inItemMapper, Object inItem, Int32 expectedId ) {
      if( !this.itemMap.ContainsKey( inItem ) ) {
        if( inItemMapper.IsComplex() ) {
          var list = new List<SimpleItemSyntax>();
          var embeddedItems = inItemMapper.GetEmbeddedItems( inItem ).ToList();
          for( Int32 i = 0; i < embeddedItems.Count; i++ ) {
            var embeddedItem = embeddedItems[i];
            var embeddedItemMapper = ItemMapperStore.Current.GetItemMapperFromItemType(
              this.file.Format,
              embeddedItem.GetType() );

            if( embeddedItemMapper != null ) {
              var arguments = embeddedItemMapper.WriteItem( this, embeddedItem );
              var argumentsList = new SyntaxList( arguments );
              var itemSyntax = new SimpleItemSyntax( embeddedItemMapper.GetItemSyntax( embeddedItem ), argumentsList );
              list.Add( itemSyntax );
            }
          }
          var compoundItemSyntax = new ComplexItemSyntax( list );
          this.itemMap.Add( inItem, expectedId );
          return compoundItemSyntax;
        }
        else {
          var arguments = inItemMapper.WriteItem( this, inItem );
          var argumentsList = new SyntaxList( arguments );
          var itemSyntax = new SimpleItemSyntax( inItemMapper.GetItemSyntax( inItem ), argumentsList );
          this.itemMap.Add( inItem, expectedId );
          return itemSyntax;
        }
      }
      return this.GetReferenceSyntax(inItem);
    }
  }
}
