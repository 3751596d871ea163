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

                // Visible values of this asset and of its model, when it has one.
                var attributes = await _context
                    .AttributeValue
                    .Where(x => x.AssetId == asset.Id || (asset.ModelId != null && x.AssetId == asset.ModelId))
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
        }
        }
