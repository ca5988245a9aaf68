using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    /// <summary>
    /// Mapper class representing mapping of <see cref="KinematicLink"/> item to text form in STEP-file
    /// </summary>
    class KinematicLinkMapper : KinematicLinkBaseMapper<KinematicLink>
    {
        protected override void SetName(KinematicLink inItem, string inName)
        {
            inItem.Name = inName;
        }
        protected override string GetName(KinematicLink inItem)
        {
            return inItem.Name;
        }
    }
}
