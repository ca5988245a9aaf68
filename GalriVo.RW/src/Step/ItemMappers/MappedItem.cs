/*
 * Maps a mapped item record: the fields of a named item followed by two references, the
 * representation map and the mapping target. The base class reads those references through binder
 * callbacks in field order and writes them back in that same order. The generic MappedItemMapper
 * binds the item to MappedItem and RepresentationMap of the same two type arguments. The internal
 * non-generic MappedItemMapper fixes those arguments to RepresentationItem and
 * Representation<RepresentationItem, RepresentationContext>.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class MappedItemBaseMapper<TItem, TRepresentationMap, TRepresentationItem>
        : NamedItemMapper<TItem>
        where TItem : class, new()
        where TRepresentationMap : class
        where TRepresentationItem : class
    {
        private static readonly string[] syntaxes = { "MAPPED_ITEM" };

        protected abstract void SetRepresentationMap(TItem inItem, TRepresentationMap inRepresentationMap);
        protected abstract void SetMappingTarget(TItem inItem, TRepresentationItem inMappingTarget);

        protected abstract TRepresentationMap GetRepresentationMap(TItem inItem);
        protected abstract TRepresentationItem GetMappingTarget(TItem inItem);

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        protected override void Read(
            string inSyntax,
            IBinder inBinder,
            SyntaxList inSyntaxList,
            TItem inItem,
            ref int ioPos,
            bool inOnlySyntaxData)
        {
            // The base must leave ioPos on the first field of this record, since the next step
            // reads at ioPos directly.
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // The map reference is cast to TRepresentationMap in the callback, and the store
            // happens when the binder calls it; ioPos moves on right after the BindValue call.
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                delegate(IBinder b, object v, Syntax s)
                {
                    SetRepresentationMap(inItem, b.Cast<TRepresentationMap>(v, s));
                });
            ioPos++;

            // The mapping target comes next and is cast to TRepresentationItem, the item type of
            // the same representation the map uses in the generic mapper.
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                delegate(IBinder b, object v, Syntax s)
                {
                    SetMappingTarget(inItem, b.Cast<TRepresentationItem>(v, s));
                });
            ioPos++;
        }
        protected override System.Collections.Generic.IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (object referencedItem in base.GetReferencedItems(inItem))
            {
                yield return referencedItem;
            }

            yield return GetRepresentationMap(inItem);
            yield return GetMappingTarget(inItem);
        }

        protected override System.Collections.Generic.IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }

            // These are written in the same order Read consumes them, map first and target second;
            // reordering one side alone would shift every later field.
            yield return writer.GetReferenceSyntax(GetRepresentationMap(inItem));
            yield return writer.GetReferenceSyntax(GetMappingTarget(inItem));
        }
    }

    /// <summary>
    /// Non-generic entry point that fixes the type arguments; it adds no members of its own.
    /// </summary>
    internal class MappedItemMapper
        : MappedItemMapper<RepresentationItem, Representation<RepresentationItem, RepresentationContext>>
    {
    }

    /// <summary>
    /// The accessors read and write MappedItem properties one to one, so the base class sees
    /// exactly what the item holds.
    /// </summary>
    public class MappedItemMapper<TRepresentationItem, TRepresentation>
        : MappedItemBaseMapper<
            MappedItem<TRepresentationItem, TRepresentation>,
            RepresentationMap<TRepresentationItem, TRepresentation>,
            TRepresentationItem>
        where TRepresentationItem : class
        where TRepresentation : class
    {
        protected override void SetName(MappedItem<TRepresentationItem, TRepresentation> inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetRepresentationMap(
            MappedItem<TRepresentationItem, TRepresentation> inItem,
            RepresentationMap<TRepresentationItem, TRepresentation> inRepresentationMap)
        {
            inItem.RepresentationMap = inRepresentationMap;
        }

        protected override void SetMappingTarget(
            MappedItem<TRepresentationItem, TRepresentation> inItem,
            TRepresentationItem inMappingTarget)
        {
            inItem.MappingTarget = inMappingTarget;
        }

        protected override string GetName(MappedItem<TRepresentationItem, TRepresentation> inItem)
        {
            return inItem.Name;
        }

        protected override RepresentationMap<TRepresentationItem, TRepresentation> GetRepresentationMap(
            MappedItem<TRepresentationItem, TRepresentation> inItem)
        {
            return inItem.RepresentationMap;
        }

        protected override TRepresentationItem GetMappingTarget(
            MappedItem<TRepresentationItem, TRepresentation> inItem)
        {
            return inItem.MappingTarget;
        }
    }
}
