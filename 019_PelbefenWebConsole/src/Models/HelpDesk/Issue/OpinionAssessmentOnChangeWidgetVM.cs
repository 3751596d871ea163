/*
 * Holds the issue id and form parameters for a widget that shows two grids of related tasks, one
 * for the opinion-on-change category and one for the assessment-on-change category.
 */
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Core.WidgetDefinition.IssueDetailsWidgets;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue;

public class OpinionAssessmentOnChangeWidgetVM : ITitled, IWidgetIsActive
{
    private readonly Guid issueId;

    public OpinionAssessmentOnChangeViewParamsVM Parameters { get; private set; }

    public OpinionAssessmentOnChangeWidgetVM(Guid issueId, OpinionAssessmentOnChangeViewParamsVM @params)
    {
        this.issueId = issueId;
        Parameters = @params;
    }

    public string? Title { get; set; }
    public bool IsActive { get; set; }
    public OpinionAssessmentOnChangeGridVM OpinionOnChangeGrid { get; set; }
    public OpinionAssessmentOnChangeGridVM AssessmentOnChangeGrid { get; set; }

    /// <summary>
    /// Both grid properties stay null until this runs. Each grid is built with its category's form
    /// id from Parameters and is then initialized in turn against the same API context.
    /// </summary>
    public async Task Initialize(ApiContext apiContext)
    {
        OpinionOnChangeGrid = new OpinionAssessmentOnChangeGridVM(issueId, SystemCategoryCode.OpinionOnChange, "OpinionOnChangeGrid", Parameters.OpinionOnChangeFormId);
        await OpinionOnChangeGrid.Initialize(apiContext);

        AssessmentOnChangeGrid = new OpinionAssessmentOnChangeGridVM(issueId, SystemCategoryCode.AssessmentOnChange, "AssessmentOnChangeGrid", Parameters.AssessmentOnChangeFormId);
        await AssessmentOnChangeGrid.Initialize(apiContext);
    }
}
