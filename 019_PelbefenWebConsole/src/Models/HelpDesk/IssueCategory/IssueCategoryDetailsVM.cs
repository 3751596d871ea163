/*
 * Holds an optional issue category grid model for a details view.
 */
namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCategory;

public class IssueCategoryDetailsVM
{

    public IssueCategoryGridVM? Grid { get; set; }

}
