// Ignore Spelling: App

using AutoMapper;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.ReportDatas;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.AssetCIType;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.Reports.ReportData;
using System.Linq.Dynamic.Core;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
    {
        public async Task<Asset> GetAssetBySerialNo(string serialNo)
        {
            // Appending "" turns null into an empty string, so a null serialNo matches assets with
            // a null or empty serial. ToUpper makes the match case-insensitive. Only the first
            // match is returned, or null.
            var query = _context.Asset.Where(x => (x.SerialNo + "").ToUpper() == (serialNo + "").ToUpper());
            var result = await GetAllAsync(query, new DataQuery());

            return result.Data?.FirstOrDefault();
        }

        public async Task<Asset> GetAssetWithAttributesByExternalKey(string externalKey)
        {
            // AttributeValues are included so the attributes are loaded together with the asset.
            // Matching follows the same null/case rules as the serial lookup.
            var query = _context.Asset.Where(x => (x.ExternalKey + "").ToUpper() == (externalKey + "").ToUpper());

            query = query.Include(x => x.AttributeValues);

            var result = await GetAllAsync(query, new DataQuery());

            return result.Data?.FirstOrDefault();
        }

        public async Task<Asset> GetAssetByIdExcludedLiquidated(Guid id)
        {
            // The ExcludedLiquidated lookups skip any asset that has a LiquidatedDate.
            var query = _context.Asset.Where(x => x.Id == id && !x.LiquidatedDate.HasValue);
            var result = await GetAllAsync(query, new DataQuery());

            return result.Data?.FirstOrDefault();
        }
        public async Task<Asset> GetAssetByAgentIdExcludedLiquidated(Guid agentId)
        {
            var query = _context.Asset.Where(x => x.AgentId == agentId && !x.LiquidatedDate.HasValue);
            var result = await GetAllAsync(query, new DataQuery());

            return result.Data?.FirstOrDefault();
        }
        public async Task<Asset> GetAssetBySerialNoExcludedLiquidated(string serialNo)
        {
            // Same null-as-empty and case-insensitive matching as GetAssetBySerialNo, restricted
            // to assets with no LiquidatedDate.
            var query = _context.Asset.Where(x => (x.SerialNo + "").ToUpper() == (serialNo + "").ToUpper() && !x.LiquidatedDate.HasValue);
            var result = await GetAllAsync(query, new DataQuery());

            return result.Data?.FirstOrDefault();
        }
        public async Task<Asset> GetAssetByInventoryNoExcludedLiquidated(string inventoryNo)
        {
            var query = _context.Asset.Where(x => (x.InventoryNo + "").ToUpper() == (inventoryNo + "").ToUpper() && !x.LiquidatedDate.HasValue);
            var result = await GetAllAsync(query, new DataQuery());

            return result.Data?.FirstOrDefault();
        }
        public async Task<Asset> GetAssetByNameExcludedLiquidated(string name)
        {
            var query = _context.Asset.Where(x => (x.Name + "").ToUpper() == (name + "").ToUpper() && !x.LiquidatedDate.HasValue);
            var result = await GetAllAsync(query, new DataQuery());

            return result.Data?.FirstOrDefault();
        }
        public async Task<Asset> GetAssetByDNSNameExcludedLiquidated(string dnsName)
        {
            var query = _context.Asset.Where(x => (x.DNSName + "").ToUpper() == (dnsName + "").ToUpper() && !x.LiquidatedDate.HasValue);
            var result = await GetAllAsync(query, new DataQuery());

            return result.Data?.FirstOrDefault();
        }
        public async Task<Asset> GetAssetByIPv4AddressExcludedLiquidated(string ipv4Address)
        {
            var query = _context.Asset.Where(x => (x.IPv4Address + "").ToUpper() == (ipv4Address + "").ToUpper() && !x.LiquidatedDate.HasValue);
            var result = await GetAllAsync(query, new DataQuery());

            return result.Data?.FirstOrDefault();
        }

        public async Task<Asset> GetAssetByMacAddressExcludedLiquidated(string macAddress)
        {
            var query = _context.Asset.Where(x => (x.MacAddress + "").ToUpper() == (macAddress + "").ToUpper() && !x.LiquidatedDate.HasValue);
            var result = await GetAllAsync(query, new DataQuery());

            return result.Data?.FirstOrDefault();
        }
        public async Task<Asset> GetAssetByExternalKeyExcludedLiquidated(string externalKey)
        {
            var query = _context.Asset.Where(x => (x.ExternalKey + "").ToUpper() == (externalKey + "").ToUpper() && !x.LiquidatedDate.HasValue);
            var result = await GetAllAsync(query, new DataQuery());

            return result.Data?.FirstOrDefault();
        }
        public async Task<Asset> GetAssetByProgetDeviceIdExcludedLiquidated(string progetDeviceId)
        {
            var query = _context.Asset.Where(x => (x.ProgetDeviceId + "").ToUpper() == (progetDeviceId + "").ToUpper() && !x.LiquidatedDate.HasValue);
            var result = await GetAllAsync(query, new DataQuery());

            return result.Data?.FirstOrDefault();
        }

        public async Task<DataAccessResult<Asset>> GetAsNoTrackingAsync(Guid id)
        {
            var query = GetEntityRepository();

            // AsNoTracking returns entities the context does not track, so changes to them are not
            // saved by SaveChanges.
            var result = await GetAsync(query.AsNoTracking(), id, new DataQuery());

            return result;
        }

        public async Task<DataAccessResult<Asset>> GetAsNoTrackingAsync(List<Guid> ids)
        {
            var query = GetEntityRepository();

            var result = await GetAsync(query.AsNoTracking(), ids, new DataQuery());

            return result;
        }
        public async Task<DataAccessResult<Asset>> GetAsNoTrackingAsync(List<Guid> ids, DataQuery dataQuery)
        {
            var query = GetEntityRepository();

            // Includes requested in dataQuery are applied before tracking is switched off.
            query = ApplyWith(query, dataQuery);

            var result = await GetAsync(query.AsNoTracking(), ids, dataQuery);

            return result;
        }
        public async Task<LocationStructure> GetAssetLocationStructureAsync(Guid id)
        {
            // Assets without a location, or unknown ids, give null instead of throwing.
            var list = await _context.Asset
                .Where(x => x.Id == id && x.LocationStructureId != null)
                .Select(x => new LocationStructure { Id = x.LocationStructure.Id, Name = x.LocationStructure.Name })
                .ToListAsync();
            var result = list.FirstOrDefault();
            return result;
        }

        /// <summary>
        /// Returns the CIType id of the asset with its name
        /// </summary>
        public async Task<AssetCITypeWithNameDto> GetAssetCITypeIdWithName(Guid assetId)
        {
            // Only the first linked CI type is used. When there is none, an empty DTO is returned
            // rather than null.
            var ciTypes = await _context.AssetCIType.Where(x => x.AssetId == assetId && x.CITypeId != null).ToListAsync();

            if (ciTypes != null && ciTypes.Count > 0)
            {
                return new AssetCITypeWithNameDto
                {
                    CITypeId = ciTypes[0].CITypeId,
                    Name = _context.CIType.Where(x => x.Id == ciTypes[0].CITypeId).Select(x => x.Name).FirstOrDefault()
                };
            }
            else
            {
                return new AssetCITypeWithNameDto
                {
                };
            }
        }
        public async Task<OrganizationalStructure> GetAssetOrganizationalStructureAsync(Guid id)
        {
            var list = await _context.Asset
                .Where(x => x.Id == id && x.OrganizationalStructureId != null)
                .Select(x => new OrganizationalStructure { Id = x.OrganizationalStructure.Id, Name = x.OrganizationalStructure.Name })
                .ToListAsync();
            var result = list.FirstOrDefault();
            return result;
        }

        public async Task<DataAccessResult<Asset>> GetAllAsync(List<Guid> ids, DataQuery dataQuery)
        {
            var query = GetEntityRepository();

            // An empty ids list matches no assets.
            query = query.Where(x => ids.Contains(x.Id));

            query = ApplyWith(query, dataQuery);

            var result = await GetAllAsync(query, dataQuery);

            return result;
        }

        /// <summary>
        /// Maps each asset to the ids in assetIds found in its OldUsedByHistoryTransition entries.
        /// Assets with no such entries are left out.
        /// </summary>
        public async Task<Dictionary<Guid, List<Guid>>> GetAllAssetssGroupedByOldUsedBy(List<Guid> assetIds)
        {
            var assets = await _context
                .Asset
                .Where(a => a.OldUsedByHistoryTransition.Any(x => assetIds.Contains(x.AssetId)))
                .Select(a => new { a.Id, Items = a.OldUsedByHistoryTransition.Where(x => assetIds.Contains(x.AssetId)).Select(x => x.AssetId).ToList() })
                .ToListAsync();

            var result = assets.ToDictionary(x => x.Id, v => v.Items);

            return result;
        }

        public async Task<DataAccessResult<Asset>> GetAllRelatedToDocumentsAsync(List<Guid> ids, DataQuery dataQuery)
        {
            var query = GetEntityRepository();
            // Matches assets that have at least one relation to one of the given documents.
            // Relations without a DocumentId never match.
            query = query.Where(x => x.AssetRelation.Any(y => (y.DocumentId.HasValue && ids.Contains(y.DocumentId.Value))));

            query = ApplyWith(query, dataQuery);

            var result = await GetAllAsync(query, dataQuery);

            return result;
        }

        public async Task<DataAccessResult<Asset>> GetAllWithLicenseInventory(Guid id)
        {
            // The null check leaves the result unchanged, since a null LicenseInventoryId never
            // equals a Guid id.
            var query = GetEntityRepository().Where(x => x.LicenseInventoryId != null && x.LicenseInventoryId == id);

            var result = await GetAllAsync(query, new DataQuery());

            return result;
        }

        /// <summary>
        /// Builds report rows for assets grouped by one or two properties, each row holding an
        /// aggregate value and a group count. An empty categoryField yields no rows, but the total
        /// count is still set from the unfiltered asset query.
        /// </summary>
        public async Task<DataAccessResult<ReportDataDto>> GetAllGrouped(
            DataQuery dataQuery,
            AggregateFunctionType aggFuntion,
            string categoryField,
            string field,
            string metricsItem,
            string condition,
            double? conditionValue,
            Guid? userId = null,
            bool myIssues = false,
            List<AssetDataAccessLevel> dataAccessLevel = null)
        {
            var resultList = new List<ReportData>();
            // A null userId is passed on as Guid.Empty, so the access-level filtering inside
            // GetAllAsync always receives a value.
            var result = await GetAllAsync(dataQuery, userId ?? Guid.Empty, dataAccessLevel: dataAccessLevel);
            var list = result.Data;

            var attribute = (AttributeDefinitionEF)null;
            // For any aggregate other than Count, metricsItem must be a Guid string. new Guid
            // throws FormatException otherwise, and that happens before any grouping.
            if (aggFuntion != AggregateFunctionType.Count)
            {
                var metricsItemGuid = new Guid(metricsItem);
                // Only definitions with a SystemAttributeCode are picked up. If none matches,
                // attribute stays null and is passed on as null.
                attribute = _context.AttributeDefinition.FirstOrDefault(x => x.Id == metricsItemGuid && x.SystemAttributeCode != null);
            }

            var categoryFieldDisplay = "";
            var fieldDisplay = "";

            if (!string.IsNullOrEmpty(categoryField))
            {
                Func<Asset, object> categoryFunction = x => GetPropValue(x, categoryField);
                // The match is on the substring, so any property whose name contains "Date" is
                // grouped by calendar day. A null date falls into today's group.
                if (categoryField.Contains("Date"))
                {
                    categoryFunction = x => ((DateTime?)GetPropValue(x, categoryField))?.Date ?? DateTime.Now;
                }

                var functionList = new List<Func<Asset, object>>() { categoryFunction };

                // A trailing "Id" is cut off so the navigation object is read instead of the key.
                // For example, "ModelId" becomes "Model", which can then be named through
                // INameable.
                categoryFieldDisplay = categoryField.EndsWith("Id") ? categoryField[..^2] : categoryField;

                // A second grouping level is added only when it differs from the category.
                // Otherwise each group has no subgroups and gets one row.
                if (!String.IsNullOrEmpty(field) && categoryField != field)
                {
                    functionList.Add(x => GetPropValue(x, field));
                    fieldDisplay = field.EndsWith("Id") ? field[..^2] : field;
                }

                var groupResults = list.GroupByMany(functionList.ToArray()).ToList();
                foreach (var groupItem in groupResults)
                {
                    var groupItemResults = groupItem.Items.Cast<Asset>();
                    // The category label is read from the first asset of the group through the
                    // display property, not the grouping key.
                    var categoryValue = GetPropValue(groupItemResults.FirstOrDefault(), categoryFieldDisplay);
                    // Values that are neither dates nor INameable keep "-" as their label.
                    var categoryValueString = "-";

                    if (categoryValue == null)
                    {
                        categoryValueString = "-";
                    }
                    else if (categoryField.Contains("Date"))
                    {
                        // The direct cast assumes the display property of a "Date" field holds a
                        // DateTime. Any other non-null type throws InvalidCastException.
                        categoryValueString = ((DateTime)categoryValue).ToString("yyyy-MM-dd");
                    }
                    else if (categoryValue is INameable)
                    {
                        categoryValueString = ((INameable)categoryValue).GetName(_context.UserLanguage);
                    }

                    if (groupItem.Subgroups != null)
                    {
                        foreach (var groupSubItem in groupItem.Subgroups)
                        {
                            var groupSubItemResults = groupSubItem.Items.Cast<Asset>();
                            var firstItem = groupSubItemResults.FirstOrDefault();
                            // The subgroup label also comes from the first item. A value that is
                            // not INameable throws InvalidCastException here.
                            var fieldValue = (INameable)GetPropValue(firstItem, fieldDisplay);

                            var calcValue = GetValueForAggregateFunction(groupSubItemResults, aggFuntion, metricsItem, attribute);

                            resultList.Add(new ReportData
                            {
                                CategoryField = categoryValueString,
                                Field = fieldValue != null ? fieldValue.GetName(_context.UserLanguage) : "-",
                                Data = calcValue,
                                Count = groupSubItem.Count
                            });
                        }
                    }
                    else
                    {
                        var calcValue = GetValueForAggregateFunction(groupItemResults, aggFuntion, metricsItem, attribute);

                        resultList.Add(new ReportData
                        {
                            CategoryField = categoryValueString,
                            Data = calcValue,
                            Count = groupItem.Count
                        });
                    }
                }
            }

            // Only the exact strings "GreaterThan" and "LessThan" filter rows. A null
            // conditionValue compares against 0, so "GreaterThan" with no value keeps rows whose
            // Data is above 0.
            if (condition == "GreaterThan")
            {
                resultList = resultList.Where(x => x.Data > (conditionValue.HasValue ? conditionValue.Value : 0)).ToList();
            }
            else if (condition == "LessThan")
            {
                resultList = resultList.Where(x => x.Data < (conditionValue.HasValue ? conditionValue.Value : 0)).ToList();
            }


            var dataResult = new DataAccessResult<ReportDataDto>(mapper.Map<List<ReportDataDto>>(resultList));
            // The total is taken from the paging of the asset query, not from the number of report
            // rows left after the threshold filter.
            dataResult.SetTotalCount(result.Paging["Total"]);
            return dataResult;
        }
        #region Asset-Protocol
        /// <summary>
        /// Lists ticket protocols per asset, with summed times, date counts, an incident rate and
        /// repair-time flags. The result is empty when no top-level issue is linked to the assets.
        /// </summary>
        public async Task<List<AssetProtocolDto>> GetAssetProtocolList(List<Guid> selectedAssetIds, int? top = null, List<Guid> issueIds = null, Guid? userOrManagedByPersonId = null)
        {

            var assetIdsList = selectedAssetIds.ToList();
            var issueIdsCache = new List<Guid>();
            var result = new List<AssetProtocolDto>();


            // Without explicit issueIds, the top-level issues (ParentId null) are collected. An
            // issue counts when it points to one of the assets directly or through AssetIssue.
            if (issueIds == null || issueIds.Count == 0)
            {
                issueIds = await _context.Issue.Where(x => x.ParentId == null && (assetIdsList.Contains(x.AssetId) || x.AssetIssue.Any(x => x.AssetId.HasValue && assetIdsList.Contains(x.AssetId.Value))))
                               .Select(x => x.Id).ToListAsync();
            }

            // With a person id, only issues are kept where that person manages the location
            // (manages or managesVipUsers), the organisational structure or the asset.
            if (userOrManagedByPersonId != null && userOrManagedByPersonId != Guid.Empty && issueIds.Count > 0)
            {
                issueIds = _context.Issue
                     .WhereIf(userOrManagedByPersonId != null && userOrManagedByPersonId != Guid.Empty, x => issueIds.Contains(x.Id) && (x.Location.Persons.Any(x => x.PersonId == userOrManagedByPersonId &&
                         (x.RelationKey == LocationPersonOptions.manages.ToString() || x.RelationKey == LocationPersonOptions.managesVipUsers.ToString()))
                         || x.OrganizationalStructure.ManagedByPersons.Any(x => x.PersonId == userOrManagedByPersonId)
                         || x.AssetManagedByPersons.Any(x => x.PersonId == userOrManagedByPersonId)))
                         .Select(x => x.Id).ToList();
            }

            if (issueIds == null || issueIds.Count == 0)
            {
                return result;
            }

            var IncidentIds = _context.EventType.Where(x => x.RelationKey == EventTypes.Incident.ToString()).Select(x => x.Id).ToList();

            // types and protocols are factories, so each call builds a fresh query. Filters added
            // in the loops never pile up on a shared query.
            var types = () => _context.IssueType.Where(x => x.IssueId == (x.Issue.ParentId ?? x.IssueId)).Include(x => x.Issue).Include(x => x.AttributeValues).ThenInclude(x => x.Definition).OrderByDescending(x => x.Issue.CreatedOnDate);

            // When top is given, only issues created on or after the asset's placement date are
            // counted.
            var protocols = () => _context.IssueProtocol.Where(x => !x.Issue.ParentId.HasValue && (top == null || x.Issue.CreatedOnDate >= x.Issue.Asset.PlacementDate) && issueIds.Contains(x.IssueId));

            // top count returns the last x tickets for the asset
            foreach (var assetId in assetIdsList)
            {
                // FirstAsync throws if an id in selectedAssetIds has no asset. As(...) maps the
                // anonymous projection onto a typed shape so its fields can be read.
                var asset = (await _context.Asset
                    .Where(x => x.Id == (x.Asset == null ? x.Id : x.AssetId) && assetId == x.Id)
                  .Select(x => new { x.Id, x.PlacementDate, x.InventoryNo, x.SerialNo, x.ModelId } as object)
                    .FirstAsync()).As(new
                    {
                        Id = Guid.Empty,
                        ModelId = (Guid?)null,
                        PlacementDate = (DateTime?)null,
                        InventoryNo = (string)null,
                        SerialNo = (string)null,
                    });

                var attributes = await _context
                    .AttributeValue
                    .Where(x => x.AssetId == x.Asset.ModelId ? x.AssetId == x.Asset.ModelId : (x.AssetId == x.Asset.Id || x.AssetId == x.Asset.ModelId))
                    .Where(x => x.Definition.ListUIVisible)
                    .Where(x => !string.IsNullOrEmpty(x.Value))
                    .SelectMany(x => new { x.Value, x.Definition.Name, EnumName = x.CodeList.Translations.Select(x => x.CodeListItem).FirstOrDefault() }.AsTupleEnumerable())
                    .ToListAsync();

                foreach (var protocol in protocols().Where(x => x.AssetId == asset.Id).ToList())
                {
                    var issueType = types().First(x => x.IssueId == protocol.IssueId);
                    // An issue can have several protocols for the same asset. Only the first one
                    // seen adds a row, and later ones are skipped through issueIdsCache.
                    if (issueIdsCache.Contains(issueType.IssueId))
                        continue;
                    // Protocols that are responses are not sumarised, thus sums are zero
                    var query = protocols().Where(x => (x.Issue.ParentId == protocol.IssueId || x.IssueId == protocol.IssueId) && x.AssetId == protocol.AssetId);

                    var netTime = query.Sum(x => x.NetTime);
                    var workTime = query.Sum(x => x.WorkTime);

                    // The counted issues are those created before the protocol's issue date
                    // (midnight), plus any issue linked to the asset through AssetIssue. Because
                    // && binds tighter than ||, the AssetIssue branch applies regardless of the
                    // date.
                    var incidentCount = protocols()
                            .Include(x => x.Issue.Type)
                            .Where(x => !x.Issue.Type.Any(x => IncidentIds.Contains(x.Id)))
                            .Count(x => x.Issue.CreatedOnDate < protocol.Issue.CreatedOnDate.Value.Date
                            && x.Issue.AssetId == protocol.AssetId || (x.Issue.AssetIssue.Any(x => x.AssetId == protocol.Issue.AssetId)));

                    // The count is divided by top, or by 1 when top is null, then rounded up. For
                    // example, 5 issues with top 2 gives ceil(2.5) = 3, so "3/year". Zero gives
                    // "-".
                    var worstPerformanceIndex = (incidentCount) == 0 ? "-" : (int)Math.Ceiling((float)(incidentCount == 0 ? 1 : incidentCount) / (top.HasValue ? top.Value : 1)) + "/year";

                    result.Add(new AssetProtocolDto
                    {
                        First = true,
                        IssueId = issueType.IssueId,
                        TypeId = issueType.Id,
                        IssueType = issueType,
                        CreatedOnDate = protocol.Issue.CreatedOnDate,

                        AssetId = protocol.Issue.AssetId,
                        AssetSerialNo = protocol.Issue.Asset.SerialNo,
                        AssetInventoryNo = protocol.Issue.Asset.InventoryNo,
                        AssetPlacementDate = protocol.Issue.Asset.PlacementDate,
                        AssetModelId = protocol.Issue.Asset.ModelId,
                        AssetAttributes = attributes,

                        ProtocolId = protocol.Id,
                        IsIncident = issueType.Issue.Type.Any(x => IncidentIds.Contains(x.Id)),

                        NetTime = netTime,
                        WorkTime = workTime,

                        EventType = protocol.Issue.Type.Where(x => x.ParentId == null).Select(x => x.Translations.Select(x => x.Name).FirstOrDefault()).FirstOrDefault(),

                        OpenTime = protocol.Issue.CreatedOnDate,
                        SolvexTime = protocol.Issue.SolvedDate,

                        Customer = protocol.Issue.Customer.Translations.Select(x => x.Name).FirstOrDefault(),

                        Information = protocol.Information,
                        Action = protocol.Action,
                        Requirements = protocol.Requirements,
                        FollowUp = protocol.FollowUp,

                        ReceivedDate = protocol.ReceivedDate,
                        DispatchDate = protocol.DispatchDate,
                        FinishedDate = protocol.FinishedDate,
                        SendbackDate = protocol.SendbackDate,

                        ReceivedDateCount = query.Count(x => x.ReceivedDate != null),
                        DispatchDateCount = query.Count(x => x.DispatchDate != null),
                        FinishedDateCount = query.Count(x => x.FinishedDate != null),
                        SendbackDateCount = query.Count(x => x.SendbackDate != null),

                        AssetCount = top,
                        Count = query.Count(),

                        WorstPerformanceIndex = worstPerformanceIndex,

                        OpenLongerThanRed = protocol.Issue.Asset.MaximalRepairTimes == null ? false : workTime >= protocol.Issue.Asset.MaximalRepairTimes.LongerThanRed,
                        OpenLongerThanYellow = protocol.Issue.Asset.MaximalRepairTimes == null ? false : workTime >= protocol.Issue.Asset.MaximalRepairTimes.LongerThanYellow,
                        SolveLongerThanRed = protocol.Issue.Asset.MaximalRepairTimes == null ? false : protocol.Issue.CreatedOnDate.Value.AddMinutes(workTime) >= protocol.Issue.Asset.MaximalRepairTimes.LongerThanRed,
                        SolveLongerThanYellow = protocol.Issue.Asset.MaximalRepairTimes == null ? false : protocol.Issue.CreatedOnDate.Value.AddMinutes(workTime) >= protocol.Issue.Asset.MaximalRepairTimes.LongerThanYellow,
                    });

                    // Recording the issue here is what lets the check above skip later protocols
                    // of the same issue.
                    issueIdsCache.Add(protocol.IssueId);
                }



                // issue where this was top 1 not most recent issue update cache for next
                foreach (var protocol in protocols().Where(x => top != 1 && issueIdsCache.Contains(x.IssueId)).ToList())
                {
                    var issueType = types().First(x => x.IssueId == protocol.IssueId);

                    // Protocols that are responses are not sumarised, thus sums are zero
                    var query = protocols().Where(x => (x.Issue.ParentId == protocol.IssueId || x.IssueId == protocol.IssueId) && x.AssetId == protocol.AssetId);

                    var netTime = query.Sum(x => x.NetTime);
                    var workTime = query.Sum(x => x.WorkTime);

                    var incidentCount = protocols()
                               .Include(x => x.Issue.Type)
                               .Where(x => !x.Issue.Type.Any(x => IncidentIds.Contains(x.Id)))
                               .Count(x => x.Issue.CreatedOnDate < protocol.Issue.CreatedOnDate.Value.Date
                               && x.Issue.AssetId == protocol.AssetId || (x.Issue.AssetIssue.Any(x => x.AssetId == protocol.Issue.AssetId)));

                    var worstPerformanceIndex = (incidentCount) == 0 ? "-" : (int)Math.Ceiling((float)(incidentCount == 0 ? 1 : incidentCount) / (top.HasValue ? top.Value : 1)) + "/year";

                    result.Add(new AssetProtocolDto
                    {
                        First = true,
                        IssueId = issueType.IssueId,
                        TypeId = issueType.Id,
                        IssueType = issueType,
                        CreatedOnDate = protocol.Issue.CreatedOnDate,

                        ProtocolId = protocol.Id,
                        IsIncident = issueType.Issue.Type.Any(x => IncidentIds.Contains(x.Id)),

                        NetTime = netTime,
                        WorkTime = workTime,

                        EventType = protocol.Issue.Type.Where(x => x.ParentId == null).Select(x => x.Translations.Select(x => x.Name).FirstOrDefault()).FirstOrDefault(),

                        OpenTime = protocol.Issue.CreatedOnDate,
                        SolvexTime = protocol.Issue.SolvedDate,

                        Customer = protocol.Issue.Customer.Translations.Select(x => x.Name).FirstOrDefault(),

                        Information = protocol.Information,
                        Action = protocol.Action,
                        Requirements = protocol.Requirements,
                        FollowUp = protocol.FollowUp,

                        ReceivedDate = protocol.ReceivedDate,
                        DispatchDate = protocol.DispatchDate,
                        FinishedDate = protocol.FinishedDate,
                        SendbackDate = protocol.SendbackDate,

                        ReceivedDateCount = query.Count(x => x.ReceivedDate != null),
                        DispatchDateCount = query.Count(x => x.DispatchDate != null),
                        FinishedDateCount = query.Count(x => x.FinishedDate != null),
                        SendbackDateCount = query.Count(x => x.SendbackDate != null),

                        WorstPerformanceIndex = worstPerformanceIndex,


                        OpenLongerThanRed = protocol.Issue.Asset.MaximalRepairTimes == null ? false : workTime >= protocol.Issue.Asset.MaximalRepairTimes.LongerThanRed,
                        OpenLongerThanYellow = protocol.Issue.Asset.MaximalRepairTimes == null ? false : workTime >= protocol.Issue.Asset.MaximalRepairTimes.LongerThanYellow,
                        SolveLongerThanRed = protocol.Issue.Asset.MaximalRepairTimes == null ? false : protocol.Issue.CreatedOnDate.Value.AddMinutes(workTime) >= protocol.Issue.Asset.MaximalRepairTimes.LongerThanRed,
                        SolveLongerThanYellow = protocol.Issue.Asset.MaximalRepairTimes == null ? false : protocol.Issue.CreatedOnDate.Value.AddMinutes(workTime) >= protocol.Issue.Asset.MaximalRepairTimes.LongerThanYellow,
                    });
                }
            }

            return result;
        }
        #endregion

        #region unmerged
        public async Task<List<Guid>> GetAssetIdsByProductIdAndSerialNoAsync(Guid productId, string serialNo)
        {
            // Returns an empty list when no model has the given part number.
            var model = await _context.Model.Where(x => x.Id == x.Model.ParentId).FirstOrDefaultAsync(x => x.ModelPartNumber == productId);

            if (model == null)
                return new List<Guid>();

            // Unlike the lookups above, the serial number here is compared as given, without
            // upper-casing or null-to-empty conversion.
            var ids = await _context.Asset
                .Where(x => (x.ModelId == x.Model.ParentId || x.ModelId == x.Model.Id) && x.ModelId == model.Id && x.SerialNo == serialNo)
                .Select(x => x.Id).ToListAsync();

            return ids;
        }
        #endregion
    }
}
