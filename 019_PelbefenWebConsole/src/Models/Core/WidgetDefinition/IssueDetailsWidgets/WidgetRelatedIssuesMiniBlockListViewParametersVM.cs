/*
 * Parameters for the related issues mini block list panel: a saved filter expression, plus an
 * issue filter model that Initialize builds from it. Use the string constructor, then await
 * Initialize before reading Filter, which is null until then.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Reports.Issue;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition.IssueDetailsWidgets
{
    public class WidgetRelatedIssuesMiniBlockListViewParametersVM : WidgetIssueDetailsPanelParametersVM
    {
        [Display(Name = "Data filter")]
        public string FilterExpression { get; set; }
        public IssueFilterVM Filter { get; set; }

        public WidgetRelatedIssuesMiniBlockListViewParametersVM()
        {
            PanelType = IssuePanelType.MiniBlockList;
        }

        /// <summary>
        /// Copies only FilterExpression and PanelType; FilterExpression is null when the JSON has
        /// no such key.
        /// </summary>
        public WidgetRelatedIssuesMiniBlockListViewParametersVM(string _parmas)
        {
            var @params = JsonConvert.DeserializeObject<WidgetRelatedIssuesMiniBlockListViewParametersVM>(_parmas);

            FilterExpression = @params.FilterExpression;
            PanelType = @params.PanelType;
        }

        public async Task<WidgetRelatedIssuesMiniBlockListViewParametersVM> Initialize(
        IStringLocalizer localizer,
        IStringLocalizer sharedlocalizer,
        ApiContext apiContext,
        IMapper mapper)
        {
            // The filter is initialised through the API before Expression is set, then this
            // instance is returned so the call can be chained after construction.
            IssueFilterVM filter = new IssueFilterVM(localizer, sharedlocalizer, false, false, "FilterIssue");
            await filter.Initialize(apiContext, mapper);
            this.Filter = filter;
            Filter.Expression = FilterExpression;
            return this;
        }
    }
}
