/*
 * Supplies the choices for an asset management chart: category and field lists (asset type and
 * asset state), comparison conditions, identifier columns for aggregates and a list of metrics.
 * The metric list starts with a fixed "ASSET" entry from the constructor. Initialize appends one
 * entry for each numeric or decimal asset attribute, so it must be awaited before GetMetricsItems
 * returns the full list, and each further call appends the attributes again. Labels come from a
 * localizer when one is set and fall back to English text otherwise, except in GetAggregates,
 * which has no fallback.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Shared.Common;
using System.Dynamic;
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Models.Reports.CMDB
{
    public class AssetManagementChartConfigurationVM : ChartConfigurationVM
    {
        /// <summary>
        /// Localizer for field, metric and aggregate labels; when it is null the English fallbacks
        /// are used. SetLocalizer replaces only this one.
        /// </summary>
        private IStringLocalizer _localizer;
        /// <summary>
        /// Shared localizer, read only for the condition labels in GetConditions.
        /// </summary>
        private IStringLocalizer _sharedlocalizer;
        /// <summary>
        /// GetMetricsItems returns this same list instance, so entries that Initialize adds later
        /// are visible through a result already handed out.
        /// </summary>
        private List<SelectListItem> metricItemList;
        /// <summary>
        /// Used for deserialization. metricItemList starts with the "ASSET" entry and no
        /// localizer is set.
        /// </summary>
        public AssetManagementChartConfigurationVM() : this(null, null) { }

        public AssetManagementChartConfigurationVM(IStringLocalizer localizer, IStringLocalizer sharedlocalizer)
        {
            _localizer = localizer;
            _sharedlocalizer = sharedlocalizer;
            metricItemList = new List<SelectListItem>();
            metricItemList.Add(new SelectListItem()
            {
                Text = _localizer != null ? _localizer["ASSET"].Value : "ASSET",
                Value = "ASSET",
            });
        }

        public async Task Initialize(ApiContext apiContext)
        {
            // Attribute definitions come from the cached client, filtered to the CMDB module and
            // the asset object type.
            var ciAttributeDefinitionList = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset);
            // Only numeric and decimal attributes can serve as metrics; each entry's value is the
            // string form of the attribute Id, which keeps it apart from the fixed "ASSET" value.
            var filteredMetrics = ciAttributeDefinitionList.Where(x => x.DataType == AttributeDataType.Numeric || x.DataType == AttributeDataType.Decimal).ToList();
            foreach (var item in filteredMetrics)
            {
                metricItemList.Add(new SelectListItem()
                {
                    Text = item.LabelTranslated,
                    Value = item.Id.ToString(),
                });
            }
        }
        /// <summary>
        /// Category and field lists offer the same two asset columns: the value is the column name
        /// and the text is its label.
        /// </summary>
        public override IEnumerable<SelectListItem> GetCategoryFileds()
        {
            var values = new List<SelectListItem>();
            values.Add(new SelectListItem()
            {
                Text = _localizer != null ? _localizer["Asset type"].Value : "Asset type",
                Value = "AssetTypeId",
            });
            values.Add(new SelectListItem()
            {
                Text = _localizer != null ? _localizer["Asset state"].Value : "Asset state",
                Value = "AssetStateId",
            });
            return values;
        }

        public override IEnumerable<SelectListItem> GetFileds()
        {
            var values = new List<SelectListItem>();
            values.Add(new SelectListItem()
            {
                Text = _localizer != null ? _localizer["Asset type"].Value : "Asset type",
                Value = "AssetTypeId",
            });
            values.Add(new SelectListItem()
            {
                Text = _localizer != null ? _localizer["Asset state"].Value : "Asset state",
                Value = "AssetStateId",
            });
            return values;
        }

        public override IEnumerable<SelectListItem> GetMetricsItems()
        {
            return metricItemList;
        }

        /// <summary>
        /// Condition values are fixed identifiers; only the displayed text is localized, and it
        /// uses the shared localizer.
        /// </summary>
        public override IEnumerable<SelectListItem> GetConditions()
        {
            var values = new List<SelectListItem>();
            values.Add(new SelectListItem()
            {
                Text = _sharedlocalizer != null ? _sharedlocalizer["GreaterThan"].Value : "Greater than",
                Value = "GreaterThan",
            });
            values.Add(new SelectListItem()
            {
                Text = _sharedlocalizer != null ? _sharedlocalizer["LessThan"].Value : "Less than",
                Value = "LessThan",
            });
            return values;
        }

        /// <summary>
        /// Returns an empty list, so asset charts offer no date aggregation.
        /// </summary>
        public override IEnumerable<SelectListItem> GetDateAggregates()
        {
            var values = new List<SelectListItem>();
            return values;
        }
        /// <summary>
        /// Replaces only the field localizer; the shared localizer used by GetConditions stays as
        /// it is.
        /// </summary>
        public override void SetLocalizer(IStringLocalizer localizer)
        {
            _localizer = localizer;
        }

        /// <summary>
        /// Returns a new instance built with the parameterless constructor, so it has no localizers
        /// and its metric list holds only the "ASSET" entry.
        /// </summary>
        public override IChartConfiguration FromJson(string value)
        {
            var configuration = JsonConvert.DeserializeObject<AssetManagementChartConfigurationVM>(value);

            return configuration;
        }

        /// <summary>
        /// Yields five identifier columns lazily. It reads the localizer with no fallback, so a
        /// localizer must be set before the result is enumerated.
        /// </summary>
        public override IEnumerable<SelectListItem> GetAggregates()
        {
            yield return new SelectListItem()
            {
                Text = _localizer["Serial number"].Value,
                Value = "SerialNo",
            };
            yield return new SelectListItem()
            {
                Text = _localizer["Inventory number"].Value,
                Value = "InventoryNo",
            };
            yield return new SelectListItem()
            {
                Text = _localizer["Part number"].Value,
                Value = "PartNo",
            };
            yield return new SelectListItem()
            {
                Text = _localizer["IMSI number"].Value,
                Value = "IMSINo",
            };
            yield return new SelectListItem()
            {
                Text = _localizer["IMEI number"].Value,
                Value = "IMEINo",
            };
        }
    }
}
