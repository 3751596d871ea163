/*
 * Reads configuration items from the entity context for the CMDB list, grid, report and
 * uniqueness-check features. Most list methods load the CMDB attribute definitions for the
 * configuration item business object and pass them to CreateBaseQueryForGetAll. That method drops
 * removed items, applies the list query's type, issue and access-level filters, and sets up
 * attribute and horizon filter handlers on the data source request. Each public method then
 * narrows the shared query further, projects it to its own result type, and hands it to the
 * inherited GetAllAsync or materializes it directly. All queries go through the single context
 * held by the base repository.
 */
using AutoMapper;
using LinqKit;
using static LinqKit.Extensions;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Specifications.ConfigurationItems;
using Pelbefen.Shared.UIConfiguration;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Specifications;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemHistory;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemHistory.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class ConfigurationItemDAORepository : CRUDDAORepository<Pelbefen.Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem, ConfigurationItemEF>
    {
        const string MY_ORGANIZATIONAL_STRUCTURE_FILTER = "MyOrganizationalStructure";
        const string MY_CONFIGURATION_ITEMS_FILTER = "MyConfigurationItems";
        const string ORGANIZATIONAL_STRUCTURE_LEVEL_FILTER = "OrganizationalStructureLevel";
        const string MEMBER_VALUE = "MEMBER";
        const string MANAGER_VALUE = "MANAGER";
        const string ASSIGNEE_VALUE = "ASSIGNEE";
        /// <summary>
        /// Unlike the keys above, these filter and field names are public, so code outside this
        /// class can refer to them.
        /// </summary>
        public const string HORIZON_FILTER = "HorizonFilter";
        public const string ATTRIBUTES = "Attributes";
        public const string ORGANIZATIONAL_STRUCTURES = "OrganizationalStructures";
        public const string ORGANIZATIONAL_STRUCTURE_ID = "OrganizationalStructureId";

        /// <summary>
        /// Asset fields whose visibility GetAssetColumnsVisibility reports, one dictionary entry
        /// each. Every entry must stay unique, because the dictionary is filled with Add and a
        /// duplicate would throw.
        /// </summary>
        List<string> AssetGridColumns = new List<string>()
        {
            "Asset.AssetTypeName",
            "Asset.AssetTypeFullName",
            "Asset.Name",
            "Asset.DNSName",
            "Asset.Description",
            "Asset.InventoryNo",
            "Asset.FinancialInventoryNo",
            "Asset.Vendor",
            "Asset.Distributor",
            "Asset.DistributorOrganization",
            "Asset.SerialNo",
            "Asset.PartNo",
            "Asset.PurchaseInvoiceNo",
            "Asset.PurchaseDate",
            "Asset.ExpiryDate",
            "Asset.SupportDate",
            "Asset.PurchaseNetValue",
            "Asset.PurchaseVAT",
            "Asset.PurchaseGrossValue",
            "Asset.IMEINo",
            "Asset.IMSINo",
            "Asset.IPv4Address",
            "Asset.MacAddress",
            "Asset.Model",
            "Asset.PhoneNumber",
            "Asset.ManufactureDate",
            "Asset.WarrantyExpired",
            "Asset.OperatingSystem",
            "Asset.OperatingSystemVersion",
            "Asset.CpuModel",
            "Asset.TeamViewerId",
            "Asset.LastReviewDate",
            "Asset.NextReviewDate",
            "Asset.LastSeenDate",
            "Asset.LocationStructureId",
            "Asset.LocationStructureFullName",
            "Asset.LocationStructureTerritorialCode",
            "Asset.Department",
            "Asset.Location",
            "Asset.CostCenter",
            "Asset.AssetStateId",
            "Asset.AutoNumber",
            "Asset.ProductName",
            "Asset.SoftwareProductName",
            "Asset.WarehouseName",
            "Asset.UsedBy",
            "Asset.UsedBy.FullName",
            "Asset.UsedBy.Logins",
            "Asset.UsedBy.CostCenter",
            "Asset.ManagedBy.FullName",
            "Asset.ReceiptConfirmationBy.FullName",
            "Asset.ReceiptConfirmationDate",
            "Asset.ReturnConfirmationBy.FullName",
            "Asset.ReturnConfirmationDate",
            "Asset.OrganizationName",
            "Asset.OrganizationCode",
            "Asset.OrganizationalStructuresFormatted",
            "Asset.OrganizationalStructureFullName",
            "Asset.InventoriedDate",
            "Asset.ITMAgentId",
            "Asset.LoanEndDate",
            "Asset.CreatedBy",
            "Asset.CreatedDate",
            "Asset.UpdatedBy",
            "Asset.UpdatedDate",
            "Asset.LiquidatedDate",
            "Asset.LiquidatedByFullName",
            "Asset.Values"
        };

        public ConfigurationItemDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Supplies the configuration item set to the inherited CRUD operations and to every query
        /// in this class.
        /// </summary>
        protected override DbSet<ConfigurationItemEF> GetEntityRepository()
        {
            return _context.ConfigurationItem;
        }

        public async Task<bool> ExistsCIName(Guid id, string value)
        {
            // Excludes the item being saved by its id, so keeping an unchanged name does not count
            // as a clash. Removed items are ignored. For example, if only item A is named "Srv1",
            // checking "Srv1" for A returns false, and checking it for any other id returns true.
            return await _context.ConfigurationItem.AnyAsync(x => x.Id != id && x.Name == value && !x.RemovedDate.HasValue);
        }

        public async Task<bool> ExistsAttribute(Guid ciId, Guid attributeId, string value)
        {
            // True when a different, non-removed item already stores the same string for this
            // attribute definition. Only StringValue is compared, so values held in other typed
            // columns never match.
            return await _context.ConfigurationItemAttributeValues.AnyAsync(x => x.ParentId != ciId && x.DefinitionId == attributeId && x.StringValue == value && !x.Parent.RemovedDate.HasValue);
        }

        public async Task<bool> ExistsByAssetId(Guid id)
        {
            // These existence checks do not skip removed items, so an item with a removed date
            // still counts as a link.
            return await _context.ConfigurationItem.AnyAsync(x => x.AssetId == id);
        }

        public async Task<bool> ExistsByPersonId(Guid id)
        {
            return await _context.ConfigurationItem.AnyAsync(x => x.PersonId == id);
        }

        public async Task<bool> ExistsByUserGroupId(Guid id)
        {
            return await _context.ConfigurationItem.AnyAsync(x => x.UserGroupId == id);
        }

        public async Task<DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>> GetForIds(List<Guid> ids)
        {
            IQueryable<ConfigurationItemEF> q = GetEntityRepository();
            // An empty id list yields no rows. An id given twice still matches its row only once.
            q = q.Where(x => ids.Contains(x.Id));
            var list = await q.Select(x => new Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem
            {
                Id = x.Id,
                Name = x.Name,
                Description = x.Description
            }).ToListAsync();
            var _result = new DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>(list);
            // Counts the same filtered query without paging, so the total equals the number of
            // rows read.
            _result.SetTotalCount(await q.CountAsync());
            return _result;
        }

        private IQueryable<ConfigurationItemEF> CreateBaseQueryForGetAll(DataQuery dataQuery, List<AttributeDefinitionEF> attributes, Guid? userId, List<ConfigurationItemDataAccessLevel> accessLevel)
        {
            IQueryable<ConfigurationItemEF> q = GetEntityRepository();
            // Every list built on this query excludes soft-removed items before any caller filter
            // is applied.
            q = q.Where(x => !x.RemovedDate.HasValue);
            // The type, issue and access-level filters apply only to list queries. Other DataQuery
            // types reach the steps below with just the removal filter.
            if (dataQuery is GetConfigurationItemListQuery _dataQuery)
            {
                if (_dataQuery.CiTypeIds != null)
                {
                    q = q.Where(x => _dataQuery.CiTypeIds.Contains(x.CITypeId));
                }
                if (_dataQuery.AssignedToIssueId.HasValue)
                {
                    q = q.Where(x => x.IssueRelation.Any(y=> y.IssueId == _dataQuery.AssignedToIssueId));
                }
                // The access levels given by the caller become an expression that the database
                // evaluates.
                q = q.Where(new ConfigurationItemAccessibleSpecification(accessLevel).ToExpression());
            }

            q = ApplyWith(q, dataQuery);
            q = ApplyCustomFilters(q, dataQuery.GetDataFilters());

            var filterItemsBuilder = new DataFilterBuilder<ConfigurationItemEF>()
                .AddAttributesFilterAndSortHandlers<ConfigurationItemEF>(attributes)
                .AddHorizonAttribiutesFilterHandlers<ConfigurationItemEF>();
            // The horizon filter receives the user id, which some callers pass as null.
            filterItemsBuilder = ApplyHorizonFilter(filterItemsBuilder, userId, dataQuery.DataSourceRequest);
            filterItemsBuilder = ApplyDataSourceRequestFilter(filterItemsBuilder);
            // The builder works on the data source request rather than on q, so q is returned with
            // only the filters added above.
            filterItemsBuilder.BuildAndApply(dataQuery.DataSourceRequest);

            return q;
        }

        public override async Task<IQueryable<ConfigurationItemEF>> GetBaseQueryForStyles(DataQuery dataQuery)
        {
            var module = (int)Pelbefen.Shared.Common.MHModule.CMDB;
            var bo = (int)Pelbefen.Shared.Common.BusinessObjectType.ConfigurationItem;
            var attributes = await _context.AttributeDefinition.Where(x => x.Module == module && x.BusinessObject == bo).ToListAsync();
            // No user or access levels are passed, and the data query's own step is applied to the
            // result.
            return CreateBaseQueryForGetAll(dataQuery, attributes, null, null).ApplyDataQuery(dataQuery);
        }

        private List<string> GetGridVisibleColumns(GridSettings? s)
        {
            // Null settings or null columns give an empty list instead of throwing.
            return s?.Columns?.Where(x => x.Hidden == false).Select(x => x.Field).ToList() ?? new List<string>();
        }

        private Dictionary<string, bool> GetAssetColumnsVisibility(GridSettings? s)
        {
            var values = new Dictionary<string, bool>();
            foreach (var gridColumn in AssetGridColumns)
            {
                values.Add(gridColumn, GridColumnIsVisible(s, gridColumn));
            }
            // Overwrites the plain entry with the indexer, so it cannot throw on the existing key.
            // It is true when any visible column's field starts with "Asset.Values". For example,
            // a visible "Asset.Values.Color" column makes it true. Null settings give false.
            values["Asset.Values"] = s?.Columns?.Where(x => string.IsNullOrEmpty(x.Field) == false)?.Any(x => x.Field.StartsWith("Asset.Values") && x.Hidden == false) ?? false;
            return values;
        }

        /// <summary>
        /// Same keys as the settings-based overload, with every column marked hidden.
        /// </summary>
        private Dictionary<string, bool> GetAssetColumnsVisibility()
        {
            var values = new Dictionary<string, bool>();
            foreach (var gridColumn in AssetGridColumns)
            {
                values.Add(gridColumn, false);
            }
            return values;
        }

        public async Task<DataAccessResult<RelatedConfigurationItemDto>> GetAllForPersonAsync(DataQuery dataQuery, Guid userId, Guid personId, List<ConfigurationItemDataAccessLevel> accessLevel)
        {
            var module = (int)Pelbefen.Shared.Common.MHModule.CMDB;
            var bo = (int)Pelbefen.Shared.Common.BusinessObjectType.ConfigurationItem;
            var attributes = await _context.AttributeDefinition.Where(x => x.Module == module && x.BusinessObject == bo).ToListAsync();
            // The base query receives no user id, so the horizon filter is built without one. The
            // caller's access levels still apply to list queries.
            var q = CreateBaseQueryForGetAll(dataQuery, attributes, null, accessLevel);
            q = q.Where(x => x.Disabled == false);
            // Keeps only items related to one of the person's own configuration items, and leaves
            // out disabled ones.
            q = ApplyListFilter(q, personId, dataQuery.DataSourceRequest);
            // The type name is the entry for the current user's language. It is null when no
            // translation exists in that language.
            return await GetAllAsync(q.Select(x => new RelatedConfigurationItemDto { Id = x.Id, Name = x.Name, Description = x.Description,
                CITypeName = x.CIType.Name.Entries.Where(e => e.LanguageCode == _context.UserLanguage).Select(e => e.Text).FirstOrDefault() }), dataQuery);
        }

        // Items related, in either direction, to the person's own configuration item.
        private IQueryable<ConfigurationItemEF> ApplyListFilter(IQueryable<ConfigurationItemEF> q, Guid personId, Kendo.Mvc.UI.DataSourceRequest request)
        {
            // Not executed here; it is composed into the relation subquery below and runs in the
            // database.
            var personItemIds = _context.ConfigurationItem.Where(x => x.PersonId == personId).Select(x => x.Id);
            // The relation may point either way. If person P owns item A, a relation A→B adds B
            // and a relation C→A adds C. A itself appears only when a relation joins it to one of
            // P's items.
            return q.Where(x => _context.ConfigurationItemRelation.Any(r => (r.ParentConfigurationItemId == x.Id && personItemIds.Contains(r.ChildConfigurationItemId))
                || (r.ChildConfigurationItemId == x.Id && personItemIds.Contains(r.ParentConfigurationItemId))));
        }

        public async Task<DataAccessResult<ConfigurationItemListDto>> GetAllForIssueAsync(DataQuery dataQuery, Guid issueId)
        {
            // Loads every item linked to the issue, with no removal, disabled or access-level
            // filter, and no paging.
            var items = await _context.ConfigurationItem.Where(x => x.IssueRelation.Any(r => r.IssueId == issueId)).Select(x => new ConfigurationItemListDto() { Id = x.Id, Name = x.Name, Description = x.Description, Icon = x.CIType.Icon }).ToListAsync();
            var results = new DataAccessResult<ConfigurationItemListDto>(items);
            // The total is simply the number of rows loaded, since nothing was paged.
            results.SetTotalCount(items.Count());
            return results;
        }

        public async Task<DataAccessResult<ConfigurationItemForReportMetrics>> GetAllForReportMetrics(DataQuery dataQuery, Guid? userId, List<ConfigurationItemDataAccessLevel> accessLevel)
        {
            var module = (int)Pelbefen.Shared.Common.MHModule.CMDB;
            var bo = (int)Pelbefen.Shared.Common.BusinessObjectType.ConfigurationItem;
            var attributes = await _context.AttributeDefinition.Where(x => x.Module == module && x.BusinessObject == bo).ToListAsync();
            // Items with a deployment date, with the caller's filters, paging and access level applied.
            var q = CreateBaseQueryForGetAll(dataQuery, attributes, userId, accessLevel).Where(x => x.DeploymentDate != null).ApplyDataQuery(dataQuery);
            return new DataAccessResult<ConfigurationItemForReportMetrics>(await q
                .Select(x => new ConfigurationItemForReportMetrics(x.Id, x.Name, x.DeploymentDate!.Value))
                .ToListAsync());
        }

        public async Task<List<AttributeValueChangeItem>> GetAllForAttributeValueChange(Guid attributeId, DataQuery dataQuery, Guid? userId, List<ConfigurationItemDataAccessLevel> accessLevel)
        {
            var module = (int)Pelbefen.Shared.Common.MHModule.CMDB;
            var bo = (int)Pelbefen.Shared.Common.BusinessObjectType.ConfigurationItem;
            var attributes = await _context.AttributeDefinition.Where(x => x.Module == module && x.BusinessObject == bo).ToListAsync();
            // Ids are read after the data query's own step, so only the items it selects get a
            // history.
            var ids = await CreateBaseQueryForGetAll(dataQuery, attributes, userId, accessLevel).ApplyDataQuery(dataQuery).Select(x => x.Id).ToListAsync();
            // The history repository shares this context and mapper, so its queries run on the
            // same connection and change tracker.
            var ciHistoryRepo = new ConfigurationItemHistoryDAORepository(_context, mapper);
            var result = new List<AttributeValueChangeItem>();
            foreach (var ciId in ids)
            {
                // Runs one history query per item, newest change first. An item with no changes
                // for the attribute still gets an entry, with an empty list.
                var items = (await ciHistoryRepo.GetAllForAttributeAndConfigurationItemInline(ciId, attributeId, new DataQuery())).OrderByDescending(x => x.Date).ToList();
                result.Add(new AttributeValueChangeItem(ciId, items));
            }
            return result;
        }

        public async Task<DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>> GetAllAsync(DataQuery dataQuery, Guid? userId, List<ConfigurationItemDataAccessLevel> accessLevel)
        {
            var module = (int)Pelbefen.Shared.Common.MHModule.CMDB;
            var bo = (int)Pelbefen.Shared.Common.BusinessObjectType.ConfigurationItem;
            var attributes = await _context.AttributeDefinition.Where(x => x.Module == module && x.BusinessObject == bo).ToListAsync();
            var q = CreateBaseQueryForGetAll(dataQuery, attributes, userId, accessLevel);
            // Disabled items are dropped unless a list query sets IncludeDisabled. Other query
            // types keep disabled items.
            if (dataQuery is GetConfigurationItemListQuery)
            {
                if ((dataQuery as GetConfigurationItemListQuery).IncludeDisabled == false)
                {
                    q = q.Where(x => x.Disabled == false);
                }
            }
            return await GetAllAsync(q, dataQuery);
        }

        public async Task<DateTime?> GetDateTimeAttributeValue(Guid ciId, Guid attributeId)
        {
            // Returns null when no value row exists or its DateTime is empty. With several rows
            // for the pair, there is no ordering, so any one of them may be returned.
            return await _context.ConfigurationItemAttributeValues.Where(x => x.ParentId == ciId && x.DefinitionId == attributeId).Select(x => x.DateTimeValue).FirstOrDefaultAsync();
        }

        /// <summary>
        /// The configuration item grid: enabled items of the base query (access levels and the
        /// list query's own filters applied), with the grid request of the data query applied.
        /// </summary>
        public async Task<DataAccessResult<ConfigurationItemGridInlineDto>> GetAllForGridAsync(DataQuery dataQuery, Guid userId, List<ConfigurationItemDataAccessLevel> accessLevel)
        {
            var module = (int)Pelbefen.Shared.Common.MHModule.CMDB;
            var bo = (int)Pelbefen.Shared.Common.BusinessObjectType.ConfigurationItem;
            var attributes = await _context.AttributeDefinition.Where(x => x.Module == module && x.BusinessObject == bo).ToListAsync();
            // Copied to a local so the projection uses it as a query parameter.
            var language = _context.UserLanguage;

            var q = CreateBaseQueryForGetAll(dataQuery, attributes, userId, accessLevel)
                .Where(x => x.Disabled == false);

            // Read without change tracking because the rows are projected DTOs for display.
            var rows = q.AsNoTracking().Select(x => new ConfigurationItemGridInlineDto
            {
                Id = x.Id,
                CITypeName = x.CIType.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault(),
                CITypeIconFileResourceId = x.CIType.IconFileResourceId,
                CITypeIcon = x.CIType.Icon,
                Name = x.Name,
                Description = x.Description,
                AssetName = x.Asset != null ? x.Asset.Name : null,
                PersonFullName = x.Person != null ? (x.Person.DisplayName ?? x.Person.FirstName + " " + x.Person.LastName) : null,
                DocumentName = x.Document != null ? x.Document.Name : null,
                OrganizationName = x.Organization != null ? x.Organization.Name : null,
                LocationStructure = x.LocationStructure != null ? x.LocationStructure.Name : null,
                LocationStructureFullPathName = x.LocationStructure != null ? x.LocationStructure.FullPathName : null,
                OrganizationalStructureFullPathName = x.OrganizationalStructure != null ? x.OrganizationalStructure.FullPathName : null,
                Disabled = x.Disabled,
                DeploymentDate = x.DeploymentDate
            });

            // Paging, sorting and counting of the projected rows are left to the inherited
            // GetAllAsync.
            return await GetAllAsync(rows, dataQuery);
        }
    }
}
