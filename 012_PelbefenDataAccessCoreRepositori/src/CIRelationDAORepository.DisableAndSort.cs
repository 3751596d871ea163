/*
 * Soft-disables configuration item relations and builds sort key selectors for relation grid
 * queries. The two DisableAsyncWithoutCommit overloads load a tracked entity and set its disable
 * fields, so the change is only saved when the context is saved elsewhere. DisableManyAsync
 * instead writes straight to the database in one bulk update. GetSortExpressionGetAllAsync turns a
 * grid sort member into an expression over related entities, and returns null for members it does
 * not know.
 */
using AutoMapper;
using Kendo.Mvc;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Shared.UIConfiguration;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.CMDB.CIRelation;
using Pelbefen.Web.DTO.CMDB.CIRelation.Queries;
using Pelbefen.Web.DTO.CMDB.Protocol;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;


namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class CIRelationDAORepository : CRUDDAORepository<CIRelation, ConfigurationItemRelationEF>
    {
        public async Task DisableAsyncWithoutCommit(Guid configurationItemRelationId, Guid personId, Guid? identityId, Guid? issueId = null, Guid? issueRelationId = null)
        {
            // The id must match an existing relation: FindAsync yields null otherwise, and the
            // assignment below would then fail.
            var entity = await GetEntityRepository().FindAsync(configurationItemRelationId);
            entity.Disabled = true;
            // An empty personId skips the name lookup, so DisabledBy keeps whatever it held
            // before.
            if(personId != default)
            {
                entity.DisabledBy = await QueryGetPersonFullName(personId);
            }
            // A null or empty identityId leaves DisabledByUserId unchanged.
            if (identityId.HasValue && identityId != default(Guid))
            {
                entity.DisabledByUserId = identityId;
            }
            entity.DisabledDate = DateTime.UtcNow;
            // Unlike the user fields, the issue links are always overwritten, so passing null
            // clears earlier values.
            entity.DisablingIssueId = issueId;
            entity.DisablingIssueRelationId = issueRelationId;
        }
        
        /// <summary>
        /// Takes the disabling name as given and leaves the user id and issue links untouched.
        /// </summary>
        public async Task DisableAsyncWithoutCommit(Guid configurationItemRelationId, string disabledBy)
        {
            var entity = await GetEntityRepository().FindAsync(configurationItemRelationId);
            entity.Disabled = true;
            entity.DisabledBy = disabledBy;
            entity.DisabledDate = DateTime.UtcNow;
        }


        public async Task DisableManyAsync(IEnumerable<Guid> configurationItemRelationIds, string disabledBy)
        {
            // ExecuteUpdateAsync sends one UPDATE at once and bypasses change tracking, so it is
            // not part of any pending save. Entities already tracked in memory keep their old
            // values. An empty id list matches no rows.
            await _context.ConfigurationItemRelation
                .Where(x => configurationItemRelationIds.Contains(x.Id))
                .ExecuteUpdateAsync(setters => setters
                    .SetProperty(x => x.Disabled, true)
                    .SetProperty(x => x.DisabledBy, disabledBy)
                    .SetProperty(x => x.DisabledDate, DateTime.UtcNow));
        }
        
        /// <summary>
        /// Yields null when no person has this id.
        /// </summary>
        private async Task<String?> QueryGetPersonFullName(Guid? id) => await _context.Person.Where(x => x.Id == id).Select(x => x.FullName).FirstOrDefaultAsync();
        
        /// <summary>
        /// Returns true only when the settings, their column list and a column with this field all
        /// exist and that column is not hidden. Any missing piece gives false.
        /// </summary>
        private bool GridColumnIsVisible(GridSettings? s, string columnName)
            => s?.Columns?.Where(x => x.Field == columnName).FirstOrDefault() is { } columnSettings && !columnSettings.Hidden;


        public DbSet<Pelbefen.DataAccess.Entities.Models.ConfigurationItemRelationEF> EFContext => _context.ConfigurationItemRelation;

        private Expression<Func<ConfigurationItemRelationEF, object>> GetSortExpressionGetAllAsync(SortDescriptor sort)
        {
            if (sort.Member == RelationTypeName)
            {
                // Sorts by the relation type name entry in the context's UserLanguage. A missing
                // translation gives a null key.
                return y => y.ConfigurationItemRelationType.Name.Entries.FirstOrDefault(x => x.LanguageCode == _context.UserLanguage).Text;
            }
            if (sort.Member == RelationTypeInverseName)
            {
                return y => y.ConfigurationItemRelationType.InverseName.Entries.FirstOrDefault(x => x.LanguageCode == _context.UserLanguage).Text;
            }
            if (sort.Member == "ParentConfigurationItemPersonOrganization")
                return y => y.ParentConfigurationItem.Person.OrganizationPerson.Select(x => x.Organization.Name).FirstOrDefault();
            if (sort.Member == "ChildConfigurationItemPersonOrganization")
                return y => y.ChildConfigurationItem.Person.OrganizationPerson.Select(x => x.Organization.Name).FirstOrDefault();
            if (sort.Member == "ParentConfigurationItemInventoryNo")
                return y => y.ParentConfigurationItem.Asset.InventoryNo;
            if (sort.Member == "ChildConfigurationItemInventoryNo")
                return y => y.ChildConfigurationItem.Asset.InventoryNo;
            if (sort.Member == "ParentConfigurationItemOrganizationalStructureFullPathName")
                return y => y.ParentConfigurationItem.OrganizationalStructure.FullPathName;
            if (sort.Member == "ChildConfigurationItemOrganizationalStructureFullPathName")
                return y => y.ChildConfigurationItem.OrganizationalStructure.FullPathName;
            if (sort.Member == "ParentConfigurationItemLocationStructureFullPathName")
                return y => y.ParentConfigurationItem.LocationStructure.FullPathName;
            if (sort.Member == "ChildConfigurationItemLocationStructureFullPathName")
                return y => y.ChildConfigurationItem.LocationStructure.FullPathName;
            if (sort.Member == "LocationStructureName")
                return y => y.LocationStructure.Name;
            if (sort.Member == "OrganizationalStructureName")
                return y => y.OrganizationalStructure.Name;
            if (sort.Member == "IsActive")
                return y => !y.Disabled;
            // Callers get null for any unrecognised member and must handle it themselves.
            return null;
        }
    }
}
