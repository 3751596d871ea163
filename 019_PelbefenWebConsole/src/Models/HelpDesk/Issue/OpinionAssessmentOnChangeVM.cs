/*
 * Carries only the title of the opinion and assessment on change view.
 */
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue;

public class OpinionAssessmentOnChangeVM : ITitled
{
    public string? Title { get; set; }
}
