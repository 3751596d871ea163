/*
 * Reads configuration items from the EF context in several shapes. The GetAsync overloads project
 * entity rows field by field into domain ConfigurationItem objects and wrap the list in a
 * DataAccessResult; the DataQuery overload uses that plain projection unless dataQuery.With is
 * set, in which case it builds the query through ApplyWith and hands it to the base class. Most
 * helper lookups select a single column and turn the Guid default into null. The edit lookup runs
 * two queries: a projection for the form fields, then a no-tracking load of attribute values with
 * their definitions, mapped through MapEntity.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Utilities.DataQueries;
using System.Data;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class ConfigurationItemDAORepository : CRUDDAORepository<ConfigurationItem, ConfigurationItemEF>
    {
        /// <summary>
        /// The result holds a list that is empty when no row has this id; removed items are not
        /// filtered out, so RemovedDate is returned for callers to check.
        /// </summary>
        public override async Task<DataAccessResult<ConfigurationItem>> GetAsync(Guid id)
        {

            return new DataAccessResult<ConfigurationItem>(await GetEntityRepository()
                .Where(x => x.Id == id)
                .Select(x => new ConfigurationItem()
                {
                    Id = x.Id,
                    Name = x.Name,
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
                    RemovedById = x.RemovedById,
                    DeploymentDate = x.DeploymentDate,
                 }).ToListAsync());
        }

        /// <summary>
        /// Like the single-id overload, this projection fills DeploymentDate from the stored
        /// value.
        /// </summary>
        public override async Task<DataAccessResult<ConfigurationItem>> GetAsync(List<Guid> ids)
        {
            // EF translates ids.Contains into an IN list, so an empty ids list gives an empty
            // result and repeated ids do not repeat rows.
            return new DataAccessResult<ConfigurationItem>(await GetEntityRepository()
             .Where(c => ids.Contains(c.Id))
             .Select(x => new ConfigurationItem()
             {
                 Id = x.Id,
                 Name = x.Name,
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
                 RemovedById = x.RemovedById,
                 DeploymentDate = x.DeploymentDate
             }).ToListAsync());
        }

        public override async Task<DataAccessResult<ConfigurationItem>> GetAsync(Guid id, DataQuery dataQuery)
        {
            // Without With, the call falls back to the single-id projection and the rest of
            // dataQuery is not read on that path.
            if (dataQuery.With == null)
                return await GetAsync(id);

            // The query is shaped by ApplyWith first, and the base GetAsync then receives it
            // together with the id and dataQuery.
            var query = GetEntityRepository().AsQueryable();
            query = ApplyWith(query, dataQuery);
            return await base.GetAsync(query, id, dataQuery);
        }

        public Task<DataAccessResult<ConfigurationItem>> GetByDomainObjectIdAsync(string domainObjectId)
        {
            // Only items that are not removed and whose own DirectoryServiceObjectId matches are
            // passed to GetAllAsync.
            return GetAllAsync(_context.ConfigurationItem.Where(c => c.DirectoryServiceObjectId == domainObjectId && c.RemovedDate == null));
        }

        public async Task<ConfigurationItem?> GetConfigurationItemByUserGroupId(Guid userGroupId)
        {
            // No RemovedDate filter here, and no ordering, so when several items share the group
            // the one returned is whichever the database yields first.
            var ci = await GetAllAsync(_context.ConfigurationItem.Where(x => x.UserGroupId != null && x.UserGroupId == userGroupId));
            return ci.Data.FirstOrDefault();
        }

        #region Helper Methods

        public async Task<Guid?> GetConfigurationItemIdByUserGroupId(Guid id)
        {
            // Only items that are not removed count. With no match, FirstOrDefaultAsync on a Guid
            // column yields Guid.Empty, which the next line turns into null.
            Guid result = await _context
                .ConfigurationItem.Where(x => x.UserGroupId == id && x.RemovedDate == null)
                .Select(x => x.Id)
                .FirstOrDefaultAsync();
            return result != default(Guid) ? result : null;
        }

        /// <summary>
        /// Unlike the user-group lookup above, this lookup does not exclude removed items; the VI
        /// element, asset and organization lookups below behave the same way.
        /// </summary>
        public async Task<Guid?> GetConfigurationItemIdByPersonId(Guid id)
        {
            Guid result = await _context
                .ConfigurationItem.Where(x => x.PersonId == id)
                .Select(x => x.Id)
                .FirstOrDefaultAsync();
            return result != default(Guid) ? result : null;
        }

        public async Task<Guid?> GetConfigurationItemIdByPersonDomain(Guid domainControllerId, string domainControllerAddressOrName, string dn)
        {
            // An item matches when it and its person are both not removed, the person's DN equals
            // dn exactly, and either the person's controller id equals domainControllerId or that
            // controller's address equals domainControllerAddressOrName.
            Guid? result = await _context.ConfigurationItem
                .Where(x => x.RemovedDate == null && x.PersonId != null && x.Person != null && x.Person.RemovedDate == null
                            && (x.Person.DomainControllerId == domainControllerId || x.Person.DomainController.DomainControllerAddress == domainControllerAddressOrName)
                            && x.Person.DirectoryServiceDn == dn)
                .Select(x => x.Id)
                .FirstOrDefaultAsync();
            // Selecting x.Id gives Guid.Empty rather than null when nothing matches, so the empty
            // Guid is mapped to null here.
            result = result != Guid.Empty ? result : null;
            return result;
        }

        public async Task<Guid?> GetConfigurationItemIdByPersonDomainObjectId(string domainUserId)
        {
            Guid? result = await _context.ConfigurationItem
                .Where(x => x.RemovedDate == null && x.PersonId != null && x.Person != null && x.Person.RemovedDate == null
                            && x.Person.DirectoryServiceObjectId == domainUserId)
                .Select(x => x.Id)
                .FirstOrDefaultAsync();
            result = result != Guid.Empty ? result : null;
            return result;
        }

        /// <summary>
        /// The id is matched on VInfrastructureElementId and a missing row becomes null through the
        /// Guid.Empty check.
        /// </summary>
        public async Task<Guid?> GetConfigurationItemIdByVIElementId(Guid vIElementId)
        {
            Guid result = await _context
                 .ConfigurationItem.Where(x => x.VInfrastructureElementId == vIElementId)
                .Select(x => x.Id)
                .FirstOrDefaultAsync();
            return result != default(Guid) ? result : null;
        }

        public async Task<ConfigurationItem?> GetConfigurationItemByVIElementIdWithAttributes(Guid vIElementId)
        {
            // This query is tracked and loads AttributeValues so that MapEntity sees them;
            // Definition is not included here, unlike in WithAttributeValues.
            var entity = await GetEntityRepository()
                .Include(x => x.AttributeValues)
                .Where(x => x.VInfrastructureElementId == vIElementId)
                .FirstOrDefaultAsync();

            return entity == null ? null : MapEntity(entity);
        }

        public async Task<Guid?> GetConfigurationItemIdByObjectIdOrVIElementId(string id, Guid? vIElementId = null)
        {
            // When vIElementId is null the HasValue test is false and only ObjectId decides the
            // match; with a value, either field matching is enough.
            Guid result = await _context
                .ConfigurationItem.Where(x => x.ObjectId == id || (vIElementId.HasValue && x.VInfrastructureElementId == vIElementId))
                .Select(x => x.Id)
                .FirstOrDefaultAsync();
            return result != default(Guid) ? result : null;
        }

        public async Task<Guid?> GetConfigurationItemIdByAssetId(Guid id)

        {
            Guid result = await _context
                .ConfigurationItem.Where(x => x.AssetId == id)
                .Select(x => x.Id)
                .FirstOrDefaultAsync();
            return result != default(Guid) ? result : null;
        }

        public async Task<Guid?> GetConfigurationItemIdByOrganizationtId(Guid id)

        {
            Guid result = await _context
                .ConfigurationItem.Where(x => x.OrganizationId == id)
                .Select(x => x.Id)
                .FirstOrDefaultAsync();
            return result != default(Guid) ? result : null;
        }

        public async Task<Guid> GetConfigurationItemTypeId(Guid id)

        {
            // FirstAsync throws InvalidOperationException when no item has this id, unlike the
            // FirstOrDefaultAsync lookups around it.
            return await _context
                .ConfigurationItem.Where(x => x.Id == id)
                .Select(x => x.CITypeId)
                .FirstAsync();
        }

        public async Task<Guid?> GetConfigurationItemTypeSystemCode(Guid id)

        {
            // The value is returned as FirstOrDefaultAsync yields it, with no Guid.Empty-to-null
            // step, so a missing item gives that column type's default.
            return await _context
                .ConfigurationItem.Where(x => x.Id == id)
                .Select(x => x.CIType.SystemTypeCode)
                .FirstOrDefaultAsync();
        }

        public async Task<Guid?> GetConfigurationItemTypeIconId(Guid configurationItemId)
        {
            var iconId = await _context.ConfigurationItem
                .Where(x => x.Id == configurationItemId)
                .Select(x => x.CIType.IconFileResourceId)
                .FirstOrDefaultAsync();

            // Both a missing item and an empty Guid icon id come back as null.
            return iconId == default(Guid) ? null : iconId;
        }

        public async Task<string> GetConfigurationItemName(Guid id)
        {
            // Returns null when no item has this id, even though the declared type is a
            // non-nullable string.
            return await _context.ConfigurationItem
                .Where(x => x.Id == id)
                .Select(x => x.Name)
                .FirstOrDefaultAsync();
        }

        public async Task<string> GetConfigurationItemDisplayValue(Guid id)

        {
            return await _context
                .ConfigurationItem.Where(x => x.Id == id)
                .Select(x => x.DisplayValue)
                .FirstOrDefaultAsync();
        }

        public async Task<string> GetConfigurationItemDirectoryServiceDn(Guid id)
        {
            return await _context.ConfigurationItem
                .Where(x => x.Id == id)
                .Select(x => x.DirectoryServiceDn)
                .FirstOrDefaultAsync();
        }

        public async Task<Guid?> GetConfigurationItemAssetId(Guid configurationItemId)
        {
            var possibleAssetId = await _context.ConfigurationItem
                                                .Where(x => x.Id == configurationItemId)
                                                .Select(x => x.AssetId)
                                                .FirstOrDefaultAsync();

            // The default(Guid) comparison turns an Guid.Empty AssetId into null as well as a
            // missing row or null column.
            return possibleAssetId == default(Guid) ? null : possibleAssetId;
        }

        public async Task<Guid?> GetConfigurationItemPersonId(Guid configurationItemId)
        {
            var possiblePersonId = await _context.ConfigurationItem
                .Where(x => x.Id == configurationItemId)
                .Select(x => x.PersonId)
                .FirstOrDefaultAsync();

            // As with the asset id, a missing row, a null PersonId and an empty Guid all give
            // null.
            return possiblePersonId == default(Guid) ? null : possiblePersonId;
        }

        #endregion Helper Methods

        /// <summary>
        /// The configuration item as edited in the form (its own fields and the names of what it
        /// points to); null inside the result when no item matches.
        /// </summary>
        public async Task<DataAccessResult<ConfigurationItemToEdit>> GetConfigurationItemToEditAsync(Guid id)
        {
            // The projection runs as one SQL query; when it finds no row the pattern fails and the
            // result holds null, and only for a found item does a second query fetch attribute
            // values. PersonFullName uses DisplayName if set, otherwise FirstName + " " +
            // LastName, so FirstName "X" and LastName "Y" with no DisplayName give "X Y".
            return new DataAccessResult<ConfigurationItemToEdit>(await GetEntityRepository()
                .Where(x => x.Id == id)
                .Select(x => new ConfigurationItemToEdit()
                {
                    Id = x.Id,
                    CITypeId = x.CITypeId,
                    Name = x.Name,
                    Description = x.Description,
                    DisplayValue = x.DisplayValue,
                    AssetId = x.AssetId,
                    AssetDisplayValue = x.Asset != null ? x.Asset.DisplayValue : null,
                    PersonId = x.PersonId,
                    PersonFullName = x.Person != null ? (x.Person.DisplayName ?? x.Person.FirstName + " " + x.Person.LastName) : null,
                    LicenseId = x.LicenseId,
                    DocumentId = x.DocumentId,
                    DocumentDisplayName = x.Document != null ? x.Document.Name : null,
                    OrganizationId = x.OrganizationId,
                    OrganizationName = x.Organization != null ? x.Organization.Name : null,
                    LocationStructureId = x.LocationStructureId,
                    LocationStructureFullPathName = x.LocationStructure != null ? x.LocationStructure.FullPathName : null,
                    OrganizationalStructureId = x.OrganizationalStructureId,
                    OrganizationalStructureFullPathName = x.OrganizationalStructure != null ? x.OrganizationalStructure.FullPathName : null,
                    UserGroupId = x.UserGroupId,
                    UserGroupDisplayName = x.UserGroup != null ? (x.UserGroup.DisplayName ?? x.UserGroup.Name) : null,
                    LicenseInventoryId = x.LicenseInventoryId,
                    VInfrastructureElementId = x.VInfrastructureElementId,
                    Disabled = x.Disabled,
                    ObjectId = x.ObjectId,
                    DeploymentDate = x.DeploymentDate
                }).FirstOrDefaultAsync() is { } item ? await WithAttributeValues(item) : null);
        }

        /// <summary>The item's attribute values with their definitions, as the edit form and its handler read them.</summary>
        private async Task<ConfigurationItemToEdit> WithAttributeValues(ConfigurationItemToEdit item)
        {
            // AsNoTracking keeps this read out of the change tracker. FirstAsync throws if the
            // item was deleted between the projection and this query.
            var entity = await GetEntityRepository().AsNoTracking()
                .Include(x => x.AttributeValues).ThenInclude(x => x.Definition)
                .FirstAsync(x => x.Id == item.Id);
            // Only AttributeValues are taken from the mapped entity; every other field keeps the
            // value from the projection.
            item.AttributeValues = MapEntity(entity).AttributeValues;
            return item;
        }
    }
}
