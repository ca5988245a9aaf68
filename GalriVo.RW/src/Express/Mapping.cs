/*
 * Holds two layers of item mappers, looked up by syntax name or by item type. One layer holds
 * defaults that Clear leaves in place, and the other holds added mappers that Clear removes. Every
 * lookup checks the added layer first and falls back to the default layer, returning null when
 * neither layer has a match. Syntax names are compared ordinally, so the comparison is
 * case-sensitive.
 */
using System;
using System.Collections.Generic;

namespace GalriVo.RW.Express {
  internal class Mapping {
    private readonly Dictionary<String, IItemMapper> itemMapperFromSyntax;
    private readonly Dictionary<Type, IItemMapper> itemMapperFromItemType;

    /// <summary>
    /// Added mappers; these are the only maps that Clear empties.
    /// </summary>
    private readonly Dictionary<String, IItemMapper> userItemMapperFromSyntax;
    private readonly Dictionary<Type, IItemMapper> userItemMapperFromItemType;

    public Mapping() {
      this.itemMapperFromSyntax = new Dictionary<String, IItemMapper>( StringComparer.Ordinal );
      this.itemMapperFromItemType = new Dictionary<Type, IItemMapper>();
      this.userItemMapperFromSyntax = new Dictionary<String, IItemMapper>( StringComparer.Ordinal );
      this.userItemMapperFromItemType = new Dictionary<Type, IItemMapper>();
    }

    public void Clear() {
      this.userItemMapperFromSyntax.Clear();
      this.userItemMapperFromItemType.Clear();
    }

    public void AddMapper( IItemMapper inItemMapper ) {
      // The first mapper added for a syntax name keeps it, and later duplicates are ignored
      // without error.
      foreach( var syntax in inItemMapper.GetSyntaxes() ) {
        if( !this.userItemMapperFromSyntax.ContainsKey( syntax ) )
          this.userItemMapperFromSyntax.Add( syntax, inItemMapper );
      }
      // When a mapper for this item type is already present, the new mapper is not added to the
      // type map. If the new mapper is not complex, GetMainSyntax(null) is called on it, and the
      // returned value is not used.
      var needsMainSyntax = this.userItemMapperFromItemType.ContainsKey( inItemMapper.GetItemType() );
      if( needsMainSyntax && !inItemMapper.IsComplex() ) {
        inItemMapper.GetMainSyntax( null );
      }
      if( !needsMainSyntax )
        this.userItemMapperFromItemType.Add( inItemMapper.GetItemType(), inItemMapper );
    }

    public IItemMapper GetItemMapperFromSyntax( String inSyntax ) {
      if( this.userItemMapperFromSyntax.TryGetValue( inSyntax, out var itemMapper ) )
        return itemMapper;
      if( this.itemMapperFromSyntax.TryGetValue( inSyntax, out itemMapper ) )
        return itemMapper;
      return null;
    }

    public IItemMapper GetItemMapperFromItemType( Type inItemType ) {
      if( this.userItemMapperFromItemType.TryGetValue( inItemType, out var itemMapper ) )
        return itemMapper;
      if( this.itemMapperFromItemType.TryGetValue( inItemType, out itemMapper ) )
        return itemMapper;
      return null;
    }

    /// <summary>
    /// Unlike AddMapper, a syntax name that is already registered makes Dictionary.Add throw
    /// ArgumentException. For the item type, the first default mapper registered keeps it.
    /// </summary>
    internal void AddDefaultMapper( IItemMapper inItemMapper ) {
      foreach( var syntax in inItemMapper.GetSyntaxes() )
        this.itemMapperFromSyntax.Add( syntax, inItemMapper );
      var needsMainSyntax = this.itemMapperFromItemType.ContainsKey( inItemMapper.GetItemType() );
      if( !needsMainSyntax )
        this.itemMapperFromItemType.Add( inItemMapper.GetItemType(), inItemMapper );
    }
  }
}
