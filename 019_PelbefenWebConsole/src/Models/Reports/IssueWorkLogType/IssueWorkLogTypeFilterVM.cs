/*
 * Describes the filter panel for issue worklog types, with one worklog-type field that renders
 * through the "Editor" template and offers drop-down operators, against the "GetAllForList" action
 * of the "WorkLogTypes" source. Initialize fetches every worklog type, maps it to
 * IssueWorkLogTypeVM and converts the list into drop-down tree data stored under
 * "IssueWorkLogTypes", the name the field carries after its prefix, so the editor has choices to
 * show. Operator maps are built once at construction.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.DTO.HelpDesk.WorklogTypes;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;
using Newtonsoft.Json;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.HelpDesk.IssueWorkLogType;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Models.Reports.IssueWorkLogType
{
    public class IssueWorkLogTypeFilterVM : FilterVM<IssueWorkLogTypeVM> {
		#region Fields
        private IStringLocalizer localizer;
        private Dictionary<string, string> dateOperators = null;
        private Dictionary<string, string> dropDownOperators = null;
        private Dictionary<string, string> bitOperators = null;
        private Dictionary<string, string> stringOperators = null;
        private Dictionary<string, string> numberOperators = null;
        private Dictionary<string, string> likeOperators = null;
        private List<FilterItem> attributeValueItems;

        #endregion

        #region Constructors
        public IssueWorkLogTypeFilterVM() :base("IssueWorkLogTypeFilter"){
            DataSource = new AjaxDataSource("GetAllForList", "WorkLogTypes", null, 20);
            GenerateOperators();
        }

        /// <summary>
        /// The module localizer labels the field; the shared localizer labels the operators through
        /// GenerateOperators.
        /// </summary>
        public IssueWorkLogTypeFilterVM(IStringLocalizer localizer, IStringLocalizer sharedlocalizer) : base("IssueWorkLogTypeFilter"){
            DataSource = new AjaxDataSource("GetAllForList", "WorkLogTypes", null, 20);
            this.localizer = localizer;
             GenerateOperators(sharedlocalizer);
        }
        #endregion

        #region Methods

        public override IEnumerable<FilterItem> GetItems()
        {
            // Evaluated lazily, so localizer must be set when enumeration starts; the
            // parameterless constructor leaves it null.
            yield return new FilterItem("HorizonFilter.IssueWorkLogTypes", localizer["Issue worklog types"].Value, "string", dropDownOperators).Template("Editor");
        }
        
		/// <summary>
		/// The localizer parameter hides the field of the same name, so operator labels use the
		/// argument, or null when called from the parameterless constructor.
		/// </summary>
		private void GenerateOperators(IStringLocalizer localizer = null)
		{
            dateOperators = FilterOperators.GetDateOperators(localizer);
            dropDownOperators = FilterOperators.GetDropDownOperators(localizer);
            bitOperators = FilterOperators.GetBitOperators(localizer);
            stringOperators = FilterOperators.GetStringOperators(localizer);
            numberOperators = FilterOperators.GetNumberOperators(localizer);
            // A single "eq" operator labelled "Like", taken from the localizer when one is
            // present.
            likeOperators = new Dictionary<string, string>(){  { "eq", localizer != null ? localizer["Like"].Value : "Like" } };
        }

        public override async Task Initialize(ApiContext apiContext, IMapper mapper)
        {
            DropDownTreeItemModelConverter converterType = new DropDownTreeItemModelConverter();

            var workLogTypesDto = await apiContext.WorklogTypes.GetAllAsync();
            var workLogTypes = mapper.Map<List<IssueWorkLogTypeVM>>(workLogTypesDto);

            // The mapped view models are cast to IDropDownTreeItemModel so the converter can build
            // tree items from them.
            var dropDownTreeItemModelsType = converterType.Convert(workLogTypes.Cast<IDropDownTreeItemModel>().ToList());
            this.DropDoownTreeModels.Add("IssueWorkLogTypes", dropDownTreeItemModelsType);

        }

        #endregion
    }
}
