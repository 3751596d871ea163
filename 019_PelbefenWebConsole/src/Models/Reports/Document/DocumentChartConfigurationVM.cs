/*
 * Supplies the choice lists a document chart report offers: category fields, fields, metric items,
 * comparison conditions and date aggregates. Each list is made of SelectListItem entries whose
 * Text is localized when a localizer is present and falls back to a fixed English literal
 * otherwise. The constructor seeds the metric list with a "Document" entry. Initialize then
 * appends the numeric and decimal document attribute definitions fetched through the API context,
 * so it must complete before GetMetricsItems shows attribute metrics. FromJson rebuilds an
 * instance from stored JSON.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Reports.Document;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Models.Reports.Document
{
    public class DocumentChartConfigurationVM : ChartConfigurationVM
    {
        #region Fields
        private IStringLocalizer _localizer;
        private IStringLocalizer _sharedlocalizer;
        /// <summary>
        /// Metric choices in display order: the fixed "Document" entry first, then one entry per
        /// numeric or decimal attribute, valued by attribute Id.
        /// </summary>
        private List<SelectListItem> metricItemList;
        #endregion

        #region Constructors

        public DocumentChartConfigurationVM(IStringLocalizer localizer, IStringLocalizer sharedlocalizer)
        {
            this._localizer = localizer;
            this._sharedlocalizer = sharedlocalizer;
            metricItemList = new List<SelectListItem>();
            // With a null localizer the null-conditional yields null and ?? supplies the literal;
            // for example, the parameterless constructor gives Text "Document".
            metricItemList.Add(new SelectListItem { Text = _localizer? ["Document"].Value ?? "Document", Value = "Document" });
        }
        public DocumentChartConfigurationVM() : this(null, null) { }

        public async Task Initialize(ApiContext apiContext)
        {
            // Load metric items
            var metrics = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.DocumentManagement, BusinessObjectType.Document);
            // Only Numeric and Decimal attributes qualify as metrics. Each call appends again, so
            // calling Initialize twice lists those attributes twice.
            var filtered = metrics.Where(x =>  x.DataType == AttributeDataType.Numeric || x.DataType == AttributeDataType.Decimal).ToList();
            foreach (var item in filtered)
            {
                metricItemList.Add(new SelectListItem { Text = item.LabelTranslated, Value = item.Id.ToString() });
            }
        }
        #endregion
        #region Methods

        public override IEnumerable<SelectListItem> GetCategoryFileds()
        {
            var results = new List<SelectListItem>();
            results.Add(new SelectListItem { Text = _localizer? ["Document type"].Value ?? "Document type", Value = "DocumentTypeId" });
            results.Add(new SelectListItem { Text = _localizer? ["Related cost centers"].Value ?? "Related cost centers", Value = "CostCenters" });
            results.Add(new SelectListItem { Text = _localizer? ["Contract type"].Value ?? "Contract type", Value = "DocumentContractTypeValue" });
            results.Add(new SelectListItem { Text = _localizer? ["Contract kind"].Value ?? "Contract kind", Value = "DocumentContractKindValue" });

            return results;
        }

        public override IEnumerable<SelectListItem> GetFileds()
        {
            var results = new List<SelectListItem>();
            results.Add(new SelectListItem { Text = _localizer? ["Document type"].Value ?? "Document type", Value = "DocumentTypeId" });
            return results;
        }

        public override IEnumerable<SelectListItem> GetMetricsItems()
        {
            return metricItemList;
        }


        public override IEnumerable<SelectListItem> GetConditions()
        {
            var results = new List<SelectListItem>();
            results.Add(new SelectListItem { Text = _sharedlocalizer? ["GreaterThan"].Value ?? "Greater than", Value = "GreaterThan" });
            results.Add(new SelectListItem { Text = _sharedlocalizer? ["LessThan"].Value ?? "Less than", Value = "LessThan" });
            return results;
        }
        /// <summary>
        /// Document charts offer no date aggregation, so the list returned is always empty.
        /// </summary>
        public override IEnumerable<SelectListItem> GetDateAggregates()
        {
            var results = new List<SelectListItem>();
            return results;
        }

        /// <summary>
        /// Only the module localizer is replaced; _sharedlocalizer is left as it was, so condition
        /// labels keep their current source.
        /// </summary>
        public override void SetLocalizer(IStringLocalizer localizer)
        {
            _localizer = localizer;
        }

        public override IChartConfiguration FromJson(string value)
        {
            // Newtonsoft uses the public parameterless constructor, so the result starts with null
            // localizers and a metric list holding just the "Document" entry. Labels use English
            // literals until SetLocalizer is called.
            var doc =  JsonConvert.DeserializeObject<DocumentChartConfigurationVM>(value);
            return doc;
        }
        #endregion

       

       
    }
    
}
