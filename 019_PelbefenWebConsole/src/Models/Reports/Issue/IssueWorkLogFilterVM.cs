/*
 * Describes the filter panel for issue worklog report data. GetItems yields fixed filter fields
 * for dates, work times, description, worklog type and person, each with a localized label, a
 * value type and an operator set built by GenerateOperators, followed by any attribute items.
 * Initialize fetches all worklog types, maps them to view models and registers them as drop-down
 * tree data under "IssueWorkLogTypes", the name the worklog-type item carries after its prefix.
 * Constructors choose the data source and filter key and build the operators once, labelled by the
 * shared localizer when one is given.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Reports.IssueWorkLogType;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.DTO.HelpDesk.WorklogTypes;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;
using FastReport.Utils;
using NCalc.Handlers;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.HelpDesk.IssueWorkLog;
using Pelbefen.Web.Console.Models.HelpDesk.IssueWorkLogType;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Models.Reports.Issue
{
    public class IssueWorkLogFilterVM : FilterVM<IssueWorkLogVM> {
		#region Fields
        private IStringLocalizer _localizer;
        /// <summary>
        /// Operator maps from FilterOperators, built once per instance by GenerateOperators and
        /// handed to the filter items.
        /// </summary>
        private Dictionary<string, string> DateOperators = null;
        private Dictionary<string, string> TimeOperators = null;
        private Dictionary<string, string> DropDownOperators = null;
        private Dictionary<string, string> DropDownTreeOperators = null;
        private Dictionary<string, string> StringOperators = null;
        private Dictionary<string, string> BitOperators = null;
        private Dictionary<string, string> NumberOperators = null;
        /// <summary>
        /// Holds extra filter items appended after the fixed ones. Initialize creates it empty, and
        /// it must exist before GetItems enumeration reaches the loop.
        /// </summary>
        private List<FilterItem> attributeValueItems;
        #endregion

        #region Constructors
        /// <summary>
        /// Passes no localizer, so GenerateOperators hands null to FilterOperators and _localizer
        /// stays unset.
        /// </summary>
        public IssueWorkLogFilterVM() :base("FilterIssueWorkLog") { 
            DataSource = new AjaxDataSource("AllReportData", "IssueWorkLogs", null, 20);
            
            GenerateOperators();
        }

        /// <summary>
        /// The module localizer labels the filter fields in GetItems, while the shared localizer
        /// only labels the operators.
        /// </summary>
        public IssueWorkLogFilterVM(IStringLocalizer localizer, IStringLocalizer sharedlocalizer, string key = "FilterIssueWorkLogs"): base(key) {
            DataSource = new AjaxDataSource("AllReportData", "IssueWorkLogs", 20) { };
            _localizer = localizer;
            GenerateOperators(sharedlocalizer);         
        }
        #endregion

        #region Methods

        public override async Task Initialize(ApiContext apiContext, IMapper mapper)
        {
            this.attributeValueItems = new List<FilterItem>();

            DropDownTreeItemModelConverter converterType = new DropDownTreeItemModelConverter();

            var workLogTypesDto = await apiContext.WorklogTypes.GetAllAsync();
            var workLogTypes = mapper.Map<List<IssueWorkLogTypeVM>>(workLogTypesDto);

            // The cast to IDropDownTreeItemModel lets the generic converter turn the mapped
            // worklog types into tree items.
            var dropDownTreeItemModelsType = converterType.Convert(workLogTypes.Cast<IDropDownTreeItemModel>().ToList());
            this.DropDoownTreeModels.Add("IssueWorkLogTypes", dropDownTreeItemModelsType);

        }
        private void GenerateOperators(IStringLocalizer localizer = null) {
            DateOperators = FilterOperators.GetDateOperators(localizer);
            TimeOperators = FilterOperators.GetTimeOperators(localizer);
            DropDownOperators = FilterOperators.GetDropDownOperators(localizer);
            DropDownTreeOperators = FilterOperators.GetDropDownTreeOperators(localizer);
            BitOperators = FilterOperators.GetBitOperators(localizer);
            StringOperators = FilterOperators.GetStringOperators(localizer);
            NumberOperators = FilterOperators.GetNumberOperators(localizer);
        }

        /// <summary>
        /// Items are produced lazily, so _localizer is read only when the sequence is enumerated
        /// and must be set by then.
        /// </summary>
        public override IEnumerable<FilterItem> GetItems()
        {
            yield return new FilterItem("HorizonFilter.CreatedAt", _localizer["Created date"].Value, "date", DateOperators);
            yield return new FilterItem("HorizonFilter.WorkDate", _localizer["Date work started"].Value, "date", DateOperators);
            yield return new FilterItem("HorizonFilter.WorkStop", _localizer["End of work date"].Value, "date", DateOperators);
            yield return new FilterItem("HorizonFilter.WorkTime", _localizer["Work time"].Value, "number", NumberOperators);
            yield return new FilterItem("HorizonFilter.WorkTimeToBilling", _localizer["Work time to billing"].Value, "number", NumberOperators);
            yield return new FilterItem("HorizonFilter.Description", _localizer["Description"].Value, "string", StringOperators);         
            // Worklog type and person render through the "Editor" template and use the drop-down
            // tree and drop-down operators respectively.
            yield return new FilterItem("HorizonFilter.IssueWorkLogTypes", _localizer["Worklog type"].Value, "string", DropDownTreeOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.PersonId", _localizer["Person"].Value, "number", DropDownOperators).Template("Editor");
            foreach (var item in attributeValueItems)
            {
                yield return item;
            }
        }
        #endregion
    }
}
