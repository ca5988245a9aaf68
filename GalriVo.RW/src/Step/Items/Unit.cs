/*
 * An abstract unit base that adds no state to Item beyond implementing IUnit.
 */
namespace GalriVo.RW.Step.Items
{
    public abstract class Unit : Item, IUnit
    {
        #region Constructors

        protected Unit()
            : base()
        {

        }

        #endregion

    }
}
