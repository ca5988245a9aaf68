/*
 * Maps KINEMATIC_JOINT entities by reusing the edge mapping from EdgeMapper, and only supplies the
 * entity keyword. KinematicJointMapper fills in the name and edge-end accessors for
 * KinematicJoint, whose ends are KinematicLink.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class KinematicJointBaseMapper<TItem,TVertex> : EdgeMapper<TItem, TVertex>
        where TItem : class, new()
        where TVertex : class
    {
        #region Properties

        private static readonly string[] syntaxes = new[] { "KINEMATIC_JOINT" };

        #endregion

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        /// <summary>
        /// Returns the single keyword, whatever the item holds.
        /// </summary>
        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }
    }
    class KinematicJointMapper : KinematicJointBaseMapper<KinematicJoint, KinematicLink>
    {
        protected override void SetName(KinematicJoint inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetEdgeStart(KinematicJoint inItem, KinematicLink inEdgeStart)
        {
            inItem.EdgeStart = inEdgeStart;
        }

        protected override void SetEdgeEnd(KinematicJoint inItem, KinematicLink inEdgeEnd)
        {
            inItem.EdgeEnd = inEdgeEnd;
        }

        protected override string GetName(KinematicJoint inItem)
        {
            return inItem.Name;
        }

        protected override KinematicLink GetEdgeStart(KinematicJoint inItem)
        {
            // The as cast yields null instead of throwing when the stored end is not a
            // KinematicLink; GetEdgeEnd below works the same way.
            return inItem.EdgeStart as KinematicLink;
        }

        protected override KinematicLink GetEdgeEnd(KinematicJoint inItem)
        {
            return inItem.EdgeEnd as KinematicLink;
        }
    }
}
