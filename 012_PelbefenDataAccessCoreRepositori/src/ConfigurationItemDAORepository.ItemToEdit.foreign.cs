/*
 * Reads one configuration item by id in two shapes: a flat edit model built by a server-side
 * projection, and a domain item whose attribute values, their attributes and data types are loaded
 * through includes and converted by MapEntity. Both methods start from GetEntityRepository, filter
 * on the id, take the first match and wrap it in a DataAccessResult. Neither method changes the
 * database.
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
        /// Returns null inside the result when no item matches, since FirstOrDefaultAsync is used
        /// on the projection.
        /// </summary>
        public async Task<DataAccessResult<ConfigurationItemToEdit>> GetConfigurationItemToEditAsync(Guid id)
        {

            // Everything, including the relation list, is one LINQ projection that EF translates
            // to SQL. Only the listed columns are read, and navigation reads such as
            // x.DomainController.DomainControllerName or r.Authority.Name become joins rather than
            // loaded entities. DomainController is built only when DomainControllerId has a value,
            // so the (Guid) cast never meets null. RelatedConfigurationItems comes only from
            // FromConfigurationItemRelations. Active is true only when a relation's stored Status
            // integer equals ConfigurationitemRelationStatus.Active.ToInt32(); any other status
            // gives false.
            return new DataAccessResult<ConfigurationItemToEdit>(await GetEntityRepository()
                .Where(x => x.Id == id)
                .Select(x => new ConfigurationItemToEdit()
                {
                    Id = x.Id,
                    Name = x.Name,
                    Description = x.Description,
                    RemovedDate = x.RemovedDate,
                    CITypeId = x.CITypeId,
                    AssetId = x.AssetId,
                    PersonId = x.PersonId,
                    OrganizationId = x.OrganizationId,
                    UserGroupId = x.UserGroupId,
                    OrganizationalStructureId = x.OrganizationalStructureId,
                    ManagedByPersonId = x.ManagedByPersonId,
                    ManagedByUserGroupId = x.ManagedByUserGroupId,
                    DomainController = x.DomainControllerId != null ? new TreeComboBoxModel() { Id = (Guid)x.DomainControllerId, Name = x.DomainController.DomainControllerName, Description = x.DomainController.DomainControllerAddress } : null,
                    DirectoryServiceDn = x.DirectoryServiceDn,
                    DirectoryServiceObjectId = x.DirectoryServiceObjectId,
                    LocationStructureId = x.LocationStructureId,
                    Disabled = x.Disabled,
                    RemovedById = x.RemovedById,
                    DeploymentDate = x.DeploymentDate,
                    RelatedConfigurationItems = x.FromConfigurationItemRelations.Select(r => new ConfigurationItemToEditRelation()
                    {
                        Active = r.Status == ConfigurationitemRelationStatus.Active.ToInt32(),
                        Id = r.Id,
                        Authority = new TreeComboBoxModel()
                        {
                            Id = r.AuthorityId,
                            Name = r.Authority.Name
                        },
                        Provision = r.Provision,
                        RightOfConsent = r.RightOfConsent,
                        UploadPermission = r.UploadPermission,
                        DownloadPermission = r.DownloadPermission,
                        RelationType = new TreeComboBoxModel()
                        {
                            Id = r.RelationTypeId,
                            Name = r.RelationType.Name
                        },
                        Role = new TreeComboBoxModel()
                        {
                            Id = r.AuthorizationRoleId,
                            Name = r.AuthorizationRole.Name
                        },
                        ConfigurationItem = new TreeComboBoxModel()
                        {
                            Id = r.FromConfigurationItemId,
                            Name = r.FromConfigurationItem.Name,
                            AdditionalInfo = ConfigurationItemTypeSystemTypes.Person.GetEnumDescription()
                        }
                    }).ToList(),
                }).FirstOrDefaultAsync());
        }

        /// <summary>
        /// Returns the domain model instead of a projection. The entity and its AttributeValues,
        /// Attribute and DataType chain are materialised as EF entities and then converted by
        /// MapEntity, so changing the include chain changes what MapEntity can fill.
        /// </summary>
        public async Task<DataAccessResult<ConfigurationItem>> GetWithAttributeValuesAttributeAsync(Guid id)
        {
            // Loads the full entity graph of attribute values, their attribute and its data type
            // so MapEntity can fill them; ordering by DisplayValue only matters if several rows
            // share the id.
            var entity = await GetEntityRepository()
                .Where(x => x.Id == id)
                .Include(attr => attr.AttributeValues)
                    .ThenInclude(vl => vl.Attribute)
                        .ThenInclude(vl => vl.DataType)
                .OrderByDescending(x => x.DisplayValue).
                 FirstOrDefaultAsync();

            // entity is null when the id does not exist; the result then depends on how MapEntity
            // handles null.
            return new DataAccessResult<ConfigurationItem>(MapEntity(entity));
        }
        }
    }
