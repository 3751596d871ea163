/*
 * Imports organizational structures from a data file, working out each row's organization and
 * parent from a path whose segments are separated by space, backslash, space. InitObjects first
 * loads every existing structure and organization into in-memory lists. The path lookups read
 * these lists, and SaveNewObject adds to them as rows are saved. MapValue turns the full-path
 * column into OrganizationId and ParentId and copies name and description directly. Each save then
 * rebuilds FullPathName from the parent chain before adding or editing through the repository.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Shared;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.BusinessLogic.CMDB.Services
{
using Organization = Pelbefen.Domain.Entities.Organizations.Organization;
using OrganizationalStructure = Pelbefen.Domain.Entities.Organizations.OrganizationalStructure;
    public class OrganizationalStructureDataFileImportService : DataFileImportService
    {
        /// <summary>
        /// Supplies the translated labels of the three destination attributes.
        /// </summary>
        private readonly IStringLocalizer<SharedResource> sharedLocalizer;
        /// <summary>
        /// Structures known to this run: filled by InitObjects and extended by SaveNewObject. It is
        /// searched both to find parents from a path and to walk ancestors when full paths are
        /// rebuilt.
        /// </summary>
        protected List<OrganizationalStructure> organizationalStructures { get; set; }
        /// <summary>
        /// Loaded once by InitObjects and matched by exact name against the first path segment.
        /// </summary>
        protected List<Organization> organizations { get; set; }

        public OrganizationalStructureDataFileImportService(DAOContext context, IStringLocalizer<SharedResource> sharedLocalizer, ILogger<DataFileImportService> logger, IServiceScopeFactory scopeFactory) : base(context, logger, scopeFactory)
        {
            this.sharedLocalizer = sharedLocalizer;
        }

        /// <summary>
        /// Must run before mapping or saving, because the path lookups and full-path generation
        /// read only these lists. Existing structures are also added to the inherited models
        /// collection.
        /// </summary>
        protected override async Task<bool> InitObjects()
        {
            organizationalStructures = (await context.OrganizationalStructuresRepository.GetAllAsync()).Data;
            organizations = (await context.OrganizationsRepository.GetAllAsync()).Data;

            organizationalStructures.ForEach(x => models.Add(x));
            return true;
        }

        /// <summary>
        /// The Name values here are the keys MapValue switches on; each attribute keeps a fixed Id.
        /// </summary>
        protected override async Task<List<AttributeDefinition>> GetDestinationAttributes()
        {
            return new List<AttributeDefinition>()
            {
                new AttributeDefinition { Id = new Guid("24E3C086-D39E-4C0F-A1A4-11D062CFE13E"), Name = nameof(OrganizationalStructure.FullPathName), Label = Domain.Entities.Translations.Translation.Create("Organizational structure - full path", "Organizational structure - full path", sharedLocalizer["Organizational structure - full path"].Value), SystemAttributeCode = SystemAttributeCode.AssetOrganizationalStructure },
                new AttributeDefinition { Id = new Guid("23660233-515A-42A1-9D10-DF2D6EDEB845"), Name = "OrganizationalStructureName", Label =  Domain.Entities.Translations.Translation.Create("Name", "Name", sharedLocalizer["Name"].Value), SystemAttributeCode = SystemAttributeCode.AssetOrganizationalStructure },
                new AttributeDefinition { Id = new Guid("FCB7FD65-1339-4C8C-9FA3-C81AF5171A9D"), Name = "OrganizationalStructureDescription", Label =  Domain.Entities.Translations.Translation.Create("Description", "Description", sharedLocalizer["Description"].Value), SystemAttributeCode = SystemAttributeCode.AssetOrganizationalStructure },
            };
        }

        /// <summary>
        /// The new structure gets a fresh Id before mapping, and a failed MapFields discards the
        /// row by returning null.
        /// </summary>
        protected override async Task<BaseModel?> GetNewObject(string[] sourceObject, List<DataSourceAttributePair> mappings)
        {
            OrganizationalStructure newOrganizationalStructure = new OrganizationalStructure();
            newOrganizationalStructure.Id = Guid.NewGuid();
            if (!await MapFields(sourceObject, newOrganizationalStructure, mappings))
                return null;
            return newOrganizationalStructure;
        }

        /// <summary>
        /// Climbs ParentId links through the in-memory list, prepending each ancestor's name and
        /// then the organization name. For example, Helpdesk under IT under HQ in organization OrgA
        /// becomes OrgA \ HQ \ IT \ Helpdesk. A parent missing from the list ends the climb, and a
        /// missing organization leaves that first segment out.
        /// </summary>
        private void GenerateFullPathOrganizationalStructure(OrganizationalStructure organizationalStructure)
        {
            if(organizationalStructure != null)
            {
                Guid? actOrganizationalStructureId = organizationalStructure.ParentId;
                string fullPathName = organizationalStructure.Name;
                while (actOrganizationalStructureId != null)
                {
                    OrganizationalStructure? organizationalStructureFromList = organizationalStructures.Where(x => x.Id == actOrganizationalStructureId).FirstOrDefault();
                    if (organizationalStructureFromList != null)
                    {
                        fullPathName = $"{organizationalStructureFromList.Name} \\ {fullPathName}";
                        actOrganizationalStructureId = organizationalStructureFromList.ParentId;
                    }
                    else
                        actOrganizationalStructureId = null;
                }

                Organization? organization = organizations.Where(x => x.Id == organizationalStructure.OrganizationId).FirstOrDefault();
                if (organization != null)
                    fullPathName = $"{organization.Name} \\ {fullPathName}";

                organizationalStructure.FullPathName = fullPathName;
            }
        }

        /// <summary>
        /// Splits on the separator, dropping empty pieces, and returns the organization whose name
        /// equals the first piece, or null for an empty path.
        /// </summary>
        private Organization? GetOrganizationByFullPath(string strPath)
        {
            List<string> paths = strPath.Split(" \\ ", StringSplitOptions.RemoveEmptyEntries).ToList();
            return paths.Count > 0 ? organizations.Where(x => x.Name == paths[0]).FirstOrDefault() : null;
        }

        /// <summary>
        /// Reads the path as organization, root structure, intermediate structures, and finally the
        /// row's own name, which is ignored. With fewer than three segments the structure is
        /// top-level and the result is null. For OrgA \ HQ \ IT \ Helpdesk, HQ must have no parent
        /// and belong to OrgA; IT is then looked up as HQ's child and returned. Any step that is
        /// not found yields null.
        /// </summary>
        private OrganizationalStructure? GetParentOrganizationalStructureByFullPath(string strPath)
        {
            OrganizationalStructure? retVal = null;
            Organization? actOrganization = GetOrganizationByFullPath(strPath);
            if(actOrganization != null)
            {
                List<string> paths = strPath.Split(" \\ ", StringSplitOptions.RemoveEmptyEntries).ToList();
                if(paths.Count > 2)
                {
                    retVal = organizationalStructures.Where(x => x.Name == paths[1] && x.ParentId == null && x.OrganizationId == actOrganization.Id).FirstOrDefault();
                    if(retVal != null)
                    {
                        for (int i = 2; i < paths.Count - 1; i++)
                        {
                            retVal = organizationalStructures.Where(x => x.Name == paths[i] && x.ParentId == retVal.Id && x.OrganizationId == actOrganization.Id).FirstOrDefault();
                            if (retVal == null)
                                return null;
                        }
                    }
                }
            }
            return retVal;
        }

        protected override async Task<bool> MapValue(AttributeDefinition destinationAttribute, BaseModel destinationObject, object? propertyValue)
        {
            // Every value becomes a trimmed string, with null turned into an empty string, so the
            // string casts below hold.
            propertyValue = (propertyValue?.ToString() ?? "").Trim();
            // An organization or parent that cannot be found leaves the matching Id unchanged. If
            // OrganizationId stays empty, SaveNewObject later rejects the row.
            if (destinationAttribute.Name == nameof(OrganizationalStructure.FullPathName))
            {
                Organization? organization = GetOrganizationByFullPath((string)propertyValue);
                if (organization != null)
                    (destinationObject as OrganizationalStructure).OrganizationId = organization.Id;
                OrganizationalStructure? parent = GetParentOrganizationalStructureByFullPath((string)propertyValue);
                if (parent != null)
                    (destinationObject as OrganizationalStructure).ParentId = parent.Id;
            }
            else if (destinationAttribute.Name == "OrganizationalStructureName")
                (destinationObject as OrganizationalStructure).Name = (string)propertyValue;
            else if (destinationAttribute.Name == "OrganizationalStructureDescription")
                (destinationObject as OrganizationalStructure).Description = (string)propertyValue;
            else
            {
                // Any other attribute is set by property name, after a uniqueness check when the
                // attribute is marked unique. A failed check fails the whole mapping.
                if (destinationAttribute.Unique && !await CheckUniqAttribute(destinationAttribute, destinationObject, propertyValue))
                    return false;
                TrySetPropertyValue(destinationObject, destinationAttribute.Name, propertyValue);
            }
            return true;
        }

        protected override async Task<bool> SaveNewObject(BaseModel model)
        {
            var organizationalStructure = model as OrganizationalStructure;
            // Guid.Empty means the path named no known organization, so the row is not added.
            if (organizationalStructure.OrganizationId == Guid.Empty)
                return false;
            GenerateFullPathOrganizationalStructure(organizationalStructure);
            await context.OrganizationalStructuresRepository.AddAsync(organizationalStructure);
            // Adding the saved structure to the list lets paths read afterwards in this run use it
            // as a parent or ancestor.
            organizationalStructures.Add(organizationalStructure);
            return true;
        }

        protected override async Task<bool> SaveUpdateObject(BaseModel model)
        {
            var organizationalStructure = model as OrganizationalStructure;
            // The full path is rebuilt on update too, so a changed name or parent shows up in
            // FullPathName.
            GenerateFullPathOrganizationalStructure(organizationalStructure);
            await context.OrganizationalStructuresRepository.EditAsync(organizationalStructure);
            return true;
        }

        /// <summary>
        /// Structure imports are not limited: the check passes for any number of new items.
        /// </summary>
        protected override async Task<bool> CheckLicense(int numberOfNewItems)
        {
            return true;
        }
    }
}
