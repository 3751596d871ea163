/*
 * Imports configuration items from tabular data-file rows into the CMDB. InitObjects loads the
 * existing items and fills name-to-id lookup tables for CI types, people, user groups, locations,
 * organizational structures and organizations. GetDestinationAttributes tells the import which
 * attribute names can be mapped. GetNewObject and MapValue turn each row's cells into property
 * values, using those tables to resolve references. The Save overrides then persist the items
 * through ConfigurationItemRepositoryService. The dictionaries are only filled in InitObjects, so
 * the lookups depend on it having run first.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.Other;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.CMDB.Services;
using ConfigurationItem = Pelbefen.Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem;

public class ConfigurationItemDataFileImportService : DataFileImportService
{
    /// <summary>
    /// Existing configuration items, loaded with their attribute values so the base import can work
    /// with the current data.
    /// </summary>
    protected List<ConfigurationItem> configurationItems { get; set; }
    /// <summary>
    /// Each lookup maps displayed text, as it appears in a file cell, to the entity id. Keys use
    /// the default case-sensitive comparer, so a cell must match exactly after trimming.
    /// </summary>
    private Dictionary<string, Guid> ciTypes { get; set; }
    private Dictionary<string, Guid> personNames { get; set; }
    private Dictionary<string, Guid> documentNames { get; set; }
    private Dictionary<string, Guid> documentNumbers { get; set; }
    private Dictionary<string, Guid> ciOrganizationStructures { get; set; }
    private Dictionary<string, Guid> ciLocationStructures { get; set; }
    private Dictionary<string, Guid> organizationNames { get; set; }
    private Dictionary<string, Guid> userGroupNames { get; set; }

    public ConfigurationItemDataFileImportService(DAOContext context,
    Microsoft.Extensions.Logging.ILogger<DataFileImportService> logger,
    IServiceScopeFactory scopeFactory)
    : base(context, logger, scopeFactory)
    {
    }

    protected override async Task<bool> InitObjects()
    {
        configurationItems = (await context.ConfigurationItemRepository.GetAllAsyncBase(
            new DataQuery().AddWith("AttributeValues"))).Data;
        // Existing items are copied into the inherited models collection, so the base class sees
        // them alongside anything it creates.
        configurationItems.ForEach(x => models.Add(x));

        ciTypes = new();
        (await context.AssetCITypesRepository.GetAllAsNoTrackingAsync(
            new DataQuery().AddWith("FullPathName.Entries"))).Data.ToList().ForEach(x =>
            {
                // Keys are the CI type's full path in the user's language. When two types share a
                // path, the first one loaded keeps it and later ones are skipped instead of
                // throwing.
                if (!ciTypes.ContainsKey(x.FullPathName.GetText(context.UserLanguage)))
                {
                    ciTypes.Add(x.FullPathName.GetText(context.UserLanguage), x.Id);
                }
            });

        personNames = new();
        (await context.PersonDAORepository.GetAllAsNoTracking()).Data.ToList().ForEach(x =>
        {
            // Each person is registered under both "First Last" and "Last First", so either order
            // in the file resolves. On a name clash the first person loaded wins, and a person
            // whose first and last names are equal is added only once.
            if (!personNames.ContainsKey(x.FirstName + " " + x.LastName))
            {
                personNames.Add(x.FirstName + " " + x.LastName, x.Id);
            }
            if (!personNames.ContainsKey(x.LastName + " " + x.FirstName))
            {
                personNames.Add(x.LastName + " " + x.FirstName, x.Id);
            }
        });

        // User groups, location structures, organizational structures and organizations follow the
        // same first-wins rule, keyed by display name, full path name or name.
        userGroupNames = new();
        (await context.UserGroupRepository.GetAllAsNoTrackingAsync()).Data.ToList().ForEach(x =>
        {
            if (!userGroupNames.ContainsKey(x.DisplayName))
            {
                userGroupNames.Add(x.DisplayName, x.Id);
            }
        });

        ciLocationStructures = new();
        (await context.LocationStructureRepository.GetAllAsNoTracking()).Data.ToList().ForEach(x =>
        {
            if (!ciLocationStructures.ContainsKey(x.FullPathName))
            {
                ciLocationStructures.Add(x.FullPathName, x.Id);
            }
        });

        ciOrganizationStructures = new();
        (await context.OrganizationalStructuresRepository.GetAllAsNoTracking()).Data.ToList().ForEach(x =>
        {
            if (!ciOrganizationStructures.ContainsKey(x.FullPathName))
            {
                ciOrganizationStructures.Add(x.FullPathName, x.Id);
            }
        });

        organizationNames = new();
        (await context.OrganizationsRepository.GetAllAsNoTrackingAsync()).Data.ForEach(x =>
        {
            if (!organizationNames.ContainsKey(x.Name))
            {
                organizationNames.Add(x.Name, x.Id);
            }
        });
        return true;
    }

    protected override async Task<List<AttributeDefinition>> GetDestinationAttributes()
    {
        // Fetches the stored attribute definitions, whose names are then adjusted to match the
        // property names that MapValue sets by reflection.
        var lista = (await context.AttributeDefinitionDAORepository.GetAllAsync(1, 9, new DataQuery())).Data;
        foreach (var attribute in lista)
        {
            // Replace removes every "CI" in the name, not just a prefix. For example, "CIPerson"
            // becomes "Person" and the switch turns it into "PersonId". "CIType" becomes "Type"
            // and then "CITypeId".
            attribute.Name = attribute.Name.Replace("CI", "");
            switch (attribute.Name)
            {
                case "Asset":
                    attribute.Name = "AssetId";
                    break;
                case "Person":
                    attribute.Name = "PersonId";
                    break;
                case "Document":
                    attribute.Name = "DocumentId";
                    break;
                case "Organization":
                    attribute.Name = "OrganizationId";
                    break;
                case "OrganizationalStructure":
                    attribute.Name = "OrganizationalStructureId";
                    break;
                case "LocationStructure":
                    attribute.Name = "LocationStructureId";
                    break;
                case "UserGroup":
                    attribute.Name = "UserGroupId";
                    break;
                case "Type":
                    attribute.Name = "CITypeId";
                    break;
            }
        }
        // These definitions are appended after the renaming loop, so their names stay as written.
        // Their system attribute codes send the matching columns through the lookup tables in
        // MapValue.
        lista.Add(new AttributeDefinition() { Id = new("815993a8-7ddb-4837-9e58-3305a3797cdd"), Name = "Id", Label = Translation.Create("Id", "Id", "Id") });
        lista.Add(new AttributeDefinition() { Id = new("2e576974-5105-4867-a27a-be682e1acb0c"), Name = "CITypeId", SystemAttributeCode = SystemAttributeCode.CIType });
        lista.Add(new AttributeDefinition() { Id = new("389664bd-4ae4-4a0d-87fa-6586e80da20f"), Name = "OrganizationalStructureId", SystemAttributeCode = SystemAttributeCode.CIOrganizationalStructure });
        lista.Add(new AttributeDefinition() { Id = new("aa6c411d-3ad5-41bb-b082-7e6574f2ada9"), Name = "LocationStructureId", SystemAttributeCode = SystemAttributeCode.CILocationStructure });

        return lista;
    }

    protected override async Task<BaseModel> GetNewObject(string[] sourceObject, List<DataSourceAttributePair> mappings)
    {
        // A fresh item is filled from the row. When mapping fails, null is returned instead of a
        // half-filled item.
        var newCI = new ConfigurationItem();
        var newMap = await MapFields(sourceObject, newCI, mappings);
        if (!newMap)
        {
            return null;
        }

        return newCI;
    }

    protected override async Task<bool> MapValue(AttributeDefinition destinationAttribute, BaseModel destinationObject, object propertyValue)
    {
        // A null cell becomes an empty string, and trimming makes " Server " match the key
        // "Server".
        var newV = propertyValue?.ToString() ?? "";
        newV = newV.Trim();
        // System attribute codes are checked before data types, so a reference column is resolved
        // to an id whatever its DataType says. A name with no match gives null, and that null is
        // still assigned unless the uniqueness check below rejects it.
        if (destinationAttribute.SystemAttributeCode == SystemAttributeCode.CIType)
        {
            propertyValue = GetCITypeId(newV);
        }
        else if (destinationAttribute.SystemAttributeCode == SystemAttributeCode.CIAsset)
        {
            propertyValue = GetAssetId(newV);
        }
        else if (destinationAttribute.SystemAttributeCode == SystemAttributeCode.CIPerson)
        {
            propertyValue = GetPersonId(newV);
        }
        else if (destinationAttribute.SystemAttributeCode == SystemAttributeCode.CIDocument)
        {
            propertyValue = GetDocumentId(newV);
        }
        else if (destinationAttribute.SystemAttributeCode == SystemAttributeCode.CIOrganization)
        {
            propertyValue = GetOrganizationId(newV);
        }
        else if (destinationAttribute.SystemAttributeCode == SystemAttributeCode.CIOrganizationalStructure)
        {
            propertyValue = GetOrganizationStructureId(newV);
        }
        else if (destinationAttribute.SystemAttributeCode == SystemAttributeCode.CILocationStructure)
        {
            propertyValue = GetLocationId(newV);
        }
        else if (destinationAttribute.SystemAttributeCode == SystemAttributeCode.CIUserGroup)
        {
            propertyValue = GetUserGroupId(newV);
        }
        else if (destinationAttribute.DataType == AttributeDataType.DateTime)
        {
            propertyValue = GetDateTime(newV);
        }
        else if (destinationAttribute.DataType == AttributeDataType.Numeric)
        {
            propertyValue = GetNumeric(newV);
        }
        else if (destinationAttribute.DataType == AttributeDataType.Decimal)
        {
            propertyValue = GetDecimal(newV);
        }
        else
        {
            propertyValue = newV;
        }
        // The check runs on the converted value, so an id or a parsed number is compared rather
        // than the raw cell text. A false result stops here without assigning the property.
        if (destinationAttribute.Unique)//For Unique objects being updated, first look if the value of the current destination attribute value does not exist in the unique entries of the destination
        {
            if (!await CheckUniqAttribute(destinationAttribute, destinationObject, propertyValue))
            {
                return false;
            }
        }

        // The property name comes from the adjusted definition name, such as "PersonId", which is
        // why GetDestinationAttributes renames the definitions.
        TrySetPropertyValue(destinationObject, destinationAttribute.Name, propertyValue);
        return true;
    }

    /// <summary>
    /// A name missing from the table makes the indexer throw KeyNotFoundException. The exception is
    /// swallowed, so the method returns null for unmatched names.
    /// </summary>
    private object? GetPersonId(string propertyValue)
    {
        object result = null;
        try
        {
            result = personNames[propertyValue];
        }
        catch (Exception ex)
        { }
        return result;
    }

    /// <summary>
    /// Same pattern as GetPersonId, but looking up user group display names.
    /// </summary>
    private object? GetUserGroupId(string propertyValue)
    {
        object result = null;
        try
        {
            result = userGroupNames[propertyValue];
        }
        catch (Exception ex)
        { }
        return result;
    }

    /// <summary>
    /// Resolves organization names the same way, returning null when the name is not found.
    /// </summary>
    private object? GetOrganizationId(string propertyValue)
    {
        object result = null;
        try
        {
            result = organizationNames[propertyValue];
        }
        catch (Exception ex)
        { }
        return result;
    }

    /// <summary>
    /// Matches against the location structure's full path name, so the cell must hold the whole
    /// path, not just the last segment.
    /// </summary>
    private object? GetLocationId(string propertyValue)
    {
        object result = null;
        try
        {
            result = ciLocationStructures[propertyValue];
        }
        catch (Exception ex)
        { }
        return result;
    }

    /// <summary>
    /// Also matches against full path names, here for organizational structures.
    /// </summary>
    private object? GetOrganizationStructureId(string propertyValue)
    {
        object result = null;
        try
        {
            result = ciOrganizationStructures[propertyValue];
        }
        catch (Exception ex)
        { }
        return result;
    }

    /// <summary>
    /// Any exception during the lookup leaves the result null.
    /// </summary>
    private object GetDocumentId(string propertyValue)
    {
        object result = null;
        try
        {
            result = documentNames[propertyValue];
        }
        catch (Exception ex)
        { }
        return result;
    }
    /// <summary>
    /// Unlike the other lookups, a CI type name that is not found is logged as an error before null
    /// is returned.
    /// </summary>
    private object GetCITypeId(string propertyValue)
    {
        object result = null;
        try
        {
            result = ciTypes[propertyValue];
        }
        catch (Exception e)
        {
            logger.LogError("GetCITypeId " + e.ToString(), e);
        }
        return result;
    }
    private object GetAssetId(string propertyValue)
    {
        return null;
    }

    protected override async Task<bool> SaveNewObject(BaseModel model)
    {
        // The cast uses "as", so the repository service receives null if the model is some other
        // BaseModel type.
        var configurationItem = model as ConfigurationItem;
        // The repository service wraps the item and performs the insert. True is returned once the
        // await finishes, and any exception propagates to the caller.
        await (new ConfigurationItemRepositoryService(context, configurationItem)).AddAsync();
        return true;
    }

    /// <summary>
    /// Builds a link between an item and an organizational structure. It gets a new random id and
    /// the context's DralaDexId.
    /// </summary>
    private ConfigurationItemOrganizationalStructure GetCIOrganizationalStructureRelation(Guid ciId, Guid organizationalStructureId)
    {
        var newItem = new ConfigurationItemOrganizationalStructure()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            ConfigurationItemId = ciId,
            OrganizationalStructureId = organizationalStructureId
        };

        return newItem;
    }

    protected override async Task<bool> SaveUpdateObject(BaseModel model)
    {
        var configurationItem = model as ConfigurationItem;
        // Updates go through the same repository service as inserts, using EditAsync.
        await (new ConfigurationItemRepositoryService(context, configurationItem)).EditAsync();
        return true;
    }

    /// <summary>
    /// Passes the number of items about to be created to LicenseCalculator, whose result decides
    /// whether the CI limit allows them.
    /// </summary>
    protected override async Task<bool> CheckLicense(int numberOfNewItems)
    {
        var licenseCalculator = new LicenseCalculator(context);
        return await licenseCalculator.CheckCIsLimitLicense(numberOfNewItems);
    }
}
