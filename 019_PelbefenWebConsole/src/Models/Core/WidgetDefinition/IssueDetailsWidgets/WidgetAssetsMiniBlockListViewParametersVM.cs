/*
 * Parameters for the assets mini block list panel of issue details. It holds a filter expression
 * saved as JSON and an asset filter model that is built on demand. The string constructor copies
 * FilterExpression and PanelType from the deserialized JSON. Initialize must run before Filter is
 * used, because it creates and loads the filter and then copies the saved expression onto it.
 */
using AutoMapper;
using Flurl;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;

using Pelbefen.Shared.Common;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Reports.CMDB;
using System.Threading.Tasks;

using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition.IssueDetailsWidgets
{

    public class WidgetAssetsMiniBlockListViewParametersVM : WidgetIssueDetailsPanelParametersVM
    {
        public WidgetAssetsMiniBlockListViewParametersVM() : base()
        {
            this.PanelType = IssuePanelType.AssetsMiniBlockList;
        }

        public WidgetAssetsMiniBlockListViewParametersVM(string _parmas) : base()
        {
            WidgetAssetsMiniBlockListViewParametersVM paramsDto =
             JsonConvert.DeserializeObject<WidgetAssetsMiniBlockListViewParametersVM>(_parmas) ;
            this.FilterExpression = paramsDto.FilterExpression;
            // This constructor calls base() rather than this(), so PanelType comes from the JSON.
            // When the key is absent it is AssetsMiniBlockList, which the DTO's own parameterless
            // constructor sets.
            this.PanelType = paramsDto.PanelType;

        }
        [Display(Name = "Data filter")]
        public string? FilterExpression { get; set; }
        public AssetManagementFilterVM? Filter { get; set; }

        public async Task<WidgetAssetsMiniBlockListViewParametersVM> Initialize(IStringLocalizer localizer, IStringLocalizer sharedlocalizer, ApiContext apiContext, IMapper mapper)
        {
            var filterdef = new AssetManagementFilterVM(localizer, sharedlocalizer, "FilterAssetManagement");
            await filterdef.Initialize(apiContext, mapper);
            this.Filter = filterdef;
            Filter.Expression = FilterExpression;
            return this;
        }

    }
}
