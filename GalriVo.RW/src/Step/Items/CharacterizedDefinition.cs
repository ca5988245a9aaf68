/*
 * Lets implementers expose a user name and a user description as strings.
 */
namespace GalriVo.RW.Step.Items
{
    public interface CharacterizedDefinition
    {
        string GetUserName();
        string GetUserDescr();
    }
}
