/*
 * Reads and edits configuration items through the EF Core context. The read methods find the items
 * linked to an issue or approval through their relation rows, skipping removed items, or they
 * build list rows and type-based item sets. Each one shapes an IQueryable and hands it to a
 * GetAllAsync overload. The private helpers narrow a query or register handlers on a
 * DataFilterBuilder before that query runs. The edit methods change tracked entities and leave
 * saving to the caller, except EditCIPersonDisabled, which writes to the database at once.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.UserGroups;
using Pelbefen.Shared.DataFilters;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.CMDB;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Numerics;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using static Pelbefen.DataAccess.Core.Helpers.DataFilterBuilder<Pelbefen.DataAccess.Entities.Models.ConfigurationItemEF>;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class ConfigurationItemDAORepository : CRUDDAORepository<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem, ConfigurationItemEF>
    {
      
        /// <summary>
        /// Returns null when the item does not exist, has no asset, or its asset has no agent,
        /// because FirstOrDefaultAsync yields the default of int? on an empty result.
        /// </summary>
        public async Task<int?> GetAssetITMAgentId(Guid configurationItemId)
        {
            return await _context.ConfigurationItem.Where(x => x.Id == configurationItemId && x.AssetId.HasValue && x.Asset.AgentId.HasValue)
                                                   .Select(x => x.Asset.Agent.ITMAgentId)
                                                   .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Returns one id per matching relation row, so an item related to the issue twice appears
        /// twice. Removed items are left out.
        /// </summary>
        public async Task<List<Guid>> GetConfigurationItemIdsAssociatedWithIssue(Guid issueId, Guid? configurationItemTypeId)
        {
            var query = _context.IssueRelation.Where(x => x.IssueId == issueId
                                                        && x.ConfigurationItemId.HasValue
                                                        && !x.ConfigurationItem.RemovedDate.HasValue);

            // A null type id applies no type restriction, so items of every type are returned.
            if (configurationItemTypeId.HasValue)
            {
                query = query.Where(x => x.ConfigurationItem.CITypeId == configurationItemTypeId);
            }

            return await query.Select(x => x.ConfigurationItemId.Value).ToListAsync();
        }

        /// <summary>
        /// Same shape as the issue lookup, but it reaches the item through the approval relation's
        /// IssueRelation. Removed items and relations without an item are skipped.
        /// </summary>
        public async Task<List<Guid>> GetConfigurationItemIdsAssociatedWithApproval(Guid approvalId)
        {
            return await _context.IssueApprovalRelation
                .Where(x => x.IssueApprovalId == approvalId && x.IssueRelation.ConfigurationItemId.HasValue && !x.IssueRelation.ConfigurationItem.RemovedDate.HasValue)
                .Select(x => x.IssueRelation.ConfigurationItemId.Value).ToListAsync();
        }

        public async Task<int> GetTotalNonPersonAndAssetConfigurationItems()
        {
            // Counts items that have neither a person nor an asset. There is no RemovedDate check,
            // so removed items are counted too.
            return await _context.ConfigurationItem.Where(x => !x.PersonId.HasValue).Where(x => !x.AssetId.HasValue).CountAsync();
        }

        private IQueryable<ConfigurationItemEF> ApplyWith(IQueryable<ConfigurationItemEF> query, DataQuery dataQuery)
        {
            // Remove returns true only when the entry was present, and it takes the entry out of
            // the list, so that path no longer appears in With after this call. A null With skips
            // the include.
            if (dataQuery.With?.Remove("AttributeValues.Attribute") == true)
            {
                query = query.Include(c => c.AttributeValues).ThenInclude(x => x.Definition);
            }
            return query;
        }

        public Task<DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>> GetAllForUniqueConfigurationItemIds(List<Guid> uniqueConfigurationItemIds, Utilities.DataQueries.DataQuery dataQuery)
        {
            // The id list becomes a Contains filter. An empty list gives an empty result, and
            // removed items are not excluded here.
            var entityRepository = _context.ConfigurationItem.Where(x => uniqueConfigurationItemIds.Contains(x.Id));

            return GetAllAsync(entityRepository, dataQuery);
        }

        private IQueryable<ConfigurationItemEF> ApplyCustomFilters(IQueryable<ConfigurationItemEF> query, List<DataFilter> customFilter)
        {
            // Filters that are not CIDataFilter are ignored. Several CIDataFilters stack, each one
            // narrowing the query further.
            foreach (var df in customFilter)
            {
                var ciFilter = df as CIDataFilter;
                if (ciFilter != null)
                {
                    // A null or empty type list leaves every type in.
                    if (ciFilter.CiTypeIds?.Any() == true)
                    {
                        query = query.Where(c => ciFilter.CiTypeIds.Contains(c.CITypeId));
                    }

                    // The two flags select the state. Both true needs both ids set. Liquidated
                    // alone needs only LiquidatedById, so an archived item can also pass. Archived
                    // alone is the mirror case. All matters only when both flags are false.
                    if (ciFilter.IsLiquidated && ciFilter.IsArchived)
                    {
                        query = query.Where(c => c.LiquidatedById.HasValue && c.ArchivingById.HasValue);
                    }
                    else if (ciFilter.IsLiquidated && !ciFilter.IsArchived)
                    {
                        query = query.Where(c => c.LiquidatedById.HasValue);
                    }
                    else if (!ciFilter.IsLiquidated && ciFilter.IsArchived)
                    {
                        query = query.Where(c => c.ArchivingById.HasValue);
                    }
                    else if (ciFilter.All)
                    {
                        // With All set and neither flag set, the query is left unfiltered, so
                        // active, archived and liquidated items are all kept.
                        query = query;
                    }
                    else
                    {
                        // Default case: only items that are neither liquidated nor archived.
                        query = query.Where(c => !c.LiquidatedById.HasValue && !c.ArchivingById.HasValue);
                    }
                }
            }

            return query;
        }

        public async Task<DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>> GetAllAssociatedWithIssue(Guid issueId, Guid? configurationItemTypeId = null)
        {
            // The same relation query as GetConfigurationItemIdsAssociatedWithIssue, but it
            // projects the related item entities. The one-argument GetAllAsync then maps them to
            // domain models.
            var query = _context.IssueRelation.Where(x => x.IssueId == issueId
                                                        && x.ConfigurationItemId.HasValue
                                                        && !x.ConfigurationItem.RemovedDate.HasValue);
            if (configurationItemTypeId.HasValue)
            {
                query = query.Where(x => x.ConfigurationItem.CITypeId == configurationItemTypeId);
            }

            return await GetAllAsync(query.Select(x => x.ConfigurationItem));
        }

        public async Task<DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>> GetAllAssociatedWithIssueAsNoTracking(Guid issueId)
        {
            var query = _context.IssueRelation.Where(x => x.IssueId == issueId
                                                        && x.ConfigurationItemId.HasValue
                                                        && !x.ConfigurationItem.RemovedDate.HasValue)
                                              .Select(x => x.ConfigurationItem);
            // The projection in GetAllAsync already yields untracked domain objects. AsNoTracking
            // here keeps the query read-only all the same.
            return await GetAllAsync(query.AsNoTracking());
        }

        public async Task<DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>> GetAllAssociatedWithApprovalAsNoTracking(Guid approvalId)
        {
            // Reaches the item through IssueApprovalRelation.IssueRelation and skips relations
            // without an item and removed items.
            var query = _context.IssueApprovalRelation.Where(x => x.IssueApprovalId == approvalId && x.IssueRelation.ConfigurationItemId.HasValue && !x.IssueRelation.ConfigurationItem.RemovedDate.HasValue).Select(x => x.IssueRelation.ConfigurationItem);
            return await GetAllAsync(query.AsNoTracking());
        }

        /// <summary>
        /// Configuration items the user may see (not removed; disabled ones only when asked for),
        /// as list rows: of the given types when the list query names them; only the user's own
        /// items, or only the others', when the permission forms ask for that.
        /// </summary>
        public async Task<DataAccessResult<ConfigurationItemListDto>> GetAllForListAsync(Pelbefen.Utilities.DataQueries.DataQuery dataQuery, Guid? userId, List<Domain.Entities.AccessLevels.Levels.ConfigurationItemDataAccessLevel> accessLevels, bool onlyOwnedCiWhlieUpdatingPermission, bool onlyNotOwnedCiWhlieGrantingPermission)
        {
            var module = (int)Pelbefen.Shared.Common.MHModule.CMDB;
            var bo = (int)Pelbefen.Shared.Common.BusinessObjectType.ConfigurationItem;
            // The CMDB attribute definitions for configuration items are loaded first and passed
            // to the base query builder.
            var attributes = await _context.AttributeDefinition.Where(x => x.Module == module && x.BusinessObject == bo).ToListAsync();

            var query = CreateBaseQueryForGetAll(dataQuery, attributes, userId, accessLevels);
            // The type and disabled filters apply only to a GetConfigurationItemForListDataQuery.
            // Any other DataQuery keeps all types and the disabled items. A non-null but empty
            // CITypeIds list matches nothing.
            if (dataQuery is Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries.GetConfigurationItemForListDataQuery listQuery)
            {
                if (listQuery.CITypeIds != null)
                {
                    query = query.Where(x => listQuery.CITypeIds.Contains(x.CITypeId));
                }
                if (!listQuery.IncludeDisabled)
                {
                    query = query.Where(x => !x.Disabled);
                }
            }
            // Both ownership flags act only when userId is set. If both are true, the == and !=
            // conditions exclude each other and no rows remain.
            if (onlyOwnedCiWhlieUpdatingPermission && userId != null)
            {
                query = query.Where(x => x.ManagedByPersonId == userId);
            }
            if (onlyNotOwnedCiWhlieGrantingPermission && userId != null)
            {
                query = query.Where(x => x.ManagedByPersonId != userId);
            }

            // Name fills Name, DisplayName and DisplayValue alike. Rows are sorted by name before
            // the two-argument GetAllAsync applies the data query.
            var rows = query.AsNoTracking().OrderBy(x => x.Name).Select(x => new ConfigurationItemListDto
            {
                Id = x.Id,
                Name = x.Name,
                DisplayName = x.Name,
                DisplayValue = x.Name,
                Description = x.Description,
                Icon = x.CIType.Icon,
                CITypeIconFileResourceId = x.CIType.IconFileResourceId,
            });

            return await GetAllAsync(rows, dataQuery);
        }

        private DataFilterBuilder<ConfigurationItemEF> ApplyHorizonFilter(
                                                            DataFilterBuilder<ConfigurationItemEF> filterBuilder,
                                                            Guid? userId,
                                                            DataSourceRequest dataSourceRequest)
        {
            // The user's organizational structures are queried only when a user is given and the
            // request carries one of the two structure filters. Otherwise userOus stays null.
            List<Guid> userOus = null;
            if (userId.HasValue)
            {
                if (dataSourceRequest?.GetFilterByName("HorizonFilter.MyOrganizationalStructure") != null ||
                    dataSourceRequest?.GetFilterByName("HorizonFilter.OrganizationalStructureLevel") != null)
                {
                    userOus = _context.Person
                        .Where(x => x.Id == userId)
                        .Select(x => x.OrganizationPerson
                            .Where(p => p.OrganizationalStructureId != null)
                            .Select(p => p.OrganizationalStructureId.Value))
                        .FirstOrDefault()   // Liste oder null
                        .ToList();
                }
            }
            // The provider is called per filter field and returns an expression for the three
            // HorizonFilter members it knows. Returning null leaves the field to other handling.
            filterBuilder.AddFilterProvider(new FilterExpressionProvider(field =>
            {
                if (field.Member == "HorizonFilter.Mine")
                {
                    // "Mine" means one of three things: the user manages the item directly, the
                    // user belongs to the managing user group, or the item is the user's own
                    // person item.
                    return (c =>  (c.ManagedByPersonId != null && c.ManagedByPersonId == userId) ||
                                  (c.ManagedByUserGroupId != null && c.ManagedByUserGroup.UserGroupMember.Any(y => y.PersonId == userId)) ||
                                  (c.PersonId != null && c.PersonId == userId));
                }

                if (field.Member == "HorizonFilter.MyOrganizationalStructure")
                {
                    // When userOus is null this returns false for every row, so the filter matches
                    // nothing.
                    return (c => userOus != null 
                              && userOus.Contains(c.OrganizationalStructureId.GetValueOrDefault()));
                }

                if (field.Member == "HorizonFilter.OrganizationalStructureLevel")
                {
                    // The level filter applies only when the user belongs to exactly one
                    // structure. It then matches items in that structure or in its direct
                    // children, by ParentId. With zero or several structures no expression is
                    // returned.
                    if (userOus != null && userOus.Count == 1)
                    {
                        return (c => c.OrganizationalStructure != null &&
                                     (c.OrganizationalStructureId == userOus.First() || c.OrganizationalStructure.ParentId == userOus.First()));
                    }
                }

                return null;
            }));

            return filterBuilder;
        }

        private DataFilterBuilder<ConfigurationItemEF> ApplyDataSourceRequestFilter(DataFilterBuilder<ConfigurationItemEF> filterBuilder)
        {
            // Grid filters and sorts on the configuration items' custom attribute columns.
            var module = (int)Pelbefen.Shared.Common.MHModule.CMDB;
            var bo = (int)Pelbefen.Shared.Common.BusinessObjectType.ConfigurationItem;
            // The definitions are read synchronously, then filter and sort handlers are registered
            // for those attributes.
            var attributes = _context.AttributeDefinition.Where(x => x.Module == module && x.BusinessObject == bo).ToList();
            filterBuilder.AddAttributesFilterAndSortHandlers(attributes, _context);

            return filterBuilder;
        }

        /// <summary>
        /// This overload does no filtering, paging or sorting. It projects the query in the
        /// database into domain objects. Only the listed fields are filled, so LicenseId and
        /// DeploymentDate, for example, stay unset in the result.
        /// </summary>
        private async Task<DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>> GetAllAsync(IQueryable<ConfigurationItemEF> query)
        {

            // Map EF entities to domain models using LINQ/EF provider
            var items = await query.Select(x => new Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem
            {
                Id = x.Id,
                Name = x.Name,
                DisplayValue = x.DisplayValue,
                Description = x.Description,
                CITypeId = x.CITypeId,
                AssetId = x.AssetId,
                PersonId = x.PersonId,
                DocumentId = x.DocumentId,
                OrganizationId = x.OrganizationId,
                UserGroupId = x.UserGroupId,
                OrganizationalStructureId = x.OrganizationalStructureId,
                ManagedByPersonId = x.ManagedByPersonId,
                ManagedByUserGroupId = x.ManagedByUserGroupId,
                DomainControllerId = x.DomainControllerId,
                DirectoryServiceDn = x.DirectoryServiceDn,
                DirectoryServiceObjectId = x.DirectoryServiceObjectId,
                LocationStructureId = x.LocationStructureId,
                Disabled = x.Disabled,
                RemovedDate = x.RemovedDate,
                RemovedById = x.RemovedById
            }).ToListAsync();

            return new DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>(items);
        }

        public async Task<DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>> GetAllAsyncBase(Utilities.DataQueries.DataQuery dataQuery)
        {
            // Starts from the full entity set and drops removed items before the data query is
            // applied.
            var entityRepository = GetEntityRepository().AsQueryable();
            entityRepository = entityRepository.Where(x => !x.RemovedDate.HasValue);
            entityRepository.AsNoTracking();
            return await GetAllAsync(entityRepository, dataQuery);
        }


        public async Task EditConfigurationItemAsync(Domain.Entities.CMDB.ConfigurationItems.ConfigurationItemToEdit dao)
        {
            // Looks the item up by id. Its attribute values are loaded next, so the tracked
            // collection is in place before it is replaced.
            var entity = await GetEntityRepository().FindAsync(dao.Id);

            await ApplyIncludesAsync(entity, new DataQuery()
                .AddWith("AttributeValues"));

            // All of the listed fields are overwritten from the input, including nulls, so the
            // caller must pass complete values. The changes are only tracked and reach the
            // database when the caller saves.
            entity.CITypeId = dao.CITypeId;
            entity.Name = dao.Name;
            entity.Description = dao.Description;
            entity.DisplayValue = dao.DisplayValue;
            entity.AssetId = dao.AssetId;
            entity.PersonId = dao.PersonId;
            entity.UserGroupId = dao.UserGroupId;
            entity.LicenseId = dao.LicenseId;

            entity.DocumentId = dao.DocumentId;
            entity.OrganizationId = dao.OrganizationId;
            entity.LocationStructureId = dao.LocationStructureId;
            entity.OrganizationalStructureId = dao.OrganizationalStructureId;
            // The whole attribute value collection is replaced by the mapped input list rather
            // than merged.
            entity.AttributeValues = mapper.Map<List<AttributeValueEF<ConfigurationItemEF>>>(dao.AttributeValues);
            entity.Disabled = dao.Disabled;
            entity.DeploymentDate = dao.DeploymentDate;
        }

         
        public async Task EditConfigurationItemwithoutCommit(Domain.Entities.Users.Person p)
        {
            // Updates only the first item linked to the person. If there is none, nothing happens.
            // Nothing is saved here.
            var ci = await GetEntityRepository().Where(x => x.PersonId == p.Id).FirstOrDefaultAsync();
            if (ci != null)
            {
                ci.Name = p.FullName;
                ci.Disabled = p.Disabled;
                ci.DisplayValue = p.DisplayValue;
            }
        }


        public async Task EditConfigurationItemwithoutCommit(UserGroup g, Guid ciTypeId)
        {
            // Finds the first item linked to the user group. Name, description, structure and type
            // are copied, and the changes stay unsaved.
            var ci = await GetEntityRepository().Where(x => x.UserGroupId.HasValue && x.UserGroupId == g.Id).FirstOrDefaultAsync();
            if (ci != null)
            {
                ci.Name = g.Name;
                // An empty or null display name falls back to the group name. For example,
                // DisplayName "" and Name "Admins" give DisplayValue "Admins".
                ci.DisplayValue = !string.IsNullOrEmpty(g.DisplayName) ? g.DisplayName : g.Name;
                ci.Description = g.Description;
                ci.OrganizationalStructureId = g.OrganizationalStructureId;
                ci.CITypeId = ciTypeId;
            }
        }

        public async Task<int> EditCIPersonDisabled(Guid personId, bool v)
        {
            // ExecuteUpdateAsync sends one UPDATE straight to the database, bypassing the change
            // tracker. It takes effect without a save and returns the number of rows changed, for
            // example 0 when the person has no item.
            return await _context.ConfigurationItem.Where(x => x.PersonId.HasValue && x.PersonId == personId)
                            .ExecuteUpdateAsync(x =>
                            {
                                x.SetProperty(p => p.Disabled, v);
                            });
        }
            /// <summary>
        /// Configuration items (not removed, archived or liquidated; disabled ones only when asked
        /// for) of the given types or their direct sub-types that the user may see, with their
        /// attribute values.
        /// </summary>
        public async Task<DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>> GetAllWithCITypeAttributeValues(
            List<Guid> ciTypeIds,
            List<ConfigurationItemDataAccessLevel> accessLevel,
            GetConfigurationItemWithBaseTypeQuery request)
        {
            // Expands the requested types to themselves plus their direct sub-types only. For
            // example, with A the parent of B and B the parent of C, asking for [A] gives A and B
            // but not C.
            var typeIds = await _context.AssetCIType
                .Where(x => ciTypeIds.Contains(x.Id) || (x.ParentId != null && ciTypeIds.Contains(x.ParentId.Value)))
                .Select(x => x.Id)
                .ToListAsync();

            // Attribute values and their definitions are included here, so they come back with
            // each item.
            IQueryable<ConfigurationItemEF> query = _context.ConfigurationItem
                .Include(x => x.AttributeValues).ThenInclude(x => x.Definition)
                .Where(x => typeIds.Contains(x.CITypeId) && x.RemovedDate == null && x.ArchivingDate == null && x.LiquidatedDate == null);

            // A null access level list applies no access restriction.
            if (accessLevel != null)
            {
                query = query.Where(new Pelbefen.Domain.Specifications.ConfigurationItems.ConfigurationItemAccessibleSpecification(accessLevel).ToExpression());
            }
            // IncludeDisabled comes from the request. When it is false, disabled items are
            // dropped.
            if (!request.IncludeDisabled)
            {
                query = query.Where(x => !x.Disabled);
            }

            return await GetAllAsync(query.AsNoTracking(), request);
        }
}
}
