/*
 * Holds the relation type chosen when configuring issue relation contexts, as a nullable number.
 */
namespace Pelbefen.Web.Console.Models.HelpDesk.IssueRelationContext
{
    public class IssueRelationContextConfigurationVM
    {
        public int? SelectedRelationType { get; set; }
    }
}
