/*
 * A reference to a direction provider that adds a reversal flag, settable with or without an
 * undo/redo argument, and an absolute-coordinate direction together with its origin.
 */
namespace GalriVo.Geometry.Providers
{
    using GalriVo.Base.Geometry;

    public interface IDirectionProviderReference : IDirectionProvider, IProviderReference
    {
        IDirectionRefProvider DirectionRefProvider { get; }

        bool IsReversed { get; set; }

        void SetIsReversed(bool inValue, bool inManageUndoRedo);

        void SetIsReversedRaw(bool inValue);

        UnitVector GetAbsoluteDirection(ProvidedDirectionType inDirectionType, out Point outOrigin);
    }
}
