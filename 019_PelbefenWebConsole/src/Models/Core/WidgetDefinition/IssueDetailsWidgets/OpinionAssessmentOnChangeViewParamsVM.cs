/*
 * Parameters for the issue details panel that shows the opinion and assessment on a change. An
 * instance is built either empty or from a JSON string whose four values are copied onto it. The
 * parameterless constructor fixes PanelType, and the JSON constructor chains to it, so PanelType
 * stays OpinionAssessmentOnChange whatever the JSON holds.
 */
using Newtonsoft.Json;

using Pelbefen.Shared.Dashboards.Widgets;

using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition.IssueDetailsWidgets
{
    public class OpinionAssessmentOnChangeViewParamsVM : WidgetIssueDetailsPanelParametersVM
    {
        public OpinionAssessmentOnChangeViewParamsVM() : base()
        {
            this.PanelType = IssuePanelType.OpinionAssessmentOnChange;
        }

        public OpinionAssessmentOnChangeViewParamsVM(string @params) : this()
        {
            // Expects JSON text for an object. Keys missing from it keep the property initializers
            // below, so both Show flags default to true and both form ids default to null.
            OpinionAssessmentOnChangeViewParamsVM paramsDto = JsonConvert.DeserializeObject<OpinionAssessmentOnChangeViewParamsVM>(@params);
            this.OpinionOnChangeFormId = paramsDto.OpinionOnChangeFormId;
            this.AssessmentOnChangeFormId = paramsDto.AssessmentOnChangeFormId;
            this.ShowOpinionOnChange = paramsDto.ShowOpinionOnChange;
            this.ShowAssessmentOnChange = paramsDto.ShowAssessmentOnChange;
        }

        [Display(Name = "Opinion on change form")]
        public Guid? OpinionOnChangeFormId { get; set; } = null;
        [Display(Name = "Assessment on change form")]
        public Guid? AssessmentOnChangeFormId { get; set; } = null;

        [Display(Name = "Show opinion on change")]
        public bool ShowOpinionOnChange { get; set; } = true;

        [Display(Name = "Show assessment on change")]
        public bool ShowAssessmentOnChange { get; set; } = true;
    }
}
