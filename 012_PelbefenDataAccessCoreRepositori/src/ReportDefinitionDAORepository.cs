/*
 * Reads and maintains report definitions stored through Entity Framework Core, and also builds two
 * hardware reports from asset history. The report-definition queries narrow the ReportDefinition
 * set by owner or access level, module, business object, chart type or report type, then pass the
 * query to the inherited GetAllAsync. Several maintenance methods load a definition, edit its
 * DataParameters JSON text and save only when something changed. The hardware reports select "used
 * by" attribute changes on non-license assets and register Kendo filter and sort mappings. They
 * then page and project the rows, attach cost centers from OrganizationPerson in a second query,
 * and count all matches without paging. Everything shares the injected _context, whose
 * UserLanguage picks the translated asset type name.
 */
using System.Linq.Expressions;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Domain.Specifications.UserGroups;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.Reports;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Specifications;
using Pelbefen.Web.DTO.CMDB.Reports;
using Pelbefen.Web.DTO.Reports.ReportDefinition.Queries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// Repository for ReportDefinition domain objects backed by ReportDefinitionEF rows; AutoMapper
    /// is passed to the base class for converting between the two.
    /// </summary>
    public class ReportDefinitionDAORepository : CRUDDAORepository<ReportDefinition, ReportDefinitionEF>
    {
        public ReportDefinitionDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Points the repository at the ReportDefinition set of the context; GetAllForReportType
        /// and the GetAllWithNo...Name queries start from it.
        /// </summary>
        protected override DbSet<ReportDefinitionEF> GetEntityRepository()
        {
            return this._context.ReportDefinition;
        }

        /// <summary>
        /// Returns definitions the user owns plus shared ones whose UserIdentityId is null,
        /// optionally limited to one module; paging and sorting come from request through
        /// GetAllAsync.
        /// </summary>
        public Task<DataAccessResult<ReportDefinition>> GetAllForUserAsync(Guid userId, ChartReportModule? module, GetReportDefinitionListQuery request)
        {
            var query = _context.ReportDefinition
                .Where(x => x.UserIdentityId == userId || x.UserIdentityId == null);
            if (module.HasValue)
            {
                query = query.Where(x => x.Module == module);
            }
            return GetAllAsync(query, request);
        }

        /// <summary>
        /// Visibility here comes from ReportAccessibleSpecification for the given access levels and
        /// user rather than from ownership alone; each optional request value adds one more Where
        /// clause, so unset values leave the query unfiltered on that column.
        /// </summary>
        public Task<DataAccessResult<ReportDefinition>> GetAllForUserAsync(List<ReportDataAccessLevel> accessLevels, Guid userId, ChartReportModule? module, GetReportDefinitionListQuery request)
        {
            IQueryable<ReportDefinitionEF> query = _context.ReportDefinition;
            query = query.Where(new ReportAccessibleSpecification(accessLevels, userId).ToExpression());
            if (module.HasValue)
            {
                query = query.Where(x => x.Module == module);
            }
            // Apply filter (set by dropdown) for business object (who the report is for)
            if (request.BusinessObject.HasValue)
            {
                query = query.Where(x => x.BusinessObject == request.BusinessObject.Value);
            }
            if (request.ChartType.HasValue)
            {
                // Both chart types are compared through their integer values, so only the numeric
                // enum values have to match.
                query = query.Where(x => (int)x.ChartType == (int)request.ChartType.Value);
            }
            return GetAllAsync(query, request);
        }
        /// <summary>
        /// Uses an empty DataQuery, so no paging or extra includes from a caller apply.
        /// </summary>
        public Task<DataAccessResult<ReportDefinition>> GetAllForModuleAsync(ChartReportModule module)
        {
            IQueryable<ReportDefinitionEF> query = _context.ReportDefinition;
            query = query.Where(x => x.Module == module);
            return GetAllAsync(query, new DataQuery());
        }
        
        /// <summary>
        /// Issuance rows are history entries where the asset's "used by" attribute received a
        /// person (NewValueId set); license asset types are excluded.
        /// </summary>
        public async Task<DataAccessResult<HardwareIssuanceReportItemDto>> GetHardwareIssuanceReport(DataQuery dataQuery)
        {
            IQueryable<AssetHistoryEF> assetHistoryQuery = _context.AssetHistory;
            assetHistoryQuery = assetHistoryQuery.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.AssetUsedBy);
            assetHistoryQuery = assetHistoryQuery.Where(x => x.Asset.AssetType.SystemTypeCode != SystemAssetCITypeCode.License);
            assetHistoryQuery = assetHistoryQuery.Where(x => x.NewValueId.HasValue);
            // Registers the member-specific filter and sort providers below and applies them to
            // the request before its Sorts and Filters are used on the query.
            var filterBuilder = new DataFilterBuilder<AssetHistoryEF>();
            filterBuilder = ApplyDataSourceRequestFilter(filterBuilder);
            filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);
            var listQuery = assetHistoryQuery.ApplySorts(dataQuery.DataSourceRequest?.Sorts).
                ApplyFilter(dataQuery.DataSourceRequest?.Filters);
            // Page is treated as 1-based: Page 3 with PageSize 20 skips 40 rows and takes 20, and
            // Page 0 or 1 skips nothing; a missing request or PageSize of 0 returns every matching
            // row.
            if (dataQuery.DataSourceRequest != null && dataQuery.DataSourceRequest.PageSize > 0)
            {
                listQuery = listQuery.Skip(Math.Max(dataQuery.DataSourceRequest.Page - 1, 0) * dataQuery.DataSourceRequest.PageSize).Take(dataQuery.DataSourceRequest.PageSize);
            }
            // The asset type name is taken from the translation entry in the user's language;
            // PersonId, PersonName and IssuanceDate come from the new value and the change
            // timestamp.
            var result = await listQuery.Select(x => new HardwareIssuanceReportItemDto
            {
                AssetId = x.AssetId,
                AssetType = x.Asset.AssetType.Name.Entries.FirstOrDefault(x => (int)x.LanguageCode == (int)_context.UserLanguage)!.Text,
                AssetName = x.Asset.Name,
                AssetSerialNo = x.Asset.SerialNo,
                AssetInventoryNo = x.Asset.InventoryNo,
                PersonId = x.NewValueId!.Value,
                PersonName = x.NewValueText!,
                IssuanceDate = x.ModifiedAt!.Value
            }).ToListAsync();

            // Cost centers are fetched in one extra query for just the persons on this page
            // instead of joining inside the projection.
            var personIds = result.Select(x => x.PersonId).ToList();
            // Empty cost centers are dropped, and a person with several distinct cost centers gets
            // them joined with commas, for example "CC1" and "CC2" become "CC1,CC2".
            var personCostCenterDictionary = (await _context.OrganizationPerson
                .Where(x => x.PersonId.HasValue && personIds.Contains(x.PersonId.Value) && !String.IsNullOrEmpty(x.CostCenter))
                .Select(x => new { PersonId = x.PersonId, CostCenter = x.CostCenter }).Distinct().ToListAsync())
                .GroupBy(x => x.PersonId)
                .Select(g => new { PersonId = g.Key, CostCenters = String.Join(",", g.Select(x => x.CostCenter).Distinct()) })!
                .ToDictionary(x => x.PersonId, x => x.CostCenters);

            // Rows whose person has no cost center keep the DTO's default PersonCostCenter value.
            result.ForEach(x =>
            {
                string costCenter = String.Empty;
                if (personCostCenterDictionary.TryGetValue(x.PersonId, out costCenter))
                {
                    x.PersonCostCenter = costCenter;
                }
            });

            var dataAccessResult = new DataAccessResult<HardwareIssuanceReportItemDto>(result);
            // The total is counted on the unpaged query with the same sorts and filters, so a grid
            // can show, for example, page 2 of 57 matching rows while result holds only one page.
            dataAccessResult.SetTotalCount(
                await assetHistoryQuery.ApplySorts(dataQuery.DataSourceRequest?.Sorts).
                ApplyFilter(dataQuery.DataSourceRequest?.Filters).
                ApplyIncludes(dataQuery.With).
                CountAsync());
            return dataAccessResult;
        }
        
        /// <summary>
        /// Return rows are history entries where the "used by" value was cleared (no new value)
        /// after holding a person, so the person fields come from OldValueId and OldValueText.
        /// </summary>
        public async Task<DataAccessResult<HardwareReturnReportItemDto>> GetHardwareReturnReport(DataQuery dataQuery)
        {
            IQueryable<AssetHistoryEF> assetHistoryQuery = _context.AssetHistory;
            assetHistoryQuery = assetHistoryQuery.Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.AssetUsedBy);
            assetHistoryQuery = assetHistoryQuery.Where(x => x.Asset.AssetType.SystemTypeCode != SystemAssetCITypeCode.License);
            assetHistoryQuery = assetHistoryQuery.Where(x => !x.NewValueId.HasValue && x.OldValueId.HasValue);
            var filterBuilder = new DataFilterBuilder<AssetHistoryEF>();
            filterBuilder = ApplyDataSourceRequestFilter(filterBuilder);
            filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);
            var listQuery = assetHistoryQuery.ApplySorts(dataQuery.DataSourceRequest?.Sorts).
                ApplyFilter(dataQuery.DataSourceRequest?.Filters);
            if (dataQuery.DataSourceRequest != null && dataQuery.DataSourceRequest.PageSize > 0)
            {
                listQuery = listQuery.Skip(Math.Max(dataQuery.DataSourceRequest.Page - 1, 0) * dataQuery.DataSourceRequest.PageSize).Take(dataQuery.DataSourceRequest.PageSize);
            }
            var result = await listQuery.Select(x => new HardwareReturnReportItemDto
            {
                AssetId = x.AssetId,
                AssetType = x.Asset.AssetType.Name.Entries.FirstOrDefault(x => (int)x.LanguageCode == (int)_context.UserLanguage)!.Text,
                AssetName = x.Asset.Name,
                AssetSerialNo = x.Asset.SerialNo,
                AssetInventoryNo = x.Asset.InventoryNo,
                PersonId = x.OldValueId!.Value,
                PersonName = x.OldValueText!,
                ReturnDate = x.ModifiedAt!.Value
            }).ToListAsync();

            // Same cost-center lookup as in the issuance report, keyed by the returning person.
            var personIds = result.Select(x => x.PersonId).ToList();
            var personCostCenterDictionary = (await _context.OrganizationPerson
                .Where(x => x.PersonId.HasValue && personIds.Contains(x.PersonId.Value) && !String.IsNullOrEmpty(x.CostCenter))
                .Select(x => new { PersonId = x.PersonId, CostCenter = x.CostCenter }).Distinct().ToListAsync())
                .GroupBy(x => x.PersonId)
                .Select(g => new { PersonId = g.Key, CostCenters = String.Join(",", g.Select(x => x.CostCenter).Distinct()) })!
                .ToDictionary(x => x.PersonId, x => x.CostCenters);

            result.ForEach(x =>
            {
                string costCenter = String.Empty;
                if (personCostCenterDictionary.TryGetValue(x.PersonId, out costCenter))
                {
                    x.PersonCostCenter = costCenter;
                }
            });

            var dataAccessResult = new DataAccessResult<HardwareReturnReportItemDto>(result);
            dataAccessResult.SetTotalCount(
                await assetHistoryQuery.ApplySorts(dataQuery.DataSourceRequest?.Sorts).
                ApplyFilter(dataQuery.DataSourceRequest?.Filters).
                ApplyIncludes(dataQuery.With).
                CountAsync());
            return dataAccessResult;
        }

        /// <summary>
        /// Translates one Kendo filter on a DTO column into an expression over AssetHistoryEF; text
        /// columns compare upper-cased values so the match ignores case, and an unknown member
        /// yields null.
        /// </summary>
        private Expression<Func<AssetHistoryEF, bool>>? ApplyDataSourceRequestFilter(Kendo.Mvc.FilterDescriptor x)
        {
            var valueText = (x.Value?.ToString() ?? "").ToUpper();
            if (x.Member == "AssetType")
            {
                // For text columns only Contains is matched directly; any other operator becomes a
                // negated Contains.
                if (x.Operator == Kendo.Mvc.FilterOperator.Contains)
                {
                    return y => y.Asset.AssetType.Name.Entries.First(x => (int)x.LanguageCode == (int)_context.UserLanguage).Text.ToUpper().Contains(valueText);
                }
                else
                {
                    return y => !y.Asset.AssetType.Name.Entries.First(x => (int)x.LanguageCode == (int)_context.UserLanguage).Text.ToUpper().Contains(valueText);
                }
            }
            if (x.Member == "AssetName")
            {
                if (x.Operator == Kendo.Mvc.FilterOperator.Contains)
                {
                    return y => y.Asset.Name.ToUpper().Contains(valueText);
                }
                else
                {
                    return y => !y.Asset.Name.ToUpper().Contains(valueText);
                }
            }
            if (x.Member == "AssetSerialNo")
            {
                if (x.Operator == Kendo.Mvc.FilterOperator.Contains)
                {
                    return y => y.Asset.SerialNo.ToUpper().Contains(valueText);
                }
                else
                {
                    return y => !y.Asset.SerialNo.ToUpper().Contains(valueText);
                }
            }
            if (x.Member == "AssetInventoryNo")
            {
                if (x.Operator == Kendo.Mvc.FilterOperator.Contains)
                {
                    return y => y.Asset.InventoryNo.ToUpper().Contains(valueText);
                }
                else
                {
                    return y => !y.Asset.InventoryNo.ToUpper().Contains(valueText);
                }
            }
            // PersonName filters the new value text used by the issuance report, while
            // ReturnPersonName below filters the old value text used by the return report.
            if (x.Member == "PersonName")
            {
                if (x.Operator == Kendo.Mvc.FilterOperator.Contains)
                {
                    return y => y.NewValueText.ToUpper().Contains(valueText);
                }
                else
                {
                    return y => !y.NewValueText.ToUpper().Contains(valueText);
                }
            }
            if (x.Member == "ReturnPersonName")
            {
                if (x.Operator == Kendo.Mvc.FilterOperator.Contains)
                {
                    return y => y.OldValueText.ToUpper().Contains(valueText);
                }
                else
                {
                    return y => !y.OldValueText.ToUpper().Contains(valueText);
                }
            }
            // Date filters compare only the calendar date of ModifiedAt; IsEqualTo keeps that day
            // and any other operator excludes it. The filter value must be a DateTime or the cast
            // throws.
            if (x.Member == "IssuanceDate")
            {
                DateTime valueDate = (DateTime)x.Value;
                if (x.Operator == Kendo.Mvc.FilterOperator.IsEqualTo)
                {
                    return y => y.ModifiedAt.Value.Date == ((DateTime)x.Value).Date;
                }
                else
                {
                    return y => !(y.ModifiedAt.Value.Date == ((DateTime)x.Value).Date);
                }
            }
            if (x.Member == "ReturnDate")
            {
                DateTime valueDate = (DateTime)x.Value;
                if (x.Operator == Kendo.Mvc.FilterOperator.IsEqualTo)
                {
                    return y => y.ModifiedAt.Value.Date == ((DateTime)x.Value).Date;
                }
                else
                {
                    return y => !(y.ModifiedAt.Value.Date == ((DateTime)x.Value).Date);
                }
            }
            return null;
        }

        /// <summary>
        /// Maps a Kendo sort column to the AssetHistoryEF value to order by, returning null for
        /// columns it does not know.
        /// </summary>
        private Expression<Func<AssetHistoryEF, object?>>? ApplyDataSourceRequestSort(Kendo.Mvc.SortDescriptor x)
        {
            if (x.Member == "AssetType")
            {
                return y => y.Asset.AssetType.Name.Entries.First(x => (int)x.LanguageCode == (int)_context.UserLanguage).Text;
            }
            if (x.Member == "AssetName")
            {
                return y => y.Asset.Name;
            }
            if (x.Member == "AssetSerialNo")
            {
                return y => y.Asset.SerialNo;
            }
            if (x.Member == "AssetInventoryNo")
            {
                return y => y.Asset.InventoryNo;
            }
            if (x.Member == "PersonName")
            {
                return y => y.NewValueText;
            }
            if (x.Member == "ReturnPersonName")
            {
                return y => y.OldValueText;
            }
            // Both date columns sort by ModifiedAt, since issuance and return dates are both the
            // time of the history change.
            if (x.Member == "IssuanceDate")
            {
                return y => y.ModifiedAt;
            }
            if (x.Member == "ReturnDate")
            {
                return y => y.ModifiedAt;
            }
            return null;
        }

        /// <summary>
        /// Wires both providers into the builder and returns the same builder instance so callers
        /// can chain BuildAndApply.
        /// </summary>
        private DataFilterBuilder<AssetHistoryEF> ApplyDataSourceRequestFilter(DataFilterBuilder<AssetHistoryEF> filterBuilder)
        {
            filterBuilder.AddFilterProvider(x => ApplyDataSourceRequestFilter(x));
            filterBuilder.AddSortProvider(x => ApplyDataSourceRequestSort(x));
            return filterBuilder;
        }

        /// <summary>
        /// Loads the definition, attaches it to the context, changes its report type and saves
        /// synchronously in the same call.
        /// </summary>
        public async Task UpdateReportDefinitionTypeWithCommitAsync(Guid reportId, Guid reportTypeId)
        {
            var reportDefinition = await _context.ReportDefinition.FirstOrDefaultAsync(x => x.Id == reportId);
            _context.Attach(reportDefinition);
            reportDefinition.ReportDefinitionTypeId = reportTypeId;
            _context.SaveChanges();
        }

        /// <summary>
        /// Called after an issue category moves to a new parent: stored issue-category filters are
        /// adjusted and the change is saved only when the JSON was modified.
        /// </summary>
        public async Task UpdateFilterCategories(Guid reportId, Guid categoryId, Guid? newParentCategoryId, Guid? oldParentCategoryId)
        {
            var reportDefinition = await _context.ReportDefinition.FirstOrDefaultAsync(x => x.Id == reportId);

            // Ažuriraj filtere kategorija problema
            var dataParametersStr = reportDefinition.DataParameters;
            if (UpdateIssueCategoryIds(ref dataParametersStr, categoryId, newParentCategoryId, oldParentCategoryId))
            {
                reportDefinition.DataParameters = dataParametersStr;
                _context.SaveChanges();
            }
        }

        /// <summary>
        /// DataParameters holds a JSON object whose "Filters" property contains a second,
        /// serialized JSON document with a "filters" array; missing or non-array content returns
        /// false without touching the string.
        /// </summary>
        private bool UpdateIssueCategoryIds(ref string dataParametersStr, Guid editedCategoryId, Guid? newParentId, Guid? oldParentId)
        {
            bool hasChanges = false;

            var root = JObject.Parse(dataParametersStr);
            var filtersContainerStr = root["Filters"]?.ToString();
            if (string.IsNullOrEmpty(filtersContainerStr)) return false;

            var filters = JObject.Parse(filtersContainerStr);
            if (filters["filters"] is not JArray filterArray) return false;

            foreach (var filter in filterArray)
            {
                var field = filter["field"]?.ToString();
                // Only filters on the issue category field are edited; their value is an array of
                // objects carrying an "Id".
                if (field == "HorizonFilter.IssueCategoryId")
                {
                    if (filter["value"] is JArray valueArray)
                    {
                        // Ids that do not parse as a Guid are skipped when deciding what to
                        // change, but stay in the array.
                        var ids = valueArray.Select(v => {
                            return Guid.TryParse(v["Id"]?.ToString(), out var guid) ? guid : (Guid?)null;
                        })
                                            .Where(id => id.HasValue)
                                            .Select(id => id.Value)
                                            .ToList();

                        // The three flags describe the move: whether the old parent and the new
                        // parent are selected in this filter, and whether the edited category
                        // itself is.
                        bool removeOld = oldParentId.HasValue && ids.Contains(oldParentId.Value);
                        bool addNew = newParentId.HasValue && ids.Contains(newParentId.Value);
                        bool editedInList = ids.Contains(editedCategoryId);

                        // Ako se desno polje izdvojilo:
                        if (removeOld && !addNew && editedInList)
                        {
                            // Case: old parent selected, new parent not, category selected.
                            // Example: ids [P1, C], C moves from P1 to P2 → C is removed. The loop
                            // runs backwards so RemoveAt does not shift entries that are still to
                            // be checked, and every duplicate of C goes.
                            for (int i = valueArray.Count - 1; i >= 0; i--)
                            {
                                if (Guid.TryParse(valueArray[i]["Id"]?.ToString(), out var guid) && guid == editedCategoryId)
                                {
                                    hasChanges = true;
                                    valueArray.RemoveAt(i);
                                }
                            }
                        }

                        // Ako se desno polje ukljčilo, a bilo je u lijevom:
                        if (addNew && !removeOld && !editedInList)
                        {
                            // Case: new parent selected, old parent not, category absent. Example:
                            // ids [P2], C moves under P2 → {"Id": C} is appended; in every other
                            // combination the array is left as it was.
                            hasChanges = true;
                            var addedValue = new JObject { ["Id"] = editedCategoryId.ToString() };
                            valueArray.Add(addedValue);
                        }

                        // Ažuriraj JSON
                        root["Filters"] = filters.ToString(Formatting.None);
                        dataParametersStr = root.ToString(Formatting.None);
                    }
                }
            }

            return hasChanges;
        }

        /// <summary>
        /// Removes every filter on the agent type field from the nested "Filters" document and
        /// reports whether any was found; it is static and does not touch the database.
        /// </summary>
        internal static bool RemoveAgentTypeIdFilter(ref string dataParametersStr)
        {
            bool hasChanges = false;

            var root = JObject.Parse(dataParametersStr);
            var filtersContainerStr = root["Filters"]?.ToString();
            if (string.IsNullOrEmpty(filtersContainerStr)) return false;

            var filters = JObject.Parse(filtersContainerStr);
            if (filters["filters"] is not JArray filterArray) return false;

            // Walks backwards so removing an entry does not skip the one after it.
            for (int i = filterArray.Count - 1; i >= 0; i--)
            {
                var filter = filterArray[i];
                var field = filter["field"]?.ToString();
                var value = filter["value"]?.ToString();

                if (field == "HorizonFilter.AgentTypeId")
                {
                    filterArray.RemoveAt(i);
                    hasChanges = true;
                }
            }

            // The string is rewritten only when something was removed, using indented JSON from
            // the default ToString, unlike the compact form used for issue categories.
            if (hasChanges)
            {
                filters["filters"] = filterArray;
                root["Filters"] = filters.ToString();
                dataParametersStr = root.ToString();
            }

            return hasChanges;
        }

        /// <summary>
        /// Loads one definition, strips its agent type filters and saves only when a filter was
        /// removed.
        /// </summary>
        public async Task RemoveAgentTypeIdFilter(Guid reportId)
        {
            var reportDefinition = await _context.ReportDefinition.FirstOrDefaultAsync(x => x.Id == reportId);

            var dataParametersStr = reportDefinition.DataParameters;
            if (RemoveAgentTypeIdFilter(ref dataParametersStr))
            {
                reportDefinition.DataParameters = dataParametersStr;
                _context.SaveChanges();
            }
        }

        /// <summary>
        /// Copies a definition as a new row: the report, its name translation and every translation
        /// entry get fresh Ids so AddAsync inserts new records instead of reusing the source keys.
        /// </summary>
        public override async Task<Guid> CloneAsync(Guid id, string? cloneName)
        {
            var entity = await GetAsync(new List<Guid> { id }, new DataQuery());
            var copy = entity.Data[0];

            // Promeni ID da postane novi zapis
            copy.Id = Guid.NewGuid();

            // Takođe promeni ID i vrednost imena
            copy.Name.Id = Guid.NewGuid();
            foreach (var entry in copy.Name.Entries)
            {
                entry.Id = Guid.NewGuid();
                entry.TranslationId = copy.Name.Id;
                // Every language gets the suffix, for example "Sales" becomes "Sales (Copy)".
                entry.Text += " (Copy)";
            }
            // Keeps the foreign key in line with the new translation Id.
            copy.NameId = copy.Name.Id;

            await AddAsync(copy);

            return copy.Id;
        }

        /// <summary>
        /// Same copy as the override, but also assigns an owner; a null userIdentityId makes the
        /// copy a shared report that the first GetAllForUserAsync returns to every user.
        /// </summary>
        public async Task<Guid> CloneAsync(Guid id, string? cloneName, Guid? userIdentityId)
        {
            var entity = await GetAsync(new List<Guid> { id }, new DataQuery());
            var copy = entity.Data[0];

            // Promeni ID da postane novi zapis
            copy.Id = Guid.NewGuid();

            // Takođe promeni ID i vrednost imena
            copy.Name.Id = Guid.NewGuid();
            foreach (var entry in copy.Name.Entries)
            {
                entry.Id = Guid.NewGuid();
                entry.TranslationId = copy.Name.Id;
                entry.Text += " (Copy)";
            }
            copy.NameId = copy.Name.Id;

            copy.UserIdentityId = userIdentityId;

            await AddAsync(copy);

            return copy.Id;
        }

        /// <summary>
        /// Loads the name and its entries explicitly so GetName can pick the text for the user's
        /// language; the report must exist, since Data[0] is read directly.
        /// </summary>
        public async Task<string> GetNameTranslated(Guid id)
        {
            var dataQuery = new DataQuery();
            dataQuery.AddWith(nameof(ReportDefinition.Name));
            dataQuery.AddWith($"{nameof(ReportDefinition.Name)}.Entries");
            var report = await GetAsync(new List<Guid> { id }, dataQuery);
            return report.Data[0].GetName(_context.UserLanguage);
        }

        /// <summary>
        /// Selects definitions by the SystemCode Guid of their report type.
        /// </summary>
        public Task<DataAccessResult<ReportDefinition>> GetAllForReportType(Guid systemCode)
        {
            var query = GetEntityRepository().Where(x => x.ReportDefinitionType.SystemCode == systemCode);
            return GetAllAsync(query, new DataQuery());
        }

        /// <summary>
        /// Returns only Ids and uses AsNoTracking, so no entities are loaded or tracked.
        /// </summary>
        public async Task<List<Guid>> GetAllIdsForReportType(Guid systemCode)
        {
            var list = GetEntityRepository().AsNoTracking().Where(x => x.ReportDefinitionType.SystemCode == systemCode).Select(x => x.Id);
            return await list.ToListAsync();
        }

        /// <summary>
        /// Finds definitions whose name has no Spanish translation entry; the three methods below
        /// do the same for French, Vietnamese and Dutch, all read without tracking.
        /// </summary>
        public async Task<DataAccessResult<ReportDefinition>> GetAllWithNoSpanishName()
        {
            var query = GetEntityRepository().Where(x => !x.Name.Entries.Any(e => (int)e.LanguageCode == (int)LanguageCode.ES_ES)).AsNoTracking();
            return await GetAllAsync(query, new DataQuery());
        }

        public async Task<DataAccessResult<ReportDefinition>> GetAllWithNoFrenchName()
        {
            var query = GetEntityRepository().Where(x => !x.Name.Entries.Any(e => (int)e.LanguageCode == (int)LanguageCode.FR_FR)).AsNoTracking();
            return await GetAllAsync(query, new DataQuery());
        }

        public async Task<DataAccessResult<ReportDefinition>> GetAllWithNoVietnameseName()
        {
            var query = GetEntityRepository().Where(x => !x.Name.Entries.Any(e => (int)e.LanguageCode == (int)LanguageCode.VI_VN)).AsNoTracking();
            return await GetAllAsync(query, new DataQuery());
        }

        public async Task<DataAccessResult<ReportDefinition>> GetAllWithNoDutchName()
        {
            var query = GetEntityRepository().Where(x => !x.Name.Entries.Any(e => (int)e.LanguageCode == (int)LanguageCode.NL_NL)).AsNoTracking();
            return await GetAllAsync(query, new DataQuery());
        }

        /// <summary>
        /// Runs one UPDATE statement directly in the database for the given Ids, without loading
        /// entities, and replaces the exact text "Aggregation":0 in DataParameters. Example: an
        /// aggregate with value 2 turns it into "Aggregation":2, while JSON with a different value
        /// or spacing stays unchanged.
        /// </summary>
        public async Task  SetAggregateField(Aggregate aggregate, params Guid[] ids)
        {
            await _context.ReportDefinition.Where(x => ids.Contains(x.Id)).ExecuteUpdateAsync(x => x.SetProperty(r => r.DataParameters, r => r.DataParameters.Replace("\"Aggregation\":0", $"\"Aggregation\":{(int)aggregate}")));
        }

        /// <summary>
        /// Loads all counter charts as tracked entities, gives any with an empty or missing Icon a
        /// default icon class, and saves all changes in one SaveChangesAsync call.
        /// </summary>
        public async Task SetMissingIconForCounterReports()
        {
            var reports = await _context.ReportDefinition.Where(x => x.ChartType == Pelbefen.Shared.ChartType.Counter).ToListAsync();
            foreach (var report in reports)
            {
                var parameters = JsonConvert.DeserializeObject<ReportDataParameters>(report.DataParameters);
                if (String.IsNullOrEmpty(parameters.Icon))
                {
                    parameters.Icon = "fas fa-user-chart";
                    // DataParameters is re-serialized from ReportDataParameters, so the stored
                    // JSON takes the shape of that class.
                    report.DataParameters = JsonConvert.SerializeObject(parameters);
                }
            }
            await _context.SaveChangesAsync();
        }
    }
}
