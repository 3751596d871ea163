/*
 * Describes the filter panel for issue types, offering a single Name field with string operators
 * against the "All" action of the "IssueTypes" source. Both constructors use the "FilterIssueType"
 * key. The localized constructor also stores the module localizer for field labels and builds
 * operator labels from the shared localizer.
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
using Pelbefen.Web.Console.Models.HelpDesk.IssueType;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Reports.IssueType
{
    public class IssueTypeFilterVM : FilterVM<IssueTypeVM> {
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
        public IssueTypeFilterVM() :base("FilterIssueType"){
            DataSource = new AjaxDataSource("All","IssueTypes", null, 20);
            
            GenerateOperators();
        }

        /// <summary>
        /// The module localizer goes to the field and the shared one to GenerateOperators. The
        /// parameterless constructor sets neither, leaving localizer null for GetItems.
        /// </summary>
        public IssueTypeFilterVM(IStringLocalizer localizer,IStringLocalizer sharedlocalizer) : base("FilterIssueType"){
            this.localizer = localizer;
            DataSource = new AjaxDataSource("All", "IssueTypes", null, 20);
            GenerateOperators(sharedlocalizer);
        }
        #endregion

        #region Methods

        public override IEnumerable<FilterItem> GetItems()
        {
            // Lazy iteration reads the localizer field at enumeration time; the label comes from
            // the module localizer's "Name" entry.
            yield return new FilterItem("HorizonFilter.Name", localizer["Name"].Value, "string", stringOperators);

        }
        
		/// <summary>
		/// The parameter named localizer hides the field, so everything in this method uses the
		/// argument, which is either the shared localizer or null.
		/// </summary>
		private void GenerateOperators(IStringLocalizer localizer = null) { 
            dateOperators = FilterOperators.GetDateOperators(localizer);
            dropDownOperators = FilterOperators.GetDropDownOperators(localizer);
            bitOperators = FilterOperators.GetBitOperators(localizer);
            stringOperators = FilterOperators.GetStringOperators(localizer);
            numberOperators = FilterOperators.GetNumberOperators(localizer);
            // likeOperators offers one operator, "eq", labelled "Like" from the localizer, or as a
            // literal when no localizer is given.
            likeOperators = new Dictionary<string, string>(){  { "eq", localizer != null ? localizer["Like"].Value : "Like" } };
        }
        #endregion
    }
}
