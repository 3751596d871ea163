/*
 * Lists the create, update and remove operations on a CI relation.
 */
namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition
{
    public enum CIRelationAction
    {
        Create,
        Update,
        Remove
    }
}
